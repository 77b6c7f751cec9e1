/*
 * Puts a pickable ball on the map. It reads its position and static settings from the server
 * record, loads its effect asset, and, if its host role can be found, hops from that role to its
 * resting spot once the asset has loaded. When the ball is picked, Update pulls it toward the
 * picking role for a short time. It then plays a pick effect, and a sound on that role, and
 * releases itself. The field src carries the host position from InitDataModel to OnLoadedElement,
 * and Vector3.zero there means no hop is pending.
 */
using UnityEngine;
using DG.Tweening;

public class Ball : BaseUnit
{
    protected ConfigStaticData staticConfig;
    /// <summary>
    /// Base time for the pull toward the picker. Update finishes at pickTime - 0.1, which is 0.4
    /// seconds with the value 0.5.
    /// </summary>
    private float pickTime = 0.5f;

    private Role pickTarget;
    private float pickTimeTick;
    private bool isPicked;
    private string pickedEffect;
    private Game.p_vmap_ball ballModel;

    /// <summary>
    /// Host role position recorded by ShowCreateEffect and used once as the hop start. Vector3.zero
    /// means no hop, so a host standing exactly at the origin also produces no hop.
    /// </summary>
    Vector3 src;

    public Ball(uint mtype) : base(mtype)
    {
    }

    public static Ball Create()
    {
        return new Ball(7);
    }

    public override void InitDataModel(Game.p_vmap_object mModel)
    {
        ballModel = mModel as Game.p_vmap_ball;
        staticConfig = Singleton<SceneConfigMgr>.Instance.GetStaticConfig(999);
        base.InitDataModel(mModel);

        // The pick effect name is copied now, so OnJumpToPickerComplete can play it after the ball
        // flies to its picker.
        pickedEffect = staticConfig.pick_effect;
        LoadElement(staticConfig.resource, true);
        if (ballModel.pos != null)
        {
            Vector3 _pos = new Vector3(ballModel.pos.tx, 0f, ballModel.pos.tz);
            // Snapped to the ground under the recorded x/z and lifted by 0.2 so the ball sits
            // above the surface.
            position = XPathUtil.GetHitGroundPoint(_pos) + Vector3.up * 0.2f;
            angle = ballModel.pos.dir;
        }

        // OnLoadedElement reads src, so the hop starts only if this call has set src by the time
        // loading finishes.
        ShowCreateEffect();
    }

    /// <summary>
    /// With low resolution enabled, this prefers the "&lt;resID&gt;_low" effect bundle and falls
    /// back to the normal bundle when no low version exists.
    /// </summary>
    public override void LoadElement(string resID, bool async = true)
    {
        string _mainRecord;
        if (GameSettings.use_low_res)
        {
            _mainRecord = string.Format("assetbundles/effects/{0}_low", resID);
            if (AssetBundleManager.HasAssetBundle(_mainRecord) == false)
            {
                _mainRecord = string.Format("assetbundles/effects/{0}", resID);
            }
        }
        else
        {
            _mainRecord = string.Format("assetbundles/effects/{0}", resID);
        }
        base.LoadElement(_mainRecord, async);
    }

    protected override void OnLoadedElement()
    {
        base.OnLoadedElement();
        if (src != Vector3.zero)
        {
            // The unit stays DEAD for the whole hop, and OnJumpComplete sets it back to NONE when
            // the tween ends.
            mState = UNIT_STATE.DEAD;
            Game.p_vmap_ball minfo = this.GetElementData<Game.p_vmap_ball>();
            Vector3 _pose = new Vector3(minfo.pos.tx, 0, minfo.pos.tz);
            _pose = XPathUtil.GetHitGroundPoint(_pose) + Vector3.up * 0.2f;

            Vector3 _src = new Vector3(src.x, 0f, src.z);
            position = XPathUtil.GetHitGroundPoint(_src) + Vector3.up * 0.2f;
            // One arc of random height between 1.5 and 2, lasting 0.5 seconds, from the host's
            // ground point to the recorded ground point.
            var _tween = transform.DOJump(_pose, Random.Range(1.5f, 2f), 1, 0.5f);
            _tween.OnComplete(OnJumpComplete);
            _tween.SetEase(Ease.InOutQuad);

            // Cleared so a later load of the element does not replay the hop.
            src = Vector3.zero;
        }
    }

    protected override void OnUpdateDataModel(Game.p_vmap_object oldData, Game.p_vmap_object newData)
    {
        base.OnUpdateDataModel(oldData, newData);
    }

    public void ShowCreateEffect()
    {
        Role From = UnitManager.ms_kSig.GetUnit(UNIT_TYPE.ROLE, ballModel.host_id) as Role;
        if (From != null)
        {
            src = From.position;
        }
        else
        {
            src = Vector3.zero;
        }
    }


    void OnJumpComplete()
    {
        mState = UNIT_STATE.NONE;
    }

    public virtual void JumpToPicker(uint targetID)
    {
        // The unit is marked DEAD at once, while Update moves the ball toward the picker over the
        // following frames.
        mState = UNIT_STATE.DEAD;
        pickTarget = UnitManager.ms_kSig.GetUnit(UNIT_TYPE.ROLE, targetID) as Role;
        isPicked = true;
        pickTimeTick = 0f;
    }

    void OnJumpToPickerComplete()
    {
        // The effect and sound play only if the picker is still alive; in every case the ball is
        // released afterwards.
        if (pickTarget != null && pickTarget.state != UNIT_STATE.RELEASE && pickTarget.state != UNIT_STATE.DEAD)
        {
            Effect _eff = Singleton<EffectManager>.Instance.CreateEffect();
            _eff.removeParentOnExitScene = true;
            _eff.Play(pickedEffect);
            _eff.parent = pickTarget.GetBoneNode("mid");
            // The sound plays only for the locally controlled role, and only when the config gives
            // a nonzero sound id.
            if (pickTarget.isMainRole && staticConfig.pick_sound != 0)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySound(Singleton<SceneConfigMgr>.Instance.GetSoundName(staticConfig.pick_sound), false);
            }
        }
        isPicked = false;
        Release(true);
    }

    public override void Reset(uint uid)
    {
        base.Reset(uid);
        pickTarget = null;
        isPicked = false;
        src = Vector3.zero;
        // Increments the shared static object counter; OnRelease decrements it, so each Reset must
        // be matched by one release.
        Singleton<StatsManager>.Instance.staticObjectCount++;
    }

    protected override void OnRelease(bool cache = true)
    {
        base.OnRelease(cache);
        src = Vector3.zero;
        Singleton<StatsManager>.Instance.staticObjectCount--;
    }

    protected override void Update(float dt)
    {
        base.Update(dt);
        
        if (isPicked)
        {
            if (pickTarget != null && pickTarget.state != UNIT_STATE.RELEASE && pickTarget.state != UNIT_STATE.DEAD)
            {
                pickTimeTick += dt;
                // With pickTime 0.5, this fires once 0.4 seconds have accumulated.
                if (pickTimeTick >= pickTime - 0.1)
                {
                    OnJumpToPickerComplete();
                    return;
                }
                Vector3 target = pickTarget.GetHeightOffset(0.5f);
                // Lerps from the current position each frame with t = tick / pickTime. At 0.2
                // seconds the ball closes 40% of the remaining gap in that frame, and the pull
                // tightens as t grows.
                position = Vector3.Lerp(position, target, pickTimeTick / pickTime);

            }
            else
            {
                // If the picker is gone or dead, the pick finishes at once and the ball is
                // released without an effect.
                OnJumpToPickerComplete();
            }
        }
    }
}
