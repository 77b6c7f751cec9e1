/*
 * Shows buffList while the pointer is held on this object and hides it on release. A drag started
 * during the press keeps the list up until the drag ends, and each new press resets that state.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UISystemBuffTip : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    bool isDragging = false;

    public GameObject buffList;

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        Vector3 inputPos = Input.mousePosition;

        if (Input.touchCount > 0)
        {
            Vector3 pos = Input.GetTouch(0).position;
        }

        isDragging = false;

        GameUtility.SetActiveSelf(buffList, true);
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        // After a drag, the release leaves hiding the list to OnEndDrag.
        if (!isDragging)
        {
            GameUtility.SetActiveSelf(buffList, false);            
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        isDragging = false;

        GameUtility.SetActiveSelf(buffList, false);
    }
}
