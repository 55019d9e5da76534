/*
 * Routes string-keyed messages to multicast delegates held in one lazily created shared instance.
 * Adding a listener combines it with any handlers already on that key, removing one subtracts it,
 * and a key is dropped once its last handler is gone. Sending a key that has no handlers does
 * nothing. Handlers run synchronously on the sender's thread, in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;
public class MsgDispather{
    private static MsgDispather _instance;
    public delegate void EventHandle(object[] parms);
    Dictionary<string, EventHandle> eventsDic=new Dictionary<string, EventHandle>();

    public static MsgDispather Instance{
        get{
            if (_instance == null)
            {
                _instance = new MsgDispather();
            }
            return _instance;
        }
    }

    void AddEvent(string msg, EventHandle eventHandle)
    {
        if (eventsDic.ContainsKey(msg))
        {
            eventsDic[msg] += eventHandle;
        }
        else
        {
            eventsDic.Add(msg, eventHandle);
        }
    }

    public void AddEventListener(string msg, EventHandle eventHandle)
    {
        AddEvent(msg, eventHandle);
    }

    void RemoveEvent(string msg, EventHandle eventHandle)
    {
        if (eventsDic.ContainsKey(msg))
        {
            eventsDic[msg] -= eventHandle;
            // Subtracting the last handler leaves null, so the key is removed here; otherwise
            // DispatchEvent would find the key and invoke a null delegate.
            if (eventsDic[msg] == null)
            {
                eventsDic.Remove(msg);
            }
        }
    }

    public void RemoveEventListener(string msg, EventHandle eventHandle)
    {
        RemoveEvent(msg, eventHandle);
    }

    public void SendMessage(string msg,params object[] parms)
    {
        DispatchEvent(msg, parms);
    }

    void DispatchEvent(string msg,params object[] parms)
    {
        if (eventsDic.ContainsKey(msg))
        {
            // Only SendMessageWithOutParms reaches the null branch; calling SendMessage with no
            // extra arguments passes an empty array instead.
            if (parms == null)
            {
                eventsDic[msg](null);
            }
            else
            {
                eventsDic[msg](parms);
            }
        }
    }

    void SendMessageWithOutParms(string msg)
    {
        DispatchEvent(msg, null);
    }


}
