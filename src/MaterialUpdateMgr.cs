/*
 * Fades one float shader property on a set of materials over time, then puts back the values the
 * materials had before. A BeginUpdateProperty overload takes a pooled MaterialProperties, records
 * each material's current value in Begin, and adds the entry to a list. The owner must call Update
 * every frame. Update lerps the value and, once the entry's own duration has run out, calls End
 * and returns the entry to the pool. End runs the finish callback first and then writes the
 * recorded values back, so the faded value never outlasts its entry. RemoveUpdateProperty and
 * Clear end entries early in the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialUpdateMgr
{
    public class MaterialProperties : IPoolObject
    {
        public string propertyName;

        /// <summary>
        /// Original value per material, keyed by the material itself, so a material listed twice in
        /// the array is recorded once; End reads these back.
        /// </summary>
        public Dictionary<Material, float> orgValues;

        public float startValue;

        public float endValue;

        public float time;

        public Material[] materials;

        public float timeTick;

        public float duration;

        public Action finishCall;

        public static MaterialProperties Creator()
        {
            return new MaterialProperties();
        }

        /// <summary>
        /// Keeps the dictionary instance and only empties it, so the object reuses the same
        /// dictionary each time it is handed out again.
        /// </summary>
        public void Reset()
        {
            this.propertyName = string.Empty;
            this.orgValues.Clear();
            this.startValue = 0f;
            this.endValue = 0f;
            this.time = 0f;
            this.materials = null;
            this.timeTick = 0f;
            this.duration = 0f;
            this.finishCall = null;
        }

        /// <summary>
        /// Only materials that have the property are recorded, and Update and End skip the others
        /// with the same HasProperty test, so End's lookups hit exactly these entries.
        /// </summary>
        public void Begin()
        {
            if (this.orgValues == null)
            {
                this.orgValues = new Dictionary<Material, float>();
            }
            for (int i = 0; i < this.materials.Length; i++)
            {
                if (this.materials[i].HasProperty(this.propertyName))
                {
                    this.orgValues[this.materials[i]] = this.materials[i].GetFloat(this.propertyName);
                }
            }
        }

        public void End()
        {
            if (this.finishCall != null)
            {
                this.finishCall();
            }
            for (int i = 0; i < this.materials.Length; i++)
            {
                if (this.materials[i].HasProperty(this.propertyName))
                {
                    this.materials[i].SetFloat(this.propertyName, this.orgValues[this.materials[i]]);
                }
            }
        }

        /// <summary>
        /// timeTick and duration are separate clocks: t reaches 1 after time seconds and Mathf.Lerp
        /// clamps it, so the value holds at endValue until duration runs out. Example: time 0.5,
        /// duration 2, start 0, end 1 gives 0.5 at 0.25 s, 1 from 0.5 s, and the restore at 2 s.
        /// With time 0 and a positive dt, t is infinite and clamps straight to endValue.
        /// </summary>
        public void Update(float dt)
        {
            this.timeTick += dt;
            this.duration -= dt;
            float t = this.timeTick / this.time;
            float num = Mathf.Lerp(this.startValue, this.endValue, t);
            for (int i = 0; i < this.materials.Length; i++)
            {
                if (this.materials[i].HasProperty(this.propertyName))
                {
                    this.materials[i].SetFloat(this.propertyName, num);
                }
            }
        }
    }

    public List<MaterialUpdateMgr.MaterialProperties> updateProperies;

    /// <summary>
    /// Fades from an explicit startValue; returns null and queues nothing when the array is null or
    /// empty.
    /// </summary>
    public MaterialUpdateMgr.MaterialProperties BeginUpdateProperty(Material[] materials, string propName, float startValue, float endValue, float fadeTime, float durtaion, Action finishCall = null)
    {
        if (materials != null && materials.Length > 0)
        {
            if (this.updateProperies == null)
            {
                this.updateProperies = new List<MaterialUpdateMgr.MaterialProperties>();
            }
            MaterialUpdateMgr.MaterialProperties resetObject = ObjectPool.GetResetObject<MaterialUpdateMgr.MaterialProperties>(new object[0]);
            resetObject.propertyName = propName;
            resetObject.startValue = startValue;
            resetObject.endValue = endValue;
            resetObject.time = fadeTime;
            resetObject.duration = durtaion;
            resetObject.materials = materials;
            resetObject.timeTick = 0f;
            resetObject.finishCall = finishCall;
            resetObject.Begin();
            this.updateProperies.Add(resetObject);
            return resetObject;
        }
        return null;
    }

    public MaterialUpdateMgr.MaterialProperties BeginUpdateProperty(Material[] materials, string propName, float endValue, float fadeTime, float duration, Action finishCall)
    {
        if (materials != null && materials.Length > 0)
        {
            if (this.updateProperies == null)
            {
                this.updateProperies = new List<MaterialUpdateMgr.MaterialProperties>();
            }
            MaterialUpdateMgr.MaterialProperties resetObject = ObjectPool.GetResetObject<MaterialUpdateMgr.MaterialProperties>(new object[0]);
            resetObject.propertyName = propName;
            resetObject.endValue = endValue;
            resetObject.time = fadeTime;
            resetObject.duration = duration;
            resetObject.materials = materials;
            resetObject.timeTick = 0f;
            resetObject.finishCall = finishCall;
            resetObject.Begin();
            // Begin has just recorded the current values, so the fade starts from materials[0]'s
            // value; if that material lacks the property, startValue keeps whatever the pooled
            // object already held.
            if (materials[0] != null && resetObject.orgValues.ContainsKey(materials[0]))
            {
                resetObject.startValue = resetObject.orgValues[materials[0]];
            }
            this.updateProperies.Add(resetObject);
            return resetObject;
        }
        return null;
    }

    /// <summary>
    /// The Contains check makes a second removal of the same entry do nothing, so End and disposal
    /// happen only once per entry.
    /// </summary>
    public void RemoveUpdateProperty(MaterialUpdateMgr.MaterialProperties mp)
    {
        if (this.updateProperies != null && this.updateProperies.Contains(mp))
        {
            this.updateProperies.Remove(mp);
            mp.End();
            ObjectPool.DisposeObject(mp);
        }
    }

    /// <summary>
    /// Ends entries in list order, each one calling its finish callback and restoring its materials
    /// before going back to the pool.
    /// </summary>
    public void Clear()
    {
        if (this.updateProperies != null && this.updateProperies.Count > 0)
        {
            while (this.updateProperies.Count > 0)
            {
                this.updateProperies[0].End();
                ObjectPool.DisposeObject(this.updateProperies[0]);
                this.updateProperies.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Each entry is updated before its duration is checked, so on the last frame it still writes a
    /// lerped value just before End restores the originals.
    /// </summary>
    public void Update(float dt)
    {
        if (this.updateProperies != null && this.updateProperies.Count > 0)
        {
            for (int i = 0; i < this.updateProperies.Count; i++)
            {
                this.updateProperies[i].Update(dt);
                if (this.updateProperies[i].duration <= 0f)
                {
                    this.updateProperies[i].End();
                    ObjectPool.DisposeObject(this.updateProperies[i]);
                    // The i-- keeps the loop from skipping the entry that slides into index i
                    // after the removal.
                    this.updateProperies.RemoveAt(i);
                    i--;
                }
            }
        }
    }
}
