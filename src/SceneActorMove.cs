/*
 * Drives a keyboard-controlled actor with a follow camera. Awake sets up the main camera and
 * passes it to the CameraControl singleton, then creates an AnimatorStateControl bound to this
 * object's Animator, with this component as its animation-event handler. Each frame Update reads
 * WASD, turns the actor toward the camera-relative direction, moves it toward a point two units
 * ahead and starts the trigger-driven animation. Releasing the keys returns the animator to ready.
 * The camera and animator controllers are ticked at the end of every frame.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;
public class SceneActorMove : MonoBehaviour, IAnimationEventHandler
    {
        public float moveSpeed = 1.5f;

        private AnimatorStateControl mAnimatorControl;
        protected CameraControl mCameraControl;
        private Transform mCameraTS;
        private Camera mCamera;
        private Transform mMainTS;
        private Vector2 mMoveDir;
        private bool changeDir;
        private bool pressKey;

        private Vector3 mTargetPos;

        #region 生命周期
        protected void Awake()
        {


            // Camera.main must exist before InitializeCameraSettings runs, because that method
            // uses mCamera directly.
            mMainTS = transform;
            mCamera = Camera.main;

            InitializeCameraSettings();

            mAnimatorControl = new AnimatorStateControl();
            mAnimatorControl.OnInit();
            mAnimatorControl.OnAnimatorReady(GetComponent<Animator>(), this);
        }

        /// <summary>
        ///     初始化摄像机设置
        /// </summary>
        protected void InitializeCameraSettings()
        {
            mCameraControl = CameraControl.Instance;

            mCamera.fieldOfView = 45f;
            mCameraTS = mCamera.transform;
            mCamera.tag = "MainCamera";
            mCamera.name = "Main Camera";
            mCamera.depth = 0;
            mCamera.clearFlags = CameraClearFlags.SolidColor;
            mCamera.nearClipPlane = 0.1f;
            mCamera.farClipPlane = 50f;
            // Each of the three named layers becomes one bit, the bits are ORed together and the
            // result is inverted, so the camera renders every layer except UI, UnitViewer and
            // Invisible.
            var nMask = ~((1 << LayerMask.NameToLayer("UI")) |
                          (1 << LayerMask.NameToLayer("UnitViewer")) |
                          (1 << LayerMask.NameToLayer("Invisible")));

            mCamera.cullingMask = nMask;
            mCamera.renderingPath = RenderingPath.Forward;
            mCamera.depthTextureMode = DepthTextureMode.None;
            mCamera.useOcclusionCulling = false;
            mCamera.hdr = false;

            mCameraControl.SetCamera(mCamera);

            mCameraControl.angle = 55;
            mCameraControl.moveFactor = 4.0f;
            mCameraControl.lookAtOffset = new Vector3(0, 0.5f, 0);
            mCameraControl.InitCameraLookAt(mMainTS.gameObject, false, 10f);
        }

       
        #endregion


        #region 输入监听
        private void Update()
        {
            // changeDir is cleared every frame and set only by OnDirectionInput, so it means a
            // movement key is held this frame. pressKey carries across frames so that a key
            // release can be detected.
            changeDir = false;
            // W and S take priority over A and D, and combining them with A or D gives diagonals
            // (W+A gives (-1, 1)). If W and S are held together, W wins.
            if (Input.GetKey(KeyCode.W))
            {
                if (Input.GetKey(KeyCode.A))
                {
                    OnDirectionInput(-1, 1);
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    OnDirectionInput(1, 1);
                }
                else
                {
                    OnDirectionInput(0, 1);
                }
            }
            else if (Input.GetKey(KeyCode.S))
            {
                if (Input.GetKey(KeyCode.A))
                {
                    OnDirectionInput(-1, -1);
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    OnDirectionInput(1, -1);
                }
                else
                {
                    OnDirectionInput(0, -1);
                }
            }
            else if (Input.GetKey(KeyCode.A))
            {
                OnDirectionInput(-1, 0);

            }
            else if (Input.GetKey(KeyCode.D))
            {
                OnDirectionInput(1, 0);
            }

            // This runs once, on the first frame with no direction key after one was held, and
            // sends the animator back to ready.
            if (pressKey && changeDir == false)
            {
                OnDirectionEnd();
                pressKey = false;
            }

            if (mMainTS.position != mTargetPos && changeDir)
            {
                // Each frame the Lerp covers a fraction deltaTime*moveSpeed of the remaining gap,
                // for example 0.025 of it at 60 fps with speed 1.5. The target is recomputed two
                // units ahead on every keyed frame, so the actor keeps moving for as long as a key
                // is held.
                mMainTS.position = Vector3.Lerp(mMainTS.position, mTargetPos, Time.deltaTime * moveSpeed);
                // The trigger for state 9990 is set only while IsRun reports false, so holding a
                // key does not refire it every frame.
                if (!mAnimatorControl.IsRun())
                {
                    mAnimatorControl.SetAnimatorState(9990, 1.0f,
                        AnimatorParamter.Trigger);
                    
                }
            }
            mCameraControl.OnUpdate(Time.deltaTime);
            mAnimatorControl.Update(Time.deltaTime);
        }

        protected void OnDirectionInput(float x, float y)
        {
            mMoveDir.Set(x, y);

            changeDir = true;
            pressKey = true;

            // The input (x, y) is laid on the ground plane as (x, 0, y) and rotated by the camera.
            // Zeroing y and then normalising keeps a tilted camera from pointing the actor into
            // the ground. For example, W with the camera turned 90 degrees about y gives world +x.
            Vector3 direction = new Vector3(x, 0, y);
            Quaternion quaternion = mCameraTS.rotation;
            Vector3 newDirection = quaternion*direction;
            newDirection.y = 0;
            newDirection.Normalize();
            mMainTS.forward = newDirection;
            mTargetPos = mMainTS.position + newDirection * 2;

        }

        protected void OnDirectionEnd()
        {
            mAnimatorControl.ToReady();
        }

        #endregion

        public virtual void SetAnimatorState(int animstate)
        {
            mAnimatorControl.CleanAnimStateQueue();
            mAnimatorControl.SetAnimatorState(animstate, 1.0f, AnimatorParamter.Trigger);
        }

        #region 动画回调（IAnimationEventHandler 实现）
        /// <summary>
        /// These empty virtual callbacks satisfy IAnimationEventHandler, so a subclass overrides
        /// only the events it needs.
        /// </summary>
        public virtual void OnAnimBegin()
        {
        }

        public virtual void OnAnimationKeyEvent(string args)
        {

        }


        public virtual void OnAnimStateChange(int newState, int oldState)
        {
        }

        public virtual void OnAnimEnd(int animState)
        {

        }

        #endregion
    }
