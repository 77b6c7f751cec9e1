/*
 * Defines the operations the asset bundle loader polls. An operation is an IEnumerator, so a
 * coroutine can yield it and resume once IsDone is true. The download subclass calls
 * FinishDownload exactly once, on the first Update after the download reports finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public abstract class AssetBundleLoadOperation :IEnumerator
{
    public object Current
    {
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Returning true while unfinished makes a yielding coroutine wait another frame; Current is
    /// always null.
    /// </summary>
    public bool MoveNext()
    {
        return !IsDone();
    }

    public void Reset()
    {
    }

    public abstract bool Update();

    public abstract bool IsDone();

    public virtual float Progress()
    {
        return IsDone() ? 1 : 0;
    }

    public virtual void Dispose() { }

    public virtual bool CaculateProgress()
    {
        return true;
    }
}

public abstract class AssetBundleDownloadOperation : AssetBundleLoadOperation
{
    public string assetBundleName { get; private set; }
    public LoadedAssetBundle assetBundle { get; protected set; }
    public string error { get; protected set; }
    bool done;

    protected abstract bool downloadIsDone { get; }
    protected abstract void FinishDownload();
    

    /// <summary>
    /// Returns true while still pending, and false from the completing call on.
    /// </summary>
    public override bool Update()
    {
        if (!done && downloadIsDone)
        {
            FinishDownload();
            done = true;
        }

        return !done;
    }

    public override bool IsDone()
    {
        return done;
    }

    public AssetBundleDownloadOperation(string assetBundleName)
    {
        this.assetBundleName = assetBundleName;
    }

    public abstract string GetSourceURL();
}
