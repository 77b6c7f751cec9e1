/*
 * Forwards each drag step's screen movement to onDragUpdate. After release it keeps sending a
 * horizontal speed that decays to zero, giving an inertia effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Dragger : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{


  
    public delegate void OnDragUpdate(Vector2 scrollDelta);

    public OnDragUpdate onDragUpdate;
    protected bool isDragging = false;
    protected Vector2 lastMousePos;

    protected float dragUpSpeed=0;

    protected Vector2 delta;
    public float acer = 10;


    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = true;
        lastMousePos = eventData.position;
    }
    public void OnDisable()
    {
        // Disabling drops any remaining inertia.
        dragUpSpeed = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        delta = eventData.position - lastMousePos;
        lastMousePos = eventData.position;
        if (onDragUpdate != null && isDragging)
        {
            onDragUpdate(delta);
        }

    }


    public void OnEndDrag(PointerEventData eventData)
    {
        // The release speed is a fifth of the last horizontal step; a final 50-pixel step gives
        // 10.
        dragUpSpeed = (eventData.position - lastMousePos).x * 0.2f;
        isDragging = false;
    }

    protected void Update()
    {
       
            if (!isDragging && dragUpSpeed != 0)
            {
                if (dragUpSpeed > 0)
                {
                    // acer is the slowdown per second. A speed of 10 with acer 10 reaches zero
                    // after one second, and the clamp keeps it from changing sign.
                    dragUpSpeed -= acer * Time.deltaTime;
                    if (dragUpSpeed < 0)
                    {
                        dragUpSpeed = 0;
                    }
                }
                else
                {
                    dragUpSpeed += acer * Time.deltaTime;
                    if (dragUpSpeed > 0)
                    {
                        dragUpSpeed = 0;
                    }
                }

                if (onDragUpdate != null)
                {
                    // Only x is replaced; y keeps its value from the last drag step.
                    delta.x = dragUpSpeed;
                    onDragUpdate(delta);
                }

            }
        
    }

}
