/*
 * Lets the user drag a UI element inside its parent while keeping it wholly within the parent's
 * bounds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GUIDragDropItem : MonoBehaviour , IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	RectTransform rect;
	float maxX;
	float maxY;
	
	void Awake(){
		rect = GetComponent<RectTransform>();
		// Half the parent's size, cached once, so later resizes of the parent are not seen.
		maxX = transform.parent.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
		maxY = transform.parent.GetComponent<RectTransform>().sizeDelta.y * 0.5f;
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		rect.pivot.Set(0f,0f);
		// Uses the current pointer position, converted through the UI camera into the parent's
		// local space, rather than the drag delta.
		Vector3 globalMousePos = GameUI.uiCamera.ScreenToWorldPoint(Input.mousePosition);
		Vector3 localMousePos = this.transform.parent.InverseTransformPoint(globalMousePos);
		float x ,y;
		// Clamps the centre so the item's edge stays inside: with a parent 800 wide and an item
		// 100 wide, x is held within ±350.
		if( Mathf.Abs(localMousePos.x) + rect.sizeDelta.x * 0.5f >= maxX){
			if(localMousePos.x < 0){
				x = -(maxX - rect.sizeDelta.x * 0.5f);
			}else{
				x = maxX - rect.sizeDelta.x * 0.5f;
			}
			
		}else{
			x = localMousePos.x;
		}
		if( Mathf.Abs(localMousePos.y) + rect.sizeDelta.y * 0.5f >= maxY){
			if(localMousePos.y < 0){
				y = -(maxY - rect.sizeDelta.y * 0.5f);
			}else{
				y = maxY - rect.sizeDelta.y * 0.5f;
			}
			
		}else{
			y = localMousePos.y;
		}
		rect.anchoredPosition = new Vector2(x, y);
	}
	
	public void OnPointerDown(PointerEventData eventData)
	{
		
	}
	
	public void OnPointerUp(PointerEventData eventData)
	{
		
	}
}
