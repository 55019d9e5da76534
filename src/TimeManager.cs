/*
 * Wall-clock time in whole epoch seconds, and handlers called every n minutes. Timer calls
 * CheckTime once a frame; each time a minute has passed since the last tick, every registered
 * handler's EveryHandleData counts one minute and fires when it reaches its n.
 */
using System;
using System.Collections.Generic;

public static class TimeManager
{
    public delegate void EveryHandle(int id, int time);

    private static readonly Dictionary<int, EveryHandleData> everyMinute = new Dictionary<int, EveryHandleData>();
    private static int nextId;
    private static DateTime lastMinute = DateTime.MinValue;

    /// <summary>
    /// 当前时间 (epoch seconds, UTC), comparable with the server's times and across restarts
    /// </summary>
    public static int GetNowTimeInt()
    {
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 每n分钟调用一次 handle(id, now); returns the id for RemoveTime
    /// </summary>
    public static int SetEveryMinute(EveryHandle handle, int minutes = 1)
    {
        int id = nextId++;
        everyMinute[id] = new EveryHandleData(handle, minutes);
        return id;
    }

    public static void RemoveTime(int id)
    {
        everyMinute.Remove(id);
    }

    public static void CheckTime(DateTime now)
    {
        if (lastMinute == DateTime.MinValue || now < lastMinute)
        {
            lastMinute = now;
            return;
        }
        if ((now - lastMinute).TotalSeconds < 60)
        {
            return;
        }
        lastMinute = now;
        int time = GetNowTimeInt();
        // A handler may add or remove handlers, so the ids are copied first.
        foreach (int id in new List<int>(everyMinute.Keys))
        {
            EveryHandleData data;
            if (everyMinute.TryGetValue(id, out data))
            {
                data.Call(id, time);
            }
        }
    }
}
