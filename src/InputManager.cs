/*
 * Lets the player drag this UI object up and down. Its local Y is clamped between the starting Y
 * and a maximum worked out from the "lawn" child's height and the screen height. Start attaches
 * the drag callbacks through UITools.AddDragEvent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class InputManager : MonoBehaviour {
    bool isPrecision = false;
    private RectTransform rectTransform;
    private Vector3 m_offset;
    private float fixationY;
    private float maxY;

    // Use this for initialization
    void Start () {
        Init();
        UITools.AddDragEvent(gameObject, OnBeginDrag, OnDrag, OnEndDrag);
    }

    private void Init()
    {
        isPrecision = true;
        rectTransform =transform.GetComponent<RectTransform>();
        fixationY = this.transform.localPosition.y;
        // Example: lawn height 2000, screen height 1080 and start Y 0 give a maxY of 920.
        maxY = transform.Find("lawn").GetComponent<RectTransform>().sizeDelta.y - Screen.height + fixationY;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isPrecision)
        {
            Vector3 globalMousePos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos);
            // Storing the grab offset keeps the grabbed point under the pointer instead of
            // snapping the object's origin to it.
            m_offset = transform.position - globalMousePos;
        }
    }
    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void SetDraggedPosition(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            Vector3 p = globalMousePos + m_offset;
            Vector2 position = transform.parent.InverseTransformPoint(p);
            // X is pinned to 0, so only vertical movement survives.
            transform.localPosition = new Vector2(0, Mathf.Clamp(position.y, fixationY, maxY));
        }
    }
}
