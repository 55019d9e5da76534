/*
 * Component that holds delegate fields for UI pointer events; only click and the three drag events
 * are wired here, through explicit interface implementations. Left clicks call onClick. Each drag
 * event uses this instance's delegate when it is set, and otherwise falls back to a handler in the
 * static dragEventDic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIEventListener : UIBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void ClickDelegate();
    public ClickDelegate onClick;
    public UnityEngine.Events.UnityAction onEnter;
    public UnityEngine.Events.UnityAction onExit;
    public delegate void EventDelegate(PointerEventData dt);
    public EventDelegate onDown;
    public EventDelegate onUp;
    public EventDelegate onDrag;
    public EventDelegate onBeginDrag;
    public EventDelegate onEndDrag;
    public UnityEngine.Events.UnityAction onRepeat;
    public EventDelegate onScroll;

    /// <summary>
    /// IsRepeat starts true and SetRepeat can turn it off; OnHoldDown fires onRepeat only when both
    /// flags and onRepeat are set.
    /// </summary>
    bool IsRepeat = true;
    bool IsRepeating = false;

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        if(onClick != null ) onClick();
    }
    
    /// <summary>
    /// Static, so one handler stored under "drag", "onBeginDrag" or "onEndDrag" applies to every
    /// listener without its own delegate.
    /// </summary>
    public static Dictionary<string, EventDelegate> dragEventDic = new Dictionary<string, EventDelegate>();
    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (onDrag != null )
        {
            onDrag(eventData);
        }
        else if (dragEventDic.ContainsKey("drag"))
        {
            dragEventDic["drag"](eventData);
        }
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null)
        {
            onBeginDrag(eventData);
        }
        else if (dragEventDic.ContainsKey("onBeginDrag"))
        {
            dragEventDic["onBeginDrag"](eventData);
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null)
        {
            onEndDrag(eventData);
        }
        else if (dragEventDic.ContainsKey("onEndDrag"))
        {
            dragEventDic["onEndDrag"](eventData);
        }
    }

    public void SetRepeat(bool repeat)
    {
        this.IsRepeat = repeat;   
    }

    private void OnHoldDown(float x, float y)
    {
        if(onRepeat!=null && IsRepeat && IsRepeating)
        {
            onRepeat();
        }
    }
}
