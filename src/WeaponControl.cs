/*
 * Keeps a unit's weapon models, grouped by weapon id; each id maps to one Weapon per model.
 * TakeOnWeapon turns a WeaponInfo into model and parent pairs by splitting its comma lists. It
 * replaces whatever was worn and requests each model through EquipWeapon, whose load callback
 * attaches the model to the owner. Animator enable, speed and cross-fade calls fan out to every
 * weapon. The TakeOff methods and Release release models and drop entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器管理
/// </summary>
public class WeaponControl
{
    /// <summary>
    /// Called once per model load with a success flag; on failure the weapon argument is null.
    /// </summary>
    public delegate void ON_ROLE_COMPONENT_LOAD_FINIDH(WeaponControl kPlayer, bool bSucceed,Weapon kW);

    public WeaponControl(MotionUnit unit)
    {
        mOwner = unit;
        mMapWeapons = new Dictionary<uint, List<Weapon>>();
    }

    public void SetEnableAnimator(bool bEnable)
    {
        if (mMapWeapons == null)
        {
            return;
        }
        using (Dictionary<uint, List<Weapon>>.Enumerator enumerator = mMapWeapons.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                for (int i = 0; i < enumerator.Current.Value.Count; i++)
                {
					KeyValuePair<uint, List<Weapon>> temp = enumerator.Current;
					temp.Value[i].EnableAnimation(bEnable);
                }
            }
        }
    }

    public void SetAnimatorSpeed(float fSpeed)
    {
        if (mMapWeapons == null)
        {
            return;
        }
        using (Dictionary<uint, List<Weapon>>.Enumerator enumerator = mMapWeapons.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                for (int i = 0; i < enumerator.Current.Value.Count; i++)
                {
					KeyValuePair<uint, List<Weapon>> temp = enumerator.Current;
					temp.Value[i].SetPlaySpeed(fSpeed);
                }
            }
        }
    }
    
    public void ReattachAllWeapons()
    {
        // Weapons whose model has not loaded yet fail Attach and are simply skipped.
        bool bRemapRoot = GetRemapRoot();
        using (Dictionary<uint, List<Weapon>>.Enumerator enumerator = mMapWeapons.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                for (int i = 0; i < enumerator.Current.Value.Count; i++)
                {
					KeyValuePair<uint, List<Weapon>> temp = enumerator.Current;
					temp.Value[i].Attach(mOwner, bRemapRoot);
				}
            }
        }
    }

    protected bool GetRemapRoot()
    {
        // Root remapping is always off, so every attach uses the recorded original transform.
        bool bRemapRoot = false;
        return bRemapRoot;
    }

    public void CrossFade(string stateName, float speed = 1)
    {
        if (mMapWeapons.Count > 0)
        {
            using (Dictionary<uint, List<Weapon>>.Enumerator iter = mMapWeapons.GetEnumerator())
            {
                while (iter.MoveNext())
                {
					KeyValuePair<uint, List<Weapon>> temp = iter.Current;
                    for (int i = 0; i < temp.Value.Count; i++)
                    {
						temp.Value[i].CrossFade(stateName, speed);
                    }
                }
            }
        }
    }

    public void TakeOnWeapon(WeaponInfo _weaponInfo)
    {
        ON_ROLE_COMPONENT_LOAD_FINIDH cb = null;

        // A null info forgets the current weapon and releases everything worn.
        if (_weaponInfo == null)
        {
            mWeaponInfo = null;
            if (mMapWeapons.Count == 0)
            {
                return;
            }
            TakeOffAllWeapon();
            return;
        }

        // weapon not change, skip it
        if (mWeaponInfo != null && mWeaponInfo.weaponID == _weaponInfo.weaponID)
        {
            // The same weapon id counts as unchanged even if its model lists differ, and the info
            // is not replaced.
            return;
        }          

        TakeOffAllWeapon();

        // The info is stored before validation. An entry with an empty model or parent therefore
        // equips nothing, and a repeat call with the same id is skipped by the id check.
        mWeaponInfo = _weaponInfo;

        if (string.IsNullOrEmpty(mWeaponInfo.model) || string.IsNullOrEmpty(mWeaponInfo.attach_parent))
        {
            return;
        }

        if (cb == null)
        {
            // Releases the weapon on failure. On success it also releases it if the owner entered
            // the release state while the model was loading.
            cb = new ON_ROLE_COMPONENT_LOAD_FINIDH((WeaponControl kPlayer, bool bSucceed, Weapon kWP)=> {
                if (!bSucceed)
                {
                    if (kWP != null)
                    {
                        kWP.Release();
                    }
                    return;
                }

                if (mOwner.state == UNIT_STATE.RELEASE)
                {
					if(kWP != null)
					{
                        kWP.Release();
                    }
                }
            });
        }

        char[] m_split_char = new char[] { ',' };
        string[] szID;
        string[] szParentPath;
        string temp = mWeaponInfo.model;
        szID = temp.Split(m_split_char);
        temp = mWeaponInfo.attach_parent;
        szParentPath = temp.Split(m_split_char);

        // A count mismatch is logged, but loading goes on with the shorter list. For example,
        // models "a,b,c" with parents "hand" equip only a on hand, while "a,b" with "r,l" equips a
        // on r and b on l.
        if (szID.Length != szParentPath.Length)
        {
            GLogger.LogError("Weapon config error: " + mWeaponInfo.weaponID);
        }

        int sizeWeapon = Mathf.Min(szID.Length, szParentPath.Length);
        for (int i = 0; i < sizeWeapon; ++i)
        {
            EquipWeapon(mWeaponInfo.weaponID, szID[i], szParentPath[i], cb);
        }
    }

    /// <summary>
    /// 装备武器.
    /// </summary>
    public void EquipWeapon(uint uiWeaponID, string strWeaponModel, string strParent, ON_ROLE_COMPONENT_LOAD_FINIDH fnFinish = null)
    {
        // The weapon is added to its id's list before its model arrives. That way TakeOff and
        // Release can reach it during loading and cancel the callback through its load key.
        List<Weapon> kWeapons;
        if (!mMapWeapons.TryGetValue(uiWeaponID, out kWeapons))
        {
            kWeapons = new List<Weapon>();
            mMapWeapons[uiWeaponID] = kWeapons;
        }

        Weapon kWP = new Weapon();
        kWP.m_strModelID = strWeaponModel;
        kWeapons.Add(kWP);
        IzModelCache.ON_MODEL_LOADED cb = new IzModelCache.ON_MODEL_LOADED(delegate(GameObject kGO, uint uiSerKey, object kArg)
        {
			Weapon weapon = kArg as Weapon;
            // The load is finished either way, so the key is cleared first. A failed weapon stays
            // in the list with no model.
            weapon.m_loadKey = uint.MaxValue;
            if (kGO == null)
            {
                if (fnFinish != null)
                {
                    fnFinish(this, false,null);
                }
                return;
            }

            weapon.m_kWpGo = kGO;
            weapon.m_strParentName = strParent;
            bool bRemapRoot = GetRemapRoot();
            weapon.Attach(mOwner, bRemapRoot);

            if (fnFinish != null)
            {
                fnFinish(this, true, kWP);
            }
        });

        // For example, model "m1" is requested from "assetbundles/weapon/m1", with the owner's
        // load priority.
        string strPerfamNamePath = string.Format("assetbundles/weapon/{0}", strWeaponModel);
        kWP.m_loadKey = IzModelCache.ms_kSig.GetModel(strPerfamNamePath, cb, kWP, mOwner.GetLoadPrority());
    }

    /// <summary>
    /// Returns true whenever the id exists, even if no weapon matched the given model. With no
    /// model given, all weapons under the id are released and the id is removed. Otherwise only the
    /// first match is released, and the list, possibly now empty, stays under the id.
    /// </summary>
    public bool TakeOffWeapon(uint uiWeaponID, string strWeaponModel = null)
    {
        List<Weapon> weapons;
        if (!mMapWeapons.TryGetValue(uiWeaponID, out weapons))
        {
            return false;
        }

        if (strWeaponModel == null)
        {
            for (int i = 0; i < weapons.Count; i++)
            {
                weapons[i].Release();
            }
            mMapWeapons.Remove(uiWeaponID);
        }
        else
        {
            Weapon kWeapon = null;
            for (int i = 0; i < weapons.Count; i++)
            {
                kWeapon = weapons[i];
                if (kWeapon.m_strModelID == strWeaponModel)
                {
                    kWeapon.Release();
                    weapons.Remove(kWeapon);
                    break;
                }
            }
        }
        return true;
    }

    public void TakeOffAllWeapon()
    {
        // Every weapon is released before the map is cleared, so no model or pending load is left
        // behind.
        using (Dictionary<uint, List<Weapon>>.Enumerator iter = mMapWeapons.GetEnumerator())
        {
            while (iter.MoveNext())
            {
                for (int i = 0; i < iter.Current.Value.Count; i++)
                {
					KeyValuePair<uint, List<Weapon>> temp = iter.Current;
                    temp.Value[i].Release();
				}
            }
        }
        mMapWeapons.Clear();        
    }

    public void Release()
    {
        // Weapons are released before the owner reference is dropped.
        TakeOffAllWeapon();
        mOwner = null;
        mWeaponInfo = null;
    }

    public MotionUnit mOwner;
    protected Dictionary<uint, List<Weapon>> mMapWeapons;
    protected WeaponInfo mWeaponInfo;
}
