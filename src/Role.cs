/*
 * Drives a player-controlled combat unit: its career, score and skin config, its model and skin
 * loading, a timed evolution sequence, skill input and movement sync for the local player, and HUD
 * updates. InitDataModel and OnUpdateDataModel take each server data model, refresh the configs
 * and the skin, then either load the model or start the evolution countdown. Update runs every
 * frame: it executes a queued command, advances the countdown, smooths move speed and places the
 * arrow effect. While mEvolutionTimeTick is positive, model loads and scale changes are held back.
 * mSyncNode is shared by the move and position hooks, so whichever hook sees a new grid cell first
 * claims that cell.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

/// <summary>
/// A unit built with type 2. Most behaviour branches on isMainRole, and only the local player's
/// role queues commands, sends move and position requests, and moves the camera.
/// </summary>
public class Role : CombatUnit, IEvolutionUnit
{
    /// <summary>
    /// Holds one queued action (a skill or a speed-up) for the main role. UseSkill fills it when an
    /// action can't run yet, and ExecutePenddingCommand retries it each frame.
    /// </summary>
    public RoleActionCommand command = new RoleActionCommand();
    /// <summary>
    /// Length of the evolution countdown, shared by every role. CheckEvoluation subtracts Update's
    /// dt from it, so it is in the same unit as dt.
    /// </summary>
    public static float mEvolutionTime = 4.0f;

    public Role(uint mtype)
        : base(mtype)
    {
    }

    /// <summary>
    /// Resets the skin index and any pending evolution so that a reused instance starts fresh. It
    /// also adds to the global role counter, which OnRelease subtracts from again.
    /// </summary>
    override public void Reset(uint uid)
    {
        base.Reset(uid);
        mImageIndex = 0;
        mEvolutionTimeTick = 0;
        StatsManager.Instance.roleCount++;
    }

    public static Role Create()
    {
        return new Role(2u);
    }

    /// <summary>
    /// Resource ID of the model most recently requested through LoadElement. OnUpdateDataModel
    /// compares it with the new skin resource to decide whether evolution is needed.
    /// </summary>
    protected string _resouceID;
    protected ConfigCarrerData mCarrerConfig;
    protected ConfigCarrerVolumeData mCarrerVolumeData;
    protected ConfigRoleScore mRoleScore;
    protected ConfigRoleSkin mRoleSkin;
    protected p_vmap_role roleModel;

    protected int mImageIndex = 0;      //当前角色皮肤(在此作用，永久有效：1正常态 2二阶段 3三阶段 4四阶段 5五阶段）

    public ConfigCarrerData carrerConfig
    {
        get 
        {
            return mCarrerConfig;
        }
    }

    public ConfigRoleScore scoreConfig
    {
        get
        {
            return mRoleScore;
        }
    }

    /// <summary>
    /// Returns 0 when no skin is set, which happens when the image index is outside 1 to 5.
    /// </summary>
    public int GetCurrentSkinID()
    {
        if (mRoleSkin != null)
            return mRoleSkin.id;
        return 0;
    }

    /// <summary>
    /// Adds the skin ID as a suffix only if the skin enables skill effects. For example, url "fx"
    /// with skin 12 gives "fx@12", and with no skin it gives "fx" unchanged.
    /// </summary>
    public string GetSkinSkillEffect(string url)
    {
        if (mRoleSkin != null && mRoleSkin.effect_skill)
        {
            return url + "@" + mRoleSkin.id;
        }
        return url;
    }

    public string GetSkinSkillIcon(string url)
    {
        if (mRoleSkin != null && mRoleSkin.effect_skill_icon)
        {
            return url + "@" + mRoleSkin.id;
        }
        return url;
    }

    /// <summary>
    /// An active skin's numeric ID takes priority as the resource name. Otherwise the career config
    /// resolves the resource for the current image index.
    /// </summary>
    public string GetSkinResource()
    {
        if (mRoleSkin != null)
            return mRoleSkin.id.ToString();

        return mCarrerConfig.GetResource(mImageIndex);
    }

    /// <summary>
    /// Maps image index 1 to 5 onto the matching skin level of the role data. For example,
    /// top_image 3 reads roleData.skin.lv3. Any other index clears the skin, so the career resource
    /// is used instead.
    /// </summary>
    protected void SetRoleSkin(int imageIndex, p_vmap_role roleData)
    {
        switch (imageIndex)
        {
            case 1:
                mRoleSkin = SceneConfigMgr.Instance.GetRoleSkin(roleData.skin.lv1);
                break;
            case 2:
                mRoleSkin = SceneConfigMgr.Instance.GetRoleSkin(roleData.skin.lv2);
                break;
            case 3:
                mRoleSkin = SceneConfigMgr.Instance.GetRoleSkin(roleData.skin.lv3);
                break;
            case 4:
                mRoleSkin = SceneConfigMgr.Instance.GetRoleSkin(roleData.skin.lv4);
                break;
            case 5:
                mRoleSkin = SceneConfigMgr.Instance.GetRoleSkin(roleData.skin.lv5);
                break;
            default:
                mRoleSkin = null;
                break;
        }
    }

    protected int[] _skills;
    public int[] skills
    {
        get { return _skills; }
    }

    /// <summary>
    /// Writes straight into the current data model. It needs roleModel to be set, which
    /// InitDataModel does.
    /// </summary>
    public void UpdateActiveSkillCnt(byte cnt)
    {
        roleModel.ack_cnt = cnt;
    }

    public int GetActiveSkillCnt()
    {
        return roleModel.ack_cnt;
    }

    /// <summary>
    /// The third entry of the avatar's skill list becomes the default skill, which UseSkill uses to
    /// allow internal calls while taunted. Lists with fewer than three entries leave the default
    /// unchanged. The change event is sent even when no model is set.
    /// </summary>
    void UpdateSkills()
    {
        if (roleModel != null)
        {
            _skills = mCarrerConfig.GetSkillListByAvater(mImageIndex);
            if (_skills != null && _skills.Length >= 3)
                mDefaultSkillID = _skills[2];
        }
        GameDispatcher.Dispatch("MAIN_ROLE_SKILL_CHANGE");
    }
    /// <summary>
    /// Resolves the configs and the move speed before calling base.InitDataModel, and applies the
    /// skin, model, buffs and HUD after it. The StartEvolution listener added here is removed in
    /// OnRelease.
    /// </summary>
    public override void InitDataModel(p_vmap_object mModel)
    {
        GameDispatcher.AddEventListener<string>("StartEvolution", OnStartEvolution);
        roleModel = mModel as p_vmap_role;
        mCarrerConfig = SceneConfigMgr.Instance.GetCarrerConfig((uint)roleModel.carrer);
        mAnimatorControl.isTransformState = mCarrerConfig.extend;
        mCarrerVolumeData = SceneConfigMgr.Instance.GetCarrerVolumeConfig(roleModel.carrer, roleModel.score_lv);
        mRoleScore = RoleDataMgr.Instance.GetRoleScore(roleModel.score_lv);
        mTargetMoveSpeed = roleModel.move;

        base.InitDataModel(mModel);
        // The unit whose ID matches the local player becomes the main role. Any other main role
        // still registered is released first, so at most one unit claims it.
        if (roleModel.id == Global.Instance.role.id)
        {
            if (GameScene.Instance.mainRole != null && GameScene.Instance.mainRole != this)
                GameScene.Instance.mainRole.Release(true);
            GameScene.Instance.camp = (uint)camp;
            GameScene.Instance.mainRole = this;
            controlBySelf = true;
            mMovePathControl.isDynamicObstacle = false;
        }
        // Skin and image index must be set before loading: GetSkinResource, AddDefaultBuff and
        // UpdateSkills all read mImageIndex. The main role loads its model synchronously (async
        // false), and other roles load asynchronously.
        mImageIndex = roleModel.top_image;
        SetRoleSkin(mImageIndex, roleModel);
        LoadElement(GetSkinResource(), !isMainRole);
        AddDefaultBuff(mCarrerConfig, mImageIndex);
        // false makes the scale jump straight to the configured volume instead of tweening on
        // first spawn.
        UpdateScore(false);
        RoleHUDText roleHUD = mHUDText as RoleHUDText;
        roleHUD.SetTeamColor(camp, roleModel.alliance);
        roleHUD.CheckLv(true);
        roleHUD.SetName(roleModel.name);
        roleHUD.SetLv(roleModel.lv);
        roleHUD.SetHPMax(roleModel.max_hp);
        SetKingIcon(RankController.GetRank(id));
        SetAllyIcon(roleModel.alliance);
        CheckArrowEffect(roleModel.alliance);

        if (isMainRole)
        {
            roleHUD.SetAP(roleModel.ap, roleModel.max_ap, false);
            roleHUD.SetAPMax(roleModel.max_ap);
            UpdateSkills();
        }
    }

    /// <summary>
    /// Reapplies every config lookup from the new model, then chooses between evolution and a plain
    /// reload. Skills are refreshed only for the main role, and only on a level or career change.
    /// </summary>
    protected override void OnUpdateDataModel(p_vmap_object oldData, p_vmap_object newData)
    {
        base.OnUpdateDataModel(oldData, newData);
        roleModel = newData as p_vmap_role;
        p_vmap_role oldRoleModel = oldData as p_vmap_role;
        mCarrerConfig = SceneConfigMgr.Instance.GetCarrerConfig((uint)roleModel.carrer);
        mAnimatorControl.isTransformState = mCarrerConfig.extend;
        mRoleScore = RoleDataMgr.Instance.GetRoleScore(roleModel.score_lv);
        mCarrerVolumeData = SceneConfigMgr.Instance.GetCarrerVolumeConfig(roleModel.carrer, roleModel.score_lv);
        mImageIndex = roleModel.top_image;

        SetRoleSkin(mImageIndex, roleModel);

        string skinResID = GetSkinResource();
        if (roleModel.lv != oldRoleModel.lv || roleModel.carrer != oldRoleModel.carrer)
        {
            if (isMainRole)
            {
                UpdateSkills();
            }

        }
        // Evolution starts only when the resource really changes and the level went up. A new skin
        // at the same or a lower level reloads directly. During a pending countdown, the else
        // branch's LoadElement returns without loading.
        if (skinResID != _resouceID && roleModel.lv > oldRoleModel.lv)
        {
            ReadyEvoluation();
        }
        else
        {
            LoadElement(skinResID,true);
        }

        UpdateScore();
        if (roleModel.speedup != oldRoleModel.speedup)
        {
            OnSpeedUpChange(roleModel.speedup);
        }

        RoleHUDText roleHUD = mHUDText as RoleHUDText;
        roleHUD.SetTeamColor(camp, roleModel.alliance);
        roleHUD.SetName(roleModel.name);
        roleHUD.SetLv(roleModel.lv);
        roleHUD.SetHPMax(roleModel.max_hp);

        SetAllyIcon(roleModel.alliance);
        CheckArrowEffect(roleModel.alliance);
        if (isMainRole)
        {
            GameDispatcher.Dispatch("ROLE_FIGHT_LVXP_CHANGE");
            GameDispatcher.Dispatch("ROLE_FIGHT_INTENSIFY_CHANGE");
            roleHUD.SetAP(roleModel.ap, roleModel.max_ap, true);
            roleHUD.SetAPMax(roleModel.max_ap);
        }
    }

    /// <summary>
    /// An arrow marker is dropped once this role's alliance equals the local player's ID. No new
    /// marker is created here.
    /// </summary>
    private void CheckArrowEffect(uint alliance)
    {
        if (alliance == Global.Instance.role.id && mArrowEffect != null)
        {
            mArrowEffect.Release();
            mArrowEffect = null;
        }
    }

    protected Effect mArrowEffect;

    /// <summary>
    /// Set once evolution materials have been appended to the renderers. RemoveEvolutionMaterial
    /// strips materials only while it is true.
    /// </summary>
    protected bool isChangeEvolutionMat = false;
    
    /// <summary>
    /// Starts the countdown only if none is running, so repeated level-ups during the countdown
    /// don't restart it. It preloads the new actor bundle and adds the ready buff for the current
    /// image index. Because the tick is now positive, LoadElement and UpdateScore hold back loading
    /// and scaling.
    /// </summary>
    public void ReadyEvoluation()
    {
        if (mEvolutionTimeTick <= 0)
        {
            string skinResID = GetSkinResource();
            IzModelCache.ms_kSig.PreLoadAsset(AssetBundleURL.GetActor(skinResID));
            mEvolutionTimeTick = mEvolutionTime;
            AddBuff(mCarrerConfig.skills[mImageIndex].ready_buff, null);
        }
    }

    public void BeginFastRunBlur()
    {
        if (isMainRole && GameUI.uiEffectLayer != null)
        {
            EffectManager.Instance.PlayUIEffect(AssetBundleURL.UIEFFECT_SPEEDUP, GameUI.uiEffectLayer, 0.25f, 0);
        }
    }

    /// <summary>
    /// With mEvolutionTime 4 and a dt of 0.1, the evolution buff is applied on the fortieth frame,
    /// when the tick reaches zero or below. After that the tick is no longer positive, so this
    /// never fires twice.
    /// </summary>
    protected void CheckEvoluation(float dt)
    {
        if (mEvolutionTimeTick > 0)
        {
            mEvolutionTimeTick -= dt;
            if (mEvolutionTimeTick <= 0)
            {
                AddEvoluationBuff();
            }
        }
    }

    /// <summary>
    /// Swaps the ready buff for a move or stand buff depending on the current state. If the unit is
    /// deactivated, nothing happens, and since the tick has already run out, this countdown does
    /// not trigger again.
    /// </summary>
    protected void AddEvoluationBuff()
    {
        if (!IsDeActiveState())
        {
            bool overrideOldTail= false;
            RemoveBuff(mCarrerConfig.skills[mImageIndex].ready_buff, false);
            if (state == UNIT_STATE.MOVE)
            {
                overrideOldTail = AddBuff(mCarrerConfig.skills[mImageIndex].move_buff, null);
            }
            else
                overrideOldTail = AddBuff(mCarrerConfig.skills[mImageIndex].stand_buff, null);

            // The tick has to be zero before OnStartEvolution runs, because LoadElement returns
            // early while the tick is positive.
            mEvolutionTimeTick = 0;
            // tail buff was not added, start evolution directly
            if (!overrideOldTail)
            {
                // Builds the same "type,id" form that the StartEvolution listener expects, so the
                // direct path and the event path pass one check.
                OnStartEvolution(type + "," + id);
            }
        }
    }

    /// <summary>
    /// Also registered as the StartEvolution event handler. It acts only when the event names
    /// exactly this unit, as two integers equal to its type and ID. It then loads the new model
    /// synchronously, tweens to the new volume and reapplies the default buffs.
    /// </summary>
    protected void OnStartEvolution(string param)
    {
        int[] intParam = ConditionUtil.StringToIntArray(param);
        if (intParam != null && intParam.Length == 2 && intParam[0] == type && intParam[1] == id && mCarrerConfig != null)
        {
            LoadElement(GetSkinResource(), false);

            float toScale = (float)mCarrerVolumeData.volume;
            if (scale != toScale)
                BeginScale(toScale);

            AddDefaultBuff(mCarrerConfig, mImageIndex);
        }
    }

    /// <summary>
    /// Refreshes the shaders of the model's extra materials, then appends them to every renderer's
    /// material array. One pooled list is reused for all renderers. ToArray copies it, so returning
    /// it to the pool afterwards is fine.
    /// </summary>
    public void ChangeEvolutionMaterial()
    {
        if (mMainGo != null && mSceneUnitInfo != null && mSceneUnitInfo.renderers != null && mSceneUnitInfo.renderers.Count > 0)
        {
            EVOMaterialsInfo info = mMainGo.GetComponent<EVOMaterialsInfo>();

            if (info != null && info.materials != null && info.materials.Length > 0)
            {
                int length = info.materials.Length;
                for (int i = 0; i < length; ++i)
                {
                    Shaders.RefreshShader(info.materials[i]);
                }
                List<Material> tempMat = ListPool<Material>.Claim();
                for (int i = 0; i < mSceneUnitInfo.renderers.Count; ++i)
                {
                    tempMat.Clear();
                    tempMat.AddRange(mSceneUnitInfo.renderers[i].materials);
                    tempMat.AddRange(info.materials);
                    mSceneUnitInfo.renderers[i].materials = tempMat.ToArray();
                }
                ListPool<Material>.Release(tempMat);
            }
            // The flag is set whenever the renderers exist, even if no EVOMaterialsInfo or no
            // materials were found.
            isChangeEvolutionMat = true;
        }
    }

    /// <summary>
    /// Hands the extra materials to the material updater, which drives one shader property from
    /// startValue to endValue. It runs only if the model has an EVOMaterialsInfo component.
    /// </summary>
    public void BeginFadeInEvolutionMaterial(string propName, float startValue, float endValue, float fadeTime, float duration)
    {
        if (mMainGo != null && mSceneUnitInfo != null && mSceneUnitInfo.renderers != null && mSceneUnitInfo.renderers.Count > 0)
        {
            EVOMaterialsInfo info = mMainGo.GetComponent<EVOMaterialsInfo>();

            if (info != null)
            {
                materialUpdateMgr.BeginUpdateProperty(info.materials, propName, startValue, endValue, fadeTime, duration);
            }
        }
    }

    /// <summary>
    /// Rebuilds each renderer's array without the entries that EVOMaterialsInfo lists and without
    /// null entries. Renderers whose materials are null are left as they are.
    /// </summary>
    public void RemoveEvolutionMaterial()
    {
        if (mMainGo != null && isChangeEvolutionMat && mSceneUnitInfo != null && mSceneUnitInfo.renderers != null && mSceneUnitInfo.renderers.Count > 0)
        {
            EVOMaterialsInfo info = mMainGo.GetComponent<EVOMaterialsInfo>();

            if (info != null)
            {
                List<Material> tempMat = ListPool<Material>.Claim();
                for (int i = 0; i < mSceneUnitInfo.renderers.Count; ++i)
                {
                    tempMat.Clear();
                    Material[] unitMats = mSceneUnitInfo.renderers[i].materials;
                    if (unitMats != null)
                    {
                        for (int k = 0; k < unitMats.Length; ++k)
                        {
                            if (unitMats[k] != null && !info.HasMaterial(unitMats[k]))
                                tempMat.Add(unitMats[k]);
                        }
                        mSceneUnitInfo.renderers[i].materials = tempMat.ToArray();
                    }
                }
                ListPool<Material>.Release(tempMat);
                isChangeEvolutionMat = false;
            }
        }
    }

    /// <summary>
    /// Buff IDs added by the last AddDefaultBuff call. They are removed on the next call, so only
    /// one set of default buffs is active at a time.
    /// </summary>
    protected int[] mDefaultBuffIDs;
    /// <summary>
    /// lv indexes the career config's skills array, and callers pass the image index. The config
    /// string is parsed into IDs. Each ID not already present is added as a bare p_buff that
    /// carries only its ID, cast to ushort.
    /// </summary>
    void AddDefaultBuff(ConfigCarrerData carrenConfig,int lv)
    {
        if (mDefaultBuffIDs != null)
        {
            for (int i = 0; i < mDefaultBuffIDs.Length; i++)
            {
                RemoveBuff(mDefaultBuffIDs[i],false);
            }
        }

        mDefaultBuffIDs = ConditionUtil.StringToIntArray(carrenConfig.skills[lv].defaultBuff);
        for (int i = 0; i < mDefaultBuffIDs.Length; i++)
        {
            if(!mBuffs.ContainsKey(mDefaultBuffIDs[i]))
            {
                p_buff buff = new p_buff();
                buff.id = (ushort)mDefaultBuffIDs[i];
                AddBuff(buff);
            }
        }
    }

    public void SetKingIcon(int value)
    {
        RoleHUDText roleHUD = mHUDText as RoleHUDText;
        roleHUD.SetRankIcon(value);
    }

    public void SetAllyIcon(uint value)
    {
        RoleHUDText roleHUD = mHUDText as RoleHUDText;
        roleHUD.ShowAllyIcon(value);
    }

    /// <summary>
    /// Copies the pushed level, XP and score into the current model, then reapplies scale, move
    /// animation and the energy event.
    /// </summary>
    public void UpdateLVXP(byte lv, uint xp, byte score_lv, ushort score)
    {
        roleModel.xp = (ushort)xp;
        roleModel.lv = lv;
        roleModel.score = score;
        roleModel.score_lv = score_lv;
        UpdateScore();
    }

    public void UpdateIntensify(byte intensifys, byte ack_intensify, byte def_intensify, byte score_lv, ushort score)
    {
        roleModel.intensifys = intensifys;
        roleModel.ack_intensify = ack_intensify;
        roleModel.def_intensify = def_intensify;
        roleModel.score = score;
        roleModel.score_lv = score_lv;
        UpdateScore();
    }

    /// <summary>
    /// The target distance comes from GetCameraDist. It blends over 0.25 seconds for speedup 2 and
    /// over 0.5 seconds for every other value.
    /// </summary>
    protected void OnSpeedUpChange(int speedUp)
    {
        if (isMainRole)
        {
            if (speedUp == 2)
            {
                CameraControl.Instance.SmoothViewDist(GetCameraDist(), 0.25f);
            }
            else
            {
                CameraControl.Instance.SmoothViewDist(GetCameraDist(), 0.5f);
            }
        }
    }

    /// <summary>
    /// Scale changes wait while evolution is pending, and OnStartEvolution applies the new volume
    /// when the countdown ends. When tweenScale is false, the scale is set at once.
    /// </summary>
    public void UpdateScore(bool tweenScale = true)
    {
        ChangeAnimatorMoveState();

        if (mEvolutionTimeTick <= 0)
        {
            float toScale = (float)mCarrerVolumeData.volume;
            if (scale != toScale)
            {
                if (tweenScale)
                    BeginScale(toScale);
                else
                    scale = toScale;
            }
        }

        if (isMainRole)
        {
            // The main role's score is broadcast as the energy value on every call.
            GameDispatcher.Dispatch<uint>("UPDATE_CAR_ENERGY", (uint)roleModel.score);
        }
    }

    /// <summary>
    /// Each speedup level (0, 1 or 2) picks its own turn rate from the volume config and a target
    /// animator state. A moving unit switches state only when the state differs. When
    /// IsOverrideRunAnimationState is true, the target is fed to the speed blend mix instead. Other
    /// speedup values change nothing.
    /// </summary>
    protected void ChangeAnimatorMoveState()
    {
        if (roleModel.speedup == 0)
        {
            turningSpeed = (float)mCarrerVolumeData.rotate;
            // Level 0 asks for the buff-aware normal move state. Levels 1 and 2 use fixed states
            // 9991 and 9992.
            int targetState = GetNormalStateBuffMoveAnimation();
            if (mState == UNIT_STATE.MOVE && mAnimatorControl.currentSetState != targetState)
            {
                if (!IsOverrideRunAnimationState())
                    SetAnimatorState(targetState);
                else
                    mAnimatorControl.SetSpeedBlendMixValue(targetState);
            }
        }
        else if (roleModel.speedup == 1)
        {
            turningSpeed = (float)mCarrerVolumeData.half_rotate;
            if (mState == UNIT_STATE.MOVE && mAnimatorControl.currentSetState != 9991)
            {
                if (!IsOverrideRunAnimationState())
                    SetAnimatorState(9991);
                else
                    mAnimatorControl.SetSpeedBlendMixValue(9991);
            }
        }
        else if (roleModel.speedup == 2)
        {
            turningSpeed = (float)mCarrerVolumeData.full_rotate;
            if (mState == UNIT_STATE.MOVE && mAnimatorControl.currentSetState != 9992)
            {
                BeginFastRunBlur();
                // For careers 20, 50 and 80, state 34 replaces 9992 while the animator reports a
                // run part. The early return skips the 9992 branch below.
                if (roleModel.carrer == 20 || roleModel.carrer == 50 || roleModel.carrer == 80)
                {
                    if (mAnimatorControl.IsRunPart())
                    {
                        if (!IsOverrideRunAnimationState())
                            SetAnimatorState(34);
                        else
                            mAnimatorControl.SetSpeedBlendMixValue(34);
                        return;
                    }
                }
                if (!IsOverrideRunAnimationState())
                    SetAnimatorState(9992);
                else
                    mAnimatorControl.SetSpeedBlendMixValue(9992);
            }
        }
    }

    /// <summary>
    /// mTargetMoveSpeed and mCurrentMoveSpeed are the end points of the speed blend that Update
    /// runs. mSpeedTimeTick is the time elapsed within it.
    /// </summary>
    protected float mTargetMoveSpeed = 0;
    protected float mCurrentMoveSpeed = 0;
    protected float mSpeedTimeTick = 0;
    /// <summary>
    /// A smooth change records the start and the target and resets the elapsed time, and Update
    /// interpolates between them. A non-smooth change writes all three speeds at once, so Update's
    /// blend condition is already false.
    /// </summary>
    protected override void ChangeSpeedSmooth(float targetSpeed, float currentSpeed, bool smooth)
    {
        if (smooth)
        {
            mTargetMoveSpeed = targetSpeed;
            mCurrentMoveSpeed = currentSpeed;
            mSpeedTimeTick = 0;
        }
        else
        {
            mCurrentMoveSpeed = mTargetMoveSpeed = targetSpeed;
            moveSpeed = targetSpeed;
        }
    }

    /// <summary>
    /// Positive while evolution is pending. It is set by ReadyEvoluation, counted down in
    /// CheckEvoluation, and zeroed by AddEvoluationBuff or UseSkill.
    /// </summary>
    protected float mEvolutionTimeTick = 0;
    protected override void CreateHUDText()
    {
        base.CreateHUDText();
        mHUDText = HUDTextManager.Instance.NewNameText<RoleHUDText>(HUDTextType.NameText);
        (mHUDText as RoleHUDText).owner = this;
    }

    public override uint GetLoadPrority()
    {
        if (isMainRole)
            return IzModelCache.PRORITY_MAINROLE;
        return base.GetLoadPrority();
    }

    /// <summary>
    /// Ignored while evolution is pending, so that the old model stays until OnStartEvolution loads
    /// the new one. The raw resource ID is stored, and only the full actor URL goes to the base
    /// loader.
    /// </summary>
    public override void LoadElement(string resID, bool async = true)
    {
        if (mEvolutionTimeTick > 0)
            return;

        _resouceID = resID;
        base.LoadElement(AssetBundleURL.GetActor(_resouceID), async);
    }
    /// <summary>
    /// Trail components found on the model. They are collected only for career 50 and cleared in
    /// ReleaseModel.
    /// </summary>
    protected Trail[] trails;
    /// <summary>
    /// Once the model exists, this sets up career-50 trails and, for the main role, the loaded
    /// event and the shadow caster. It then creates the ground arrow. The main role gets "s001_01".
    /// Other roles get "s001_02" only if they have camp 0 or a camp different from the scene's.
    /// </summary>
    protected override void OnLoadedElement()
    {
        base.OnLoadedElement();

        if (mMainGo != null)
        {
            if (carrerConfig.id == 50u)
            {
                trails = mMainGo.GetComponentsInChildren<Trail>();
                SetTrailsLimitMaxScale();
            }
            if (isMainRole)
            {
                GameDispatcher.Dispatch("ON_MAIN_ROLE_LOADED");

                if (RTShadowManager.ms_kSig != null)
                {
                    Vector3 dir = new Vector3(-0.5f, -1.0f, 0.5f);
                    RTShadowManager.ms_kSig.AddCaster(mBoxCollider);
                    RTShadowManager.ms_kSig.SetMainCaster(mMainGo);
                    RTShadowManager.ms_kSig.SetCastDir(dir);
                    RTShadowManager.ms_kSig.maxCastRadius = 12.0f;
                }
            }
            if (mArrowEffect == null)
            {
                if (isMainRole)
                {
                    mArrowEffect = EffectManager.Instance.CreateEffect();
                    mArrowEffect.removeParentOnExitScene = true;
                    mArrowEffect.Play("s001_01");
                    mArrowEffect.scale = scale;
                }
                else if (camp == 0 || camp != GameScene.Instance.camp)
                {
                    // A role allied with the local player gets no marker. This return ends the
                    // method, which is safe only because the arrow setup is its last step.
                    if (roleModel.alliance == Global.Instance.role.id)
                        return;

                    mArrowEffect = EffectManager.Instance.CreateEffect();
                    mArrowEffect.removeParentOnExitScene = true;
                    mArrowEffect.Play("s001_02");
                    mArrowEffect.scale = scale;
                    if (mLayer == "Invisible")
                    {
                        mArrowEffect.layer = mLayer;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Caps each trail's scale at the unit scale when idle. While following a path, the cap is
    /// multiplied by the trail's move factor. For example, mScale 2 with a factor of 1.5 gives a
    /// cap of 3.
    /// </summary>
    protected void SetTrailsLimitMaxScale()
    {
        if (trails != null)
        {
            for (int i = 0; i < trails.Length; i++)
			{
			    if (!HasPath())
                {
                    trails[i].SetLimitMaxScale(mScale);
                }
                else
                {
                    trails[i].SetLimitMaxScale(mScale * trails[i].limitMaxScaleMoveScale);
                }
			} 
        }
    }
    /// <summary>
    /// Decides whether a skill request runs now, is queued in command, is swapped for a combo or
    /// charge skill, or is dropped. Dead or released units do nothing. A pending evolution is
    /// completed at once, so casting never waits for the countdown.
    /// </summary>
    public override void UseSkill(int skillID, bool internalCall = false, ushort matchID = 0, float storeageCapacityPercent = 1.0f)
    {
        if (state == UNIT_STATE.DEAD || state == UNIT_STATE.RELEASE)
            return;

        if (mEvolutionTimeTick > 0)
        {
            mEvolutionTimeTick = 0;
            AddEvoluationBuff();
        }

        if (isMainRole)
        {
            Global.Instance.SetLastOperateTime();
            if (SkillManager.Instance.IsLockWaitServer(skillID))
                return;

            ConfigSkillData skillData = SceneConfigMgr.Instance.GetSkillConfig(skillID);
            // A player request is blocked by control buffs unless the skill ignores control. If
            // the config lookup returned null, this line dereferences it whenever the first two
            // conditions hold.
            if (!internalCall && !CheckBuffCanUseSkill() && !skillData.ignore_ctl)
                return;
            // While taunted, internal calls may only use the default skill, which UpdateSkills
            // sets.
            if (internalCall && mTauntBuff != null && skillID != mDefaultSkillID)
                return;

            if (mCurrentSkill != null)
            {
                // A cancellable current skill is cancelled for a different skill. Requesting the
                // same skill again does nothing.
                if (mCurrentSkill.isCanCancelSkill && mCurrentSkill.isCanUseSkill)
                {
                    if (mCurrentSkill.id != skillID)
                        CancelSkill(true, false);
                    else
                        return;
                }

                // While the current skill blocks new casts, a combo-group or type-0 to non-zero
                // request is queued. The request goes through only as the current skill's charge
                // skill, with its charge percent, after cancelling it. Otherwise the method
                // returns here.
                if (mCurrentSkill != null && !mCurrentSkill.isCanUseSkill && !skillData.ignore_ctl)
                {
                    if (skillID == mCurrentSkill.comboGroupId)
                    {
                        command.Set(RoleActionCommand.CommandType.USE_SKILL, skillID);
                    }
                    if (skillData != null && mCurrentSkill.id != skillID && mCurrentSkill.skillData != null && mCurrentSkill.skillData.type == 0 && skillData.type != 0)
                    {
                        command.Set(RoleActionCommand.CommandType.USE_SKILL, skillID);
                    }
                    if (mCurrentSkill.storeageCapacitySkillID > 0 && mCurrentSkill.id == skillID)
                    {
                        skillID = mCurrentSkill.storeageCapacitySkillID;
                        storeageCapacityPercent = mCurrentSkill.storeageCapacityPercent;
                        CancelSkill(true, true);
                    }
                    else
                    {
                        return;
                    }
                   
                }
                // Pressing the combo group's key maps to the next combo skill. A queued command
                // for that same skill is cleared so that it doesn't fire a second time.
                if (mCurrentSkill != null && mCurrentSkill.comboSkillID > 0 && skillID == mCurrentSkill.comboGroupId)
                {
                    skillID = mCurrentSkill.comboSkillID;
                    if (skillID == command.skillID)
                    {
                        command.Clear();
                    }
                }
                if (mCurrentSkill != null && mCurrentSkill.storeageCapacitySkillID > 0 && mCurrentSkill.id == skillID)
                {
                    skillID = mCurrentSkill.storeageCapacitySkillID;
                    storeageCapacityPercent = mCurrentSkill.storeageCapacityPercent;
                }
            }
            
            if (IsMotion())
                return;
        }

        // A skill on cooldown is queued instead of cast, and ExecutePenddingCommand retries it
        // once the cooldown ends.
        if (isMainRole && SkillManager.Instance.IsSkillCD(key, skillID))
        {
            command.Set(RoleActionCommand.CommandType.USE_SKILL, skillID);
            return;
        }

        base.UseSkill(skillID, internalCall, matchID, storeageCapacityPercent);
    }

    /// <summary>
    /// For the main role, a non-zero skill type turns the unit toward the joystick direction when
    /// buffs allow rotation. A centred stick (x and z both zero) keeps the current facing.
    /// </summary>
    protected override void OnSkillBegin(Skill mSkill)
    {
        base.OnSkillBegin(mSkill);

        if (isMainRole)
        {
            ConfigSkillData skillData = SceneConfigMgr.Instance.GetSkillConfig(mSkill.id);
            if (skillData != null && skillData.type != 0 && CheckBuffCanRotation())
            {
                Vector3 dir = GameScene.Instance.GetJoyStickDir();
                if (dir.x != 0 || dir.z != 0)
                {
                    ForceFaceTarget(position + dir, false);
                }
            }
        }
    }

    public override bool HasPenddingCommand(RoleActionCommand.CommandType commandType)
    {
        if (isMainRole)
            return command.commandType == commandType && command.IsValid();
        return base.HasPenddingCommand(commandType);
    }

    /// <summary>
    /// Runs every Update while the main role is active. Invalid commands are dropped. A skill
    /// command runs when no skill blocks it and its cooldown is over, and a speed-up command runs
    /// when CanSpeedUp allows it. The command is cleared after the call, so it is used up even if
    /// UseSkill stops early.
    /// </summary>
    protected void ExecutePenddingCommand()
    {
        if (isMainRole && !IsDeActiveState() && command.commandType != RoleActionCommand.CommandType.NONE)
        {
            if (command.IsValid())
            {
                if (command.commandType == RoleActionCommand.CommandType.USE_SKILL)
                {
                    if (command.skillID > 0 && (mCurrentSkill == null || mCurrentSkill.isCanUseSkill)
                        && !SkillManager.Instance.IsSkillCD(key, command.skillID))
                    {
                        UseSkill(command.skillID);
                        command.Clear();
                    }
                }
                else if (command.commandType == RoleActionCommand.CommandType.SPEED_UP)
                {
                    if (CanSpeedUp())
                    {
                        GameScene.Instance.SpeedUp();
                        command.Clear();
                    }
                }
            }
            else
            {
                command.Clear();
            }
        }
    }

    /// <summary>
    /// After stopping, a unit that was in full run and still has at least the speed-up AP cost is
    /// put into animator state 33.
    /// </summary>
    public override void StopWalk()
    {
        if (isMainRole)
            GameScene.Instance.CancelDelayStopWalk();

        base.StopWalk();

        if (mAnimatorControl.IsRunFull() && roleModel.ap >= Global.Instance.speedCost)
        {
            SetAnimatorState(33);
        }
    }

    /// <summary>
    /// Order each frame: base update, queued command, evolution countdown, speed blend, turn mix,
    /// arrow placement.
    /// </summary>
    protected override void Update(float dt)
    {
        base.Update(dt);
        ExecutePenddingCommand();

        CheckEvoluation(dt);

        // Mathf.Lerp clamps its t to 0 to 1. With runMixSpeed 0.5, moveSpeed is halfway after 0.25
        // seconds and equals the target after 0.5 seconds, which ends the blend. Servers'
        // AI-controlled units skip the blend.
        if (mTargetMoveSpeed != moveSpeed && !IsServerControlAI())
        {
            mSpeedTimeTick += dt;
            moveSpeed = Mathf.Lerp(mCurrentMoveSpeed, mTargetMoveSpeed, mSpeedTimeTick / AnimatorStateControl.runMixSpeed);
        }

        if (state == UNIT_STATE.MOVE && mAnimatorControl.IsRun())
        {
            // The angle to the path direction is clamped to ±160 and scaled to -1 to 1. For
            // example, 80 degrees gives 0.5, and 200 degrees gives 1.
            float angle = Mathf.Clamp(GameUtility.GetAngle(forward, mMovePathControl.targetDirection), -160, 160);
            float mixValue = angle / 160;
            mAnimatorControl.SetTurnMix(mixValue);
        }

        if (mArrowEffect != null)
        {
            // The arrow is lifted 0.02 above the unit's position. Only the main role's arrow turns
            // with it.
            mArrowEffect.position = position + new Vector3(0, 0.02f, 0);
            if (isMainRole)
            {
                mArrowEffect.forward = forward;
            }
        }
    }

    /// <summary>
    /// Only pathfinding moves by the main role are sent to the server, with the full path and the
    /// start and target angles. Every move start updates the trail caps.
    /// </summary>
    public override void OnMoveStart()
    {
        base.OnMoveStart();
        if (isMainRole && mMovePathControl.isAstarPath)
        {
            Global.Instance.SetLastOperateTime();
            float fromAngle = GameUtility.GetAngle(mMovePathControl.targetDirection);
            SceneController.Instance.RequestMove(position, mMovePathControl.vectorPath, angle, fromAngle, mMovePathControl.isManual);
        }
        SetTrailsLimitMaxScale();
    }

    public override void OnMoveEnd()
    {
        base.OnMoveEnd();
        SetTrailsLimitMaxScale();
    }

    protected XNode mSyncNode = null;

    /// <summary>
    /// Records the stop cell in mSyncNode, so that the position hook doesn't report the same cell
    /// again. It then sends a stop as a move request with no path.
    /// </summary>
    public override void OnMoveStopPath()
    {
        base.OnMoveStopPath();
        if (isMainRole)
        {
            mSyncNode = XPathUtil.GetNode(position.x, position.z);
            SceneController.Instance.RequestMove(position, null, angle, angle, mMovePathControl.isManual);
        }
        SetTrailsLimitMaxScale();
    }

    /// <summary>
    /// Sends a position sync only when a path node lies in a different grid cell than the last one
    /// synced. Consecutive nodes in one cell send nothing.
    /// </summary>
    public override void OnMovePathNode(Vector3 node)
    {
        base.OnMovePathNode(node);
        if (isMainRole)
        {
            XNode n = XPathUtil.GetNode(node.x, node.z);
            if (n != mSyncNode)
            {
                mSyncNode = n;
                SceneController.Instance.RequestSyncPos(node, angle);
            }
        }
    }

    /// <summary>
    /// Only the main role's trails, arrow scale and camera distance follow a scale change.
    /// </summary>
    protected override void OnScaleChange()
    {
        base.OnScaleChange();
        if (isMainRole)
        {
            SetTrailsLimitMaxScale();
            if (mArrowEffect != null)
            {
                mArrowEffect.scale = scale;
            }
            CameraControl.Instance.SmoothViewDist(GetCameraDist(), 0.5f);
        }
    }
    /// <summary>
    /// During full speed-up (speedup 2), the camera sits one unit farther than the score config's
    /// distance.
    /// </summary>
    protected float GetCameraDist()
    {
        if (roleModel.speedup == 2)
        {
            return (float)mRoleScore.camera_dist + 1;
        }
        else
        {
            return (float)mRoleScore.camera_dist;
        }
    }
    /// <summary>
    /// Grid cell entry drives three things for the main role: a path sync, a pickup check and an
    /// ally arrow refresh. Each cell triggers them once, unless the path hooks already recorded
    /// that cell in mSyncNode.
    /// </summary>
    protected override void OnPositionChange()
    {
        base.OnPositionChange();
        if (isMainRole)
        {
            XNode node = XPathUtil.GetNode(position);
            if (node != mSyncNode)
            {
                mSyncNode = node;
                OnCellIndexChange();
                OnCheckPickUp();

                AllyController.Instance.UpdateArrowPos();
            }
        }
    }

    /// <summary>
    /// The search radius grows with scale. For example, an eat distance of 2 at scale 1.5 searches
    /// within 3. Type 4 units found in range are all requested together. Of the type 7 units, only
    /// the first, read as a ball, is requested, and only if it is hosted by another unit. Each
    /// found list goes back to the pool.
    /// </summary>
    protected virtual void OnCheckPickUp()
    {
        List<uint> list = UnitManager.ms_kSig.FindUnitIDs(position, 4u, RoleDataMgr.eatDist*scale);
        if (list.Count > 0)
            SceneController.Instance.RequestPickUp(list);
        ListPool<uint>.Release(list);

        list = UnitManager.ms_kSig.FindUnitIDs(position, 7u, RoleDataMgr.eatDist * scale);
        if (list.Count > 0)
        {
            BaseUnit ball = UnitManager.ms_kSig.GetUnit(7u, list[0]);
            if (ball != null)
            {
                Game.p_vmap_ball ballData = ball.GetElementData<Game.p_vmap_ball>();
                if (ballData != null && ballData.host_id != id)
                    AllyController.Instance.RequestBallPickUp(list[0]);
            }
        }
        ListPool<uint>.Release(list);
    }

    /// <summary>
    /// A position sync is sent only while following a pathfinding route that hasn't reached its
    /// target.
    /// </summary>
    protected virtual void OnCellIndexChange()
    {
        if (mMovePathControl.isAstarPath && !mMovePathControl.TargetReached)
        {
            SceneController.Instance.RequestSyncPos(position, angle);
        }
    }

    /// <summary>
    /// An event without a comma is broadcast as-is with the unit ID, except sprint starts outside
    /// the move state. With one comma, the text is split into a name and an argument, for example
    /// "OnFootStepsLeft,sprint". Footstep names are filtered by movement mode, and any other name
    /// is broadcast with the argument before the ID. Text with more than one comma is ignored.
    /// </summary>
    public override void OnAnimationKeyEvent(string args)
    {
        if (!string.IsNullOrEmpty(args))
        {
            string[] a = null;
            if (args.IndexOf(',') >= 0)
            {
                a = args.Split(',');
            }
            string eventName;
            string strArg;
            if (a == null)
            {
                if (args == "OnMoveSprintStart" && mState != UNIT_STATE.MOVE)
                {
                    return;
                }
                GameDispatcher.Dispatch(args, id.ToString());
            }
            else if (a.Length == 2)
            {
                eventName = a[0];
                strArg = a[1];
                if (eventName == "OnFootStepsLeft" || eventName == "OnFootStepsRight" || eventName == "OnHandStepsLeft" || eventName == "OnHandStepsRight")
                {
                    DispatchFastMoveEvent(eventName, strArg);
                }
                else if (eventName == "OnNormalFootStepsLeft" || eventName == "OnNormalFootStepsRight" || eventName == "OnNormalHandStepsLeft" || eventName == "OnNormalHandStepsRight")
                {
                    DispatchMoveEvent(eventName, strArg);
                }
                else if (eventName == "OnRunStop")
                {
                    GameDispatcher.Dispatch("OnRunStop", id.ToString(), strArg);
                }
                else
                {
                    GameDispatcher.Dispatch(a[0], a[1], id.ToString());
                }
            }
        }
    }

    /// <summary>
    /// A step marked "run" plays only when the animator speed is exactly 0.5. A step marked "walk"
    /// plays at any other speed.
    /// </summary>
    protected void DispatchMoveEvent(string eventName, string strArg)
    {
        if (mState == UNIT_STATE.MOVE)
        {
            if (strArg == "run" && mAnimatorControl.currentSpeed == 0.5f)
            {
                GameDispatcher.Dispatch(eventName, id.ToString());
            }
            else if (strArg == "walk" && mAnimatorControl.currentSpeed != 0.5f)
            {
                GameDispatcher.Dispatch(eventName, id.ToString());
            }
        }
    }

    /// <summary>
    /// "runFast" steps need animator state 9991, and "sprint" steps need 9992, matching the states
    /// set by ChangeAnimatorMoveState.
    /// </summary>
    protected void DispatchFastMoveEvent(string eventName, string strArg)
    {
        if (mState == UNIT_STATE.MOVE)
        {
            if (strArg == "runFast" && mAnimatorControl.currentSetState == 9991)
            {
                GameDispatcher.Dispatch(eventName, id.ToString());
            }
            else if (strArg == "sprint" && mAnimatorControl.currentSetState == 9992)
            {
                GameDispatcher.Dispatch(eventName, id.ToString());
            }
        }
    }

    /// <summary>
    /// Before any main role is registered, this compares the model ID with the local player's ID,
    /// so it is already true during InitDataModel. After registration it is true only for the
    /// registered instance.
    /// </summary>
    public override bool isMainRole
    {
        get
        {
            if (GameScene.Instance.mainRole == null && mModelData != null)
                return mModelData.id == Global.Instance.role.id;
            return GameScene.Instance.mainRole == this;
        }
    }

    public void ShowFace(string faceName)
    {
        (mHUDText as RoleHUDText).ShowFace(faceName);
    }

    /// <summary>
    /// Only the local player's death plays the configured sound and vibrates the device.
    /// </summary>
    public override void OnDead()
    {
        base.OnDead();
        if (isMainRole)
        {
            SoundManager.Instance.PlaySound(SceneConfigMgr.Instance.GetSoundName(5), false);
            FNSdk.current.Vibrate();
        }
    }

    /// <summary>
    /// Other roles' arrows follow the Invisible layer and otherwise fall back to Effect. The main
    /// role's arrow keeps its layer.
    /// </summary>
    public override void SetLayer(string layer)
    {
        base.SetLayer(layer);
        if (mArrowEffect != null && !isMainRole)
        {
            if (layer == "Invisible")
            {
                mArrowEffect.layer = layer;
            }
            else
            {
                mArrowEffect.layer = "Effect";
            }
        }
    }

    /// <summary>
    /// Trails belong to the model being released, so their references are dropped. Any appended
    /// evolution materials are stripped before the base release runs.
    /// </summary>
    protected override void ReleaseModel()
    {
        trails = null;
        RemoveEvolutionMaterial();
        base.ReleaseModel();
    }

    /// <summary>
    /// Undoes InitDataModel and Reset: it decrements the role counter, removes the StartEvolution
    /// listener, clears the main-role slot, releases the arrow and forgets the default buff IDs.
    /// </summary>
    protected override void OnRelease(bool cache = true)
    {
        StatsManager.Instance.roleCount--;
        GameDispatcher.RemoveEventListener<string>("StartEvolution", OnStartEvolution);
        if (isMainRole)
            GameScene.Instance.mainRole = null;
        if (mArrowEffect != null)
        {
            mArrowEffect.Release();
            mArrowEffect = null;
        }
        mDefaultBuffIDs = null;
        base.OnRelease(cache);
    }

}
