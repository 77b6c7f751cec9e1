/*
 * Shows one panel per tooltip type near a pointer position, optionally after a delay. Awake
 * registers each instance in a static table keyed by its runtime type, and Get reads that table.
 * ShowToolTip records the position and payload, then activates the panel. While the panel is
 * shown, Update moves it toward the spot MousePosition computes, easing or snapping, and then
 * calls the AnchorPosition hook.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ToolTip : MonoBehaviour
{
	public Vector3 OffSet = new Vector3(50, 50, 0);
	public bool tweenMove = true;
    public bool followMouse = true;
	public RectTransform m_Rect;
	protected object args;
    protected bool m_Show;
    protected Vector3 m_StartPos;
	protected UTTPlaceH H;
	protected UTTPlaceV V;

	protected virtual void Awake() {
		m_Rect = transform as RectTransform;
		// A later instance of the same type replaces the earlier entry.
		toolTips[GetType()] = this;
    }
	
	void Update() {
		if (m_Show) {
			Vector2 mPos = MousePosition;
			if(tweenMove)
				m_Rect.anchoredPosition = Vector3.Lerp(m_Rect.anchoredPosition, mPos, Time.deltaTime * 20);
			else
				m_Rect.anchoredPosition = mPos;
			AnchorPosition();
		}
	}

	protected virtual void AnchorPosition() {}

	/// <summary>
	/// Shows or Hides the ToolTip with a default delay.
	/// </summary>
    public virtual void ShowToolTip(bool b, Vector3 mousePos, float wait = 0f, object args = null) {
		m_Show = b;
	    m_StartPos = mousePos;
        this.args = args;
		if (b) {
		    if (wait == 0)
		    {
                ShowToolTip();
		    }
		    else
		    {
                // The delayed call is made by method name, and hiding cancels it, so a release
                // before the delay ends never shows the panel.
                Invoke("ShowToolTip", wait);
		    }
		} else {
			CancelInvoke("ShowToolTip");
		    m_Show = b;
            ActiveToolTip(false);
		}
		
	}

	/// <summary>
	/// Shows the ToolTip.
	/// </summary>
	private void ShowToolTip() {
        ActiveToolTip(m_Show);
        if (!tweenMove)
        {
            // In snapping mode the panel is placed at once instead of waiting for the next frame.
            Update();
        }
	}

	public void ActiveToolTip(bool b) {
		if (b) {
			m_Rect.gameObject.SetActive(true);
		} else {
            m_Rect.gameObject.SetActive(false);
        }
	}




	/// <summary>
	/// Gets the position for the ToolTip.
	/// </summary>
	Vector2 MousePosition {
		get {
			Vector3 mousePos =m_StartPos;
			// On the right half of the screen the panel flips to the pointer's left; e.g. screen
			// width 1920, x 1500, panel width 300 and offset 50 give 1150, which the clamp then
			// keeps within 0..1620.
			if (mousePos.x >= Screen.width / 2f) mousePos.x -= m_Rect.sizeDelta.x + OffSet.x;
			else mousePos.x += OffSet.x;

            mousePos.y += OffSet.y;

			mousePos.x = Mathf.Clamp(mousePos.x, 0, Screen.width - m_Rect.sizeDelta.x);
			mousePos.y = Mathf.Clamp(mousePos.y, 0, Screen.height - m_Rect.sizeDelta.y);
		    mousePos = mousePos/BaseController<GameController>.Instance.scaleFactor;
			return mousePos;
		}
	}

	static Dictionary<Type, ToolTip> toolTips = new Dictionary<Type, ToolTip>();
	/// <summary>
	/// Gets the <see cref="ToolTip"/>.
	/// </summary>
	public static T Get<T>() where T : ToolTip {
		// Throws when no instance of that type has registered.
		return toolTips[typeof(T)] as T;
	}

	public static ToolTip Get(Type type) {
		return toolTips[type];
	}
}
