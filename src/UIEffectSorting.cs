/*
 * Makes the renderers under this object draw above the nearest parent Canvas, and puts their
 * sorting back when this object is destroyed. Awake walks up from the parent to the first Canvas,
 * saves each renderer's sorting layer and order, and moves the renderer to the canvas layer with
 * an order one higher. OnDestroy writes the saved values back. With no Canvas above, nothing is
 * changed or saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEffectSorting : MonoBehaviour
{
    public struct DefaultLayerData
    {
        public string sortingLayerName;
        public int sortingLayerID;
        public int sortingOrder;
    }

    private Canvas mRootCanvas;

    /// <summary>
    /// Only filled when a parent Canvas is found, so OnDestroy restores exactly the renderers that
    /// were changed.
    /// </summary>
    private Dictionary<Renderer, DefaultLayerData> mDefaultDatas;

    private void Awake()
    {
        mDefaultDatas = new Dictionary<Renderer, DefaultLayerData>();
        Renderer[] rds = GetComponentsInChildren<Renderer>();
        for (var node = transform.parent; node != null; node = node.parent)
        {
            mRootCanvas = node.GetComponent<Canvas>();
            if (mRootCanvas != null)
            {
                if (rds == null)
                {
                    break;
                }

                for (int i = 0; i < rds.Length; ++i)
                {
                    mDefaultDatas.Add(rds[i], new DefaultLayerData
                    {
                        sortingLayerName = rds[i].sortingLayerName,
                        sortingLayerID = rds[i].sortingLayerID,
                        sortingOrder = rds[i].sortingOrder
                    });

                    rds[i].sortingLayerName = mRootCanvas.sortingLayerName;
                    rds[i].sortingLayerID = mRootCanvas.sortingLayerID;
                    // One above the canvas order, so the effect sorts after that canvas on the
                    // same layer.
                    rds[i].sortingOrder = mRootCanvas.sortingOrder + 1;
                }

                break;
            }
        }
    }


    private void OnDestroy()
    {
        if (mDefaultDatas != null)
        {
            var enumerator = mDefaultDatas.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Key.sortingLayerName = enumerator.Current.Value.sortingLayerName;
                enumerator.Current.Key.sortingLayerID = enumerator.Current.Value.sortingLayerID;
                enumerator.Current.Key.sortingOrder = enumerator.Current.Value.sortingOrder;
            }
        }
    }
   
}
