/*
 * A scrolling list that shows each object of dataProvider as one row. The item template is the
 * child "Item" of the list (on blank art it is made there); it is hidden, and each row is a copy of
 * it, named "Item0", "Item1" ..., with the tableItemRenderer component added (an IDataRenderer) and
 * given its item and index. The rows stand one after another, from the top down, in the content of
 * the ScrollRect on the list object (the list object itself when it has no ScrollRect), and the
 * content is sized to them, so the ScrollRect drags over them.
 * Setting dataProvider shows a new list from its start with no row selected; UpdateDataProvider
 * keeps the scroll position and the selection. A row is told it is selected or not when the
 * selection changes (and the selected row again when it gets new data), so a renderer may mark
 * itself from its data otherwise. While the list is inactive its rows are made when it is next
 * enabled.
 * Clicking a row selects it unless beforeItemClickHandler returns false for its item. Setting
 * selectIndex (by a click or by code) marks the rows and calls selectedChangeHandler with the
 * selected item, when the index names an item: at once for a click, and at the end of the frame
 * for code, so the caller first sets up what the handler reads (the handler called is the one set
 * when the index was, so a caller that clears it while it selects is not told).
 * startChangeHandler gets the index of the first row in view whenever it changes, and
 * goToEndHandler is called when the view comes to the last row. GoToEnd(reset) goes to the last
 * row if reset is true or if the view was at the end before the data last changed, and says
 * whether it went.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUIDataGridII : MonoBehaviour
{
    public Action<object> selectedChangeHandler;
    public Func<object, bool> beforeItemClickHandler;
    public Action<int> startChangeHandler;
    public Action goToEndHandler;

    private Type itemRenderer;
    private object[] data;
    private int selected = -1;
    private Action<object> pendingHandler;
    private List<GameObject> rows = new List<GameObject>();

    private bool ready;
    private GameObject template;
    private ScrollRect scroll;
    private Transform contentTransform;
    // Rows wait for the list to be active, because a renderer's Awake runs only on an active object.
    private bool rowsDirty;
    private bool wasAtEnd = true;
    private bool atEnd = true;
    private int start;

    public Type tableItemRenderer
    {
        get { return itemRenderer; }
        set { itemRenderer = value; }
    }

    public object[] dataProvider
    {
        get { return data; }
        set
        {
            Setup();
            wasAtEnd = IsAtEnd();
            if (selected >= 0 && selected < rows.Count)
            {
                Renderer(rows[selected]).SetSelected(false);
            }
            data = value;
            selected = -1;
            Refresh();
            ScrollTo(0f);
        }
    }

    public void UpdateDataProvider(object[] value)
    {
        Setup();
        wasAtEnd = IsAtEnd();
        data = value;
        if (data == null || selected >= data.Length)
        {
            selected = -1;
        }
        Refresh();
        ScrollTo(Offset());
    }

    public int selectIndex
    {
        get { return selected; }
        set
        {
            selected = value;
            for (int i = 0; i < rows.Count; i++)
            {
                Renderer(rows[i]).SetSelected(i == selected);
            }
            pendingHandler = selectedChangeHandler;
        }
    }

    private void TellSelection()
    {
        Action<object> handler = pendingHandler;
        pendingHandler = null;
        if (handler != null && data != null && selected >= 0 && selected < data.Length)
        {
            handler(data[selected]);
        }
    }

    void LateUpdate()
    {
        TellSelection();
    }

    public object selectedItem
    {
        get { return data != null && selected >= 0 && selected < data.Length ? data[selected] : null; }
    }

    /// <summary>Where the rows are: the ScrollRect's content, else the list object.</summary>
    public Transform content
    {
        get
        {
            Setup();
            return contentTransform;
        }
    }

    /// <summary>Scrolls so that the row of this index is the first in view (as far as the rows reach).</summary>
    public void GoToItem(int index)
    {
        Setup();
        ScrollTo(ItemOffset(index));
    }

    public bool GoToEnd(bool reset = false)
    {
        Setup();
        if (!reset && !wasAtEnd)
        {
            return false;
        }
        ScrollTo(MaxOffset());
        return true;
    }

    void Awake()
    {
        Setup();
    }

    void OnEnable()
    {
        if (rowsDirty)
        {
            Refresh();
        }
    }

    /// <summary>Lays the rows out left to right instead of top down.</summary>
    protected virtual bool horizontalList
    {
        get { return false; }
    }

    /// <summary>How many rows the content is sized for.</summary>
    protected virtual int ContentRows()
    {
        return data != null ? data.Length : 0;
    }

    protected virtual float ItemOffset(int index)
    {
        return index * ItemLength();
    }

    /// <summary>Called when the first row in view changes.</summary>
    protected virtual void StartChanged(int index)
    {
        if (startChangeHandler != null)
        {
            startChangeHandler(index);
        }
    }

    private void Setup()
    {
        if (ready)
        {
            return;
        }
        ready = true;
        template = transform.Find("Item").gameObject;
        template.SetActive(false);
        scroll = GetComponent<ScrollRect>();
        contentTransform = scroll != null && scroll.content != null ? scroll.content : transform;
        RectTransform rect = contentTransform as RectTransform;
        if (scroll != null && rect != null)
        {
            scroll.horizontal = horizontalList;
            scroll.vertical = !horizontalList;
            scroll.onValueChanged.AddListener(OnScroll);
            rect.anchorMin = new Vector2(0.5f, 0.5f);
            rect.anchorMax = new Vector2(0.5f, 0.5f);
            rect.pivot = horizontalList ? new Vector2(0f, 0.5f) : new Vector2(0.5f, 1f);
            ScrollTo(0f);
        }
    }

    private IDataRenderer Renderer(GameObject row)
    {
        return (IDataRenderer)row.GetComponent(itemRenderer);
    }

    private void Refresh()
    {
        if (!gameObject.activeInHierarchy)
        {
            rowsDirty = true;
            return;
        }
        rowsDirty = false;
        int count = data != null ? data.Length : 0;
        while (rows.Count > count)
        {
            DestroyImmediate(rows[rows.Count - 1]);
            rows.RemoveAt(rows.Count - 1);
        }
        for (int i = 0; i < count; i++)
        {
            if (i == rows.Count)
            {
                rows.Add(MakeRow(i));
            }
            IDataRenderer row = Renderer(rows[i]);
            row.data = data[i];
            row.index = i;
            if (i == selected)
            {
                row.SetSelected(true);
            }
        }
        Layout();
    }

    private GameObject MakeRow(int index)
    {
        GameObject row = Instantiate(template, contentTransform, false);
        row.name = template.name + index;
        row.SetActive(true);
        if (row.GetComponent(itemRenderer) == null)
        {
            row.AddComponent(itemRenderer);
        }
        EventTriggerListener.Get(row).OnClick = OnItemClick;
        return row;
    }

    private void OnItemClick(GameObject row)
    {
        int index = rows.IndexOf(row);
        if (index < 0)
        {
            return;
        }
        if (beforeItemClickHandler != null && !beforeItemClickHandler(data[index]))
        {
            return;
        }
        selectIndex = index;
        TellSelection();
    }

    // ---- geometry: the content's top (left) edge sits on the view's, moved by the scroll offset ----

    private RectTransform ContentRect()
    {
        return scroll != null ? contentTransform as RectTransform : null;
    }

    private RectTransform View()
    {
        return scroll.viewport != null ? scroll.viewport : transform as RectTransform;
    }

    private int Axis()
    {
        return horizontalList ? 0 : 1;
    }

    protected float ItemLength()
    {
        RectTransform rect = template.transform as RectTransform;
        return rect != null ? rect.rect.size[Axis()] : 0f;
    }

    protected float ViewLength()
    {
        return ContentRect() != null ? View().rect.size[Axis()] : 0f;
    }

    private float MaxOffset()
    {
        if (ContentRect() == null)
        {
            return 0f;
        }
        return Mathf.Max(0f, ContentRows() * ItemLength() - ViewLength());
    }

    protected float Offset()
    {
        RectTransform rect = ContentRect();
        if (rect == null)
        {
            return 0f;
        }
        Rect view = View().rect;
        return horizontalList ? view.xMin - rect.localPosition.x : rect.localPosition.y - view.yMax;
    }

    private bool IsAtEnd()
    {
        return Offset() >= MaxOffset() - 0.5f;
    }

    private void Layout()
    {
        RectTransform rect = ContentRect();
        if (rect == null)
        {
            return;
        }
        float length = ItemLength();
        Vector2 viewSize = View().rect.size;
        rect.sizeDelta = horizontalList ? new Vector2(ContentRows() * length, viewSize.y) : new Vector2(viewSize.x, ContentRows() * length);
        for (int i = 0; i < rows.Count; i++)
        {
            RectTransform row = rows[i].transform as RectTransform;
            if (row == null)
            {
                continue;
            }
            row.anchoredPosition = horizontalList
                ? new Vector2(i * length + row.pivot.x * length, 0f)
                : new Vector2(0f, -i * length - (1f - row.pivot.y) * length);
        }
    }

    protected void ScrollTo(float offset)
    {
        RectTransform rect = ContentRect();
        if (rect == null)
        {
            return;
        }
        offset = Mathf.Clamp(offset, 0f, MaxOffset());
        Rect view = View().rect;
        rect.localPosition = horizontalList
            ? new Vector3(view.xMin - offset, view.center.y, rect.localPosition.z)
            : new Vector3(view.center.x, view.yMax + offset, rect.localPosition.z);
        Scrolled();
    }

    private void OnScroll(Vector2 position)
    {
        Scrolled();
    }

    /// <summary>Works out the first row in view and whether the view is at the end, and tells who listens.</summary>
    private void Scrolled()
    {
        float length = ItemLength();
        int count = data != null ? data.Length : 0;
        int first = length > 0f ? Mathf.Clamp(Mathf.FloorToInt(Offset() / length + 0.001f), 0, Mathf.Max(0, count - 1)) : 0;
        bool wasEnd = atEnd;
        atEnd = IsAtEnd();
        if (first != start)
        {
            start = first;
            StartChanged(first);
        }
        if (atEnd && !wasEnd && goToEndHandler != null)
        {
            goToEndHandler();
        }
    }
}
