/*
 * The named look-up on a screen's root: screens find their texts, buttons and sub-views by the name
 * of the object that holds them. A name is searched among all the objects under the root, at any
 * depth, nearer ones first, inactive ones included. On blank art (a placeholder root) a name that
 * nothing under the root carries is made there as an empty child (Transform.Find on the root makes
 * it). An object once found stays known under its name, so it is still found after it has been
 * moved elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropsProxy : MonoBehaviour
{
    private Dictionary<string, GameObject> found = new Dictionary<string, GameObject>();

    public GameObject GetGameObject(string name)
    {
        GameObject go;
        if (found.TryGetValue(name, out go) && go != null)
        {
            return go;
        }
        Transform t = Search(name);
        if (t == null)
        {
            t = transform.Find(name);
        }
        if (t == null)
        {
            return null;
        }
        found[name] = t.gameObject;
        return t.gameObject;
    }

    public T Get<T>(string name)
    {
        GameObject go = GetGameObject(name);
        return go != null ? go.GetComponent<T>() : default(T);
    }

    public UnityEngine.Object GetObject(string name)
    {
        return GetGameObject(name);
    }

    // Breadth first, so that of two objects of one name the one nearer the root is taken.
    private Transform Search(string name)
    {
        Queue<Transform> open = new Queue<Transform>();
        open.Enqueue(transform);
        while (open.Count > 0)
        {
            foreach (Transform child in open.Dequeue())
            {
                if (child.name == name)
                {
                    return child;
                }
                open.Enqueue(child);
            }
        }
        return null;
    }
}
