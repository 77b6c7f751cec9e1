/*
 * Precomputes, for each child of a ScrollRect's content, the content position that centres that
 * child in the viewport, and jumps the content there on request. UpdateChildPos picks its formula
 * by the layout group on the content (grid, horizontal or vertical) and also applies the chosen
 * movement type. It must run after the children are laid out and before GoToIndex, whose index
 * refers to the list it fills.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GUIScrollRectCenter : MonoBehaviour {

    public ScrollRect.MovementType movementType = ScrollRect.MovementType.Clamped;
    public UnityEngine.UI.GUIScrollRect.DirectionType dirType = UnityEngine.UI.GUIScrollRect.DirectionType.Horizontal;
	
	private ScrollRect _scrollView;
	private Transform _container;
    private float _targetPos;

	private List<float> _childrenPos = new List<float>();

	void Awake ()
	{
		_scrollView = GetComponent<ScrollRect>();
		
		if (_scrollView == null)
		{
			Debug.LogError("CenterOnChild: No ScrollRect");
			return;
		}
		
		_container = _scrollView.content;
	}

	public void UpdateChildPos()
	{
		// Forces layout so that the rect and child sizes read below are current.
		Canvas.ForceUpdateCanvases();
		_childrenPos.Clear();
		
		GridLayoutGroup gridLayout = _container.GetComponent<GridLayoutGroup>();
        
		if (gridLayout != null)
		{
            _scrollView.movementType = this.movementType;

            Rect nowRect = _scrollView.GetComponent<RectTransform>().rect;
            // Centres the first cell: with a 600-wide viewport and 100-wide cells this is 300 - 50
            // = 250. Each later cell moves left by cell width plus spacing, so with spacing 20 the
            // list runs 250, 130, 10.
            float posX = nowRect.width * 0.5f - gridLayout.cellSize.x * 0.5f;
            _childrenPos.Add(posX);
            // Counts every child whether active or not; the horizontal branch below counts only
            // active ones.
            for (int i = 0; i < _container.childCount - 1; i ++)
            {
                posX -= gridLayout.cellSize.x + gridLayout.spacing.x;
                _childrenPos.Add(posX);
            }
            // Returning here skips the other layout checks. The horizontal branch does not return,
            // so the vertical check still runs after it.
            return;
		}
		
		HorizontalLayoutGroup hGroup = _container.GetComponent<HorizontalLayoutGroup>();
        
		if (hGroup != null)
		{
			List<Transform> items = new List<Transform>();
            _scrollView.movementType = this.movementType;

            if (_container .childCount > 0)
			{
                for (int i = 0; i < _container.childCount; i++)
                {
                    if (_container.GetChild(i).gameObject.activeSelf)
                    {
                        items.Add(_container.GetChild(i).gameObject.transform);
                    }
                }
				
				if (items.Count > 0)
				{
				float posX = _scrollView.GetComponent<RectTransform>().rect.width * 0.5f - items[0].GetComponent<RectTransform>().sizeDelta.x * 0.5f;
				
				_childrenPos.Add(posX);
				
				for(int i = 0; i < items.Count - 1; i ++)
				{
					// Each step uses half the width of the item before it and half that of the next
					// item, so items of different widths are each centred.
					posX -= (items[i].GetComponent<RectTransform>().sizeDelta.x + items[i + 1].GetComponent<RectTransform>().sizeDelta.x) * 0.5f + hGroup.spacing;
					
					_childrenPos.Add(posX);
				}
				}
			}
		}

        VerticalLayoutGroup vGroup = _container.GetComponent<VerticalLayoutGroup>();
        if (vGroup != null)
        {
            _scrollView.movementType = this.movementType;
            if (_container.childCount > 0)
            {
                // Upper bound for the scroll: child count times the first child's preferred
                // height, minus the viewport height. This treats every child as that height and
                // needs a LayoutElement on each.
                float posY = _container.childCount * (_container.GetChild(0).GetComponent<LayoutElement>() .preferredHeight)- _scrollView.GetComponent<RectTransform>().rect.height;
                // Each next value adds to the unclamped previous one. With 10 rows of 100, a
                // viewport of 300 and no spacing, the bound is 700 and the first value 50 - 150 =
                // -100 clamps to 0. The rest run 0, 100, 200 and so on, capped at 700.
                float posY2 = _container.GetChild(0).GetComponent<RectTransform>().sizeDelta.y * 0.5f - _scrollView.GetComponent<RectTransform>().rect.height * 0.5f;
                float rawY = posY2;
                posY2 = Mathf.Clamp(posY2, 0, posY);
                _childrenPos.Add(posY2);

                for (int i = 0; i < _container.childCount - 1; i ++)
                {
                    rawY += _container.GetChild(i).GetComponent<LayoutElement>().preferredHeight + vGroup.spacing;
                    posY2 = Mathf.Clamp(rawY, 0, posY);
                    _childrenPos.Add(posY2);
                }
            }
        }
	}

	/// <summary>
    /// 滚动到某位置（瞬移）
	/// </summary>
	/// <param name="index"></param>
	public void GoToIndex(int index)
	{
		// center to the selected child
		_targetPos = _childrenPos[index];

        // The target is written straight to localPosition with no animation. Horizontal targets
        // grow more negative for later items, which moves the content left.
        if (this.dirType == UnityEngine.UI.GUIScrollRect.DirectionType.Horizontal)
        {
            Vector3 nowPos = _container.localPosition;
            nowPos.x = _targetPos;
            _container.localPosition = nowPos;
        }
        else
        {
            Vector3 nowPos = _container.localPosition;
            nowPos.y = _targetPos;
            _container.localPosition = nowPos;
        }
	}
}
