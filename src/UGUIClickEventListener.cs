/*
 * Forwards left-button pointer clicks to onClick; other buttons, and clicks while onClick is null,
 * are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIClickEventListener : UIBehaviour, IPointerClickHandler
{
    public delegate void ClickDelegate();
    public ClickDelegate onClick;
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button != PointerEventData.InputButton.Left) return;
        if(onClick != null ) 
            onClick();
    }
}
