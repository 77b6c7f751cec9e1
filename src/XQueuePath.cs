/*
 * Bundles one request made by XPathfinder.InsertInQueue: start and end world positions plus the
 * callback passed with them.
 */
using UnityEngine;
using System.Collections.Generic;

public class XQueuePath
{
    public Vector3 startPos;
    public Vector3 endPos;
    public System.Action<List<Vector3>> storeRef;

    public XQueuePath(Vector3 sPos, Vector3 ePos, System.Action<List<Vector3>> theRefMethod)
    {
        this.startPos = sPos;
        this.endPos = ePos;
        this.storeRef = theRefMethod;
    }
}
