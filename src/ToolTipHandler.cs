/*
 * Shows the tooltip of the chosen type while a pointer is held on this object. It hides the
 * tooltip on release, or at the end of a drag when the press turned into one.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;


public class ToolTipHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public object args;
	
	[TextArea(3, 10)]
	[SerializeField]
	private string m_Text = string.Empty;	
	public Type type = typeof(ToolTipText);	
	private bool isDragging;

	public virtual void OnPointerDown (PointerEventData eventData)
	{
	    Vector3 mousePosition = Input.mousePosition;
        if (Input.touchCount > 0)
        {
            mousePosition = Input.GetTouch(0).position;
        }
        isDragging = false;
        // The payload is args when it is set, otherwise m_Text if that is non-empty; when both are
        // empty, null is passed. The first touch overrides the mouse position.
        ToolTip.Get(type).ShowToolTip(true, mousePosition, 0f, (args != null || string.IsNullOrEmpty(m_Text)) ? args : m_Text);
	}

	public virtual void OnPointerUp (PointerEventData eventData)
	{
		if (!isDragging) {
			ToolTip.Get (type).ShowToolTip (false, Input.mousePosition);
		}
	}

	
	#region IBeginDragHandler implementation
	
	public void OnBeginDrag (PointerEventData eventData)
	{
		isDragging = true;
	}
	
	#endregion
	#region IDragHandler implementation
	
	/// <summary>
	/// Implementing the drag interface makes the EventSystem pick this object as the drag target,
	/// so begin and end drag events arrive here.
	/// </summary>
	public void OnDrag (PointerEventData eventData)
	{
		//do nothing
	}
	
	#endregion
	#region IEndDragHandler implementation
	
	public void OnEndDrag (PointerEventData eventData)
	{
		isDragging = false;
        ToolTip.Get(type).ShowToolTip(false, Input.mousePosition);
	}
	
	#endregion
	
}
