/*
 * Forwards animation key events, raised by name on this MonoBehaviour, to the
 * IAnimationEventHandler set through SetEventHandler; events arriving before one is set are
 * dropped.
 */
using UnityEngine;
using Game;
public class AnimationListener : MonoBehaviour {
    
	protected IAnimationEventHandler mHandler;
    public void SetEventHandler(IAnimationEventHandler kCU)
    {
        mHandler = kCU;
    }

    public void OnAnimationKeyEvent(string args) {
        if (null != mHandler)
        {
            mHandler.OnAnimationKeyEvent(args);
        }
    }

    public void Steam(string strArg) {
        
    }
}
