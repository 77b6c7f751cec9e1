/*
 * Turns WASD into movement for the game scene each frame. Held keys give an eight-way direction,
 * sent as joystick updates, and releasing them all sends one joystick-end call. Two presses of the
 * same key within the joystick's double-tap time trigger a speed-up. Update must be called once
 * per frame for the key states and timings to hold.
 */
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    public Vector2 mMoveDir;
    public bool changeDir = false;
    /// <summary>
    /// True while recent frames sent direction updates; used so the end call is sent only once.
    /// </summary>
    public bool pressKey = false;
    /// <summary>
    /// Last press time per key in real seconds, for double-tap detection.
    /// </summary>
    private float lastDownTimeA = 0;
    private float lastDownTimeS = 0;
    private float lastDownTimeD = 0;
    private float lastDownTimeW = 0;
    public void Update()
    {
        changeDir = false;

        // W takes precedence over S, and A over D, so holding opposite keys never cancels out.
        if(Input.GetKey(KeyCode.W))
        {
            if(Input.GetKey(KeyCode.A))
            {
                OnDirectionInput(-1, 1);
            }
            else if(Input.GetKey(KeyCode.D))
            {
                OnDirectionInput(1, 1);
            }
            else
            {
                OnDirectionInput(0, 1);
            }
        }
        else if(Input.GetKey(KeyCode.S))
        {
            if(Input.GetKey(KeyCode.A))
            {
                OnDirectionInput(-1, -1);
            }
            else if(Input.GetKey(KeyCode.D))
            {
                OnDirectionInput(1, -1);
            }
            else
            {
                OnDirectionInput(0, -1);
            }
        }
        else if(Input.GetKey(KeyCode.A))
        {
            OnDirectionInput(-1, 0);
        }
        else if(Input.GetKey(KeyCode.D))
        {
            OnDirectionInput(1, 0);
        }

        // No direction this frame after some earlier frame sent one, so the stick is ended once.
        if(pressKey && !changeDir)
        {
            Singleton<GameScene>.Instance.OnKeyJoyStickEnd();
            pressKey = false;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            // realtimeSinceStartup ignores time scale, so the double-tap window stays in real
            // seconds.
            if (Time.realtimeSinceStartup - lastDownTimeA < UIJoyStick.mDoubleTouchTime)
            {
                Singleton<GameScene>.Instance.SpeedUp();
            }
            lastDownTimeA = Time.realtimeSinceStartup;
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            if (Time.realtimeSinceStartup - lastDownTimeW < UIJoyStick.mDoubleTouchTime)
            {
                Singleton<GameScene>.Instance.SpeedUp();
            }
            lastDownTimeW = Time.realtimeSinceStartup;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            if (Time.realtimeSinceStartup - lastDownTimeS < UIJoyStick.mDoubleTouchTime)
            {
                Singleton<GameScene>.Instance.SpeedUp();
            }
            lastDownTimeS = Time.realtimeSinceStartup;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            if (Time.realtimeSinceStartup - lastDownTimeD < UIJoyStick.mDoubleTouchTime)
            {
                Singleton<GameScene>.Instance.SpeedUp();
            }
            lastDownTimeD = Time.realtimeSinceStartup;
        }
    }

    protected void OnDirectionInput(float x, float y)
    {
        mMoveDir.Set(x, y);
        Singleton<GameScene>.Instance.OnKeyJoyStickUpdate(x, y);
        changeDir = true;
        pressKey = true;
    }
}
