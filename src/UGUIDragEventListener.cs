/*
 * Passes EventSystem begin-drag, drag and end-drag events to the matching delegate field; each
 * event does nothing while its delegate is null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UGUIDragEventListener : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    public delegate void DragEvent(PointerEventData eventData);
    public DragEvent onDrag;
    public DragEvent onBeginDrag;
    public DragEvent onEndDrag;
   
   public void OnBeginDrag(PointerEventData eventData)
   {
       if (onBeginDrag != null) onBeginDrag(eventData);
   }
   
   public void OnDrag(PointerEventData eventData)
   {
       if (onDrag != null) onDrag(eventData);
   }
   
   public void OnEndDrag(PointerEventData eventData)
   {
       if (onEndDrag != null) onEndDrag(eventData);
   }
}
