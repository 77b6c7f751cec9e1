/*
 * Tracks pointer down and pointer inside separately. IsPressed is true only while both hold on an
 * active component, so dragging out of a held button reads as released and moving back in reads as
 * pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButtonPressed : UIBehaviour, IPointerDownHandler,IPointerUpHandler,IPointerExitHandler,IPointerEnterHandler
{
    public bool isPointerDown = false;
    public bool isPointerInside = false;
    public bool IsPressed()
    {
        if (!IsActive())
            return false;

        return isPointerInside && isPointerDown;
    }

    protected override void OnDisable()
    {
        // Clears both flags, so an up event missed while disabled cannot leave the button pressed.
        isPointerDown = isPointerInside = false;
        base.OnDisable();
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        isPointerInside = true;
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        isPointerInside = false;
    }


}
