/*
 * The frame driver of the game's plain (non-MonoBehaviour) timing: GameStarter and the skill
 * editor add it to their root object, and each frame its Update advances Engine.TimerManager's
 * timers and runs UpdateManager's registered updates with the frame's deltaTime.
 */
using UnityEngine;

public class GlobalTimer : MonoBehaviour
{
    void Update()
    {
        Engine.TimerManager.UpdateAll(Time.deltaTime);
        Singleton<UpdateManager>.Instance.Update(Time.deltaTime);
    }
}
