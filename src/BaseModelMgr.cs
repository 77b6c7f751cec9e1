/*
 * Empty EventDispatcher subclass that every model manager type derives from.
 */
using UnityEngine;

public class BaseModelMgr : EventDispatcher {
    
}
