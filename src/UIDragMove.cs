/*
 * Lets a UI element be dragged only up and down, between its starting height and maxPosY.
 * Begin-drag stores the offset between the element and the pointer so the element doesn't jump to
 * the pointer. Drag and end-drag both place the element through SetDraggedPosition, which needs
 * Start to have cached the RectTransform and the starting y.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIDragMove : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    private RectTransform m_rt;
    private Vector3 m_offset;
    private bool m_isPrecision = true;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (m_isPrecision)
        {
            Vector3 globalMousePos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(m_rt, eventData.position, eventData.pressEventCamera, out globalMousePos);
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

    private float originalPosY;
    [SerializeField]
    public float maxPosY;
    // Use this for initialization
    void Start () {
        m_rt = transform.GetComponent<RectTransform>();
        // The starting world y, which becomes the lower clamp bound.
        originalPosY = m_rt.position.y;
        Debug.LogError(m_rt.rect.height);

        Debug.LogError("zd:"+m_rt.sizeDelta.y);
    }
    public void SetDraggedPosition(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        // The element moves only when the pointer can be projected onto the rectangle's plane;
        // otherwise it stays where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            Vector3 v= globalMousePos + m_offset;
             // World x is forced to 0 and y is clamped. For example, with start y 100 and maxPosY
             // 300, a pointer-plus-offset y of 350 gives 300.
             m_rt.position = new Vector3(0,Mathf.Clamp(v.y,originalPosY, maxPosY),v.z);
        }
    }


    // Update is called once per frame
    void Update () {
		
	}
}
