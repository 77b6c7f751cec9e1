/*
 * Calls OnUpdate(dt) of every registered IUpdate once a frame, in the order they were added. The
 * scene, the effect and model caches, the socket manager and some controllers register themselves
 * when they are made and stay registered. GlobalTimer's Update drives it with the frame's
 * deltaTime; an object added during a pass is updated in that same pass.
 */
using System.Collections.Generic;

public class UpdateManager : Singleton<UpdateManager>
{
    private List<IUpdate> mUpdates = new List<IUpdate>();

    public void AddUpdate(IUpdate update)
    {
        mUpdates.Add(update);
    }

    public void Update(float dt)
    {
        for (int i = 0; i < mUpdates.Count; i++)
        {
            mUpdates[i].OnUpdate(dt);
        }
    }
}
