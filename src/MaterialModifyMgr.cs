/*
 * Swaps materials on all renderers under a root GameObject and remembers the originals so they can
 * be put back. modifyObjects keeps one record per root, taken from the object pool. SINGLE mode
 * assigns one given material, while COPY mode creates a fresh material per renderer carrying the
 * old properties. RemoveMaterialsModify restores the originals, disposes copies in COPY mode and
 * returns the record to the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MaterialModifyMgr : Singleton<MaterialModifyMgr>
{
    public class MaterialModify
    {
        public Dictionary<Renderer, Material> oldMaterials;
        public Dictionary<Renderer, Material> newMaterials;
        public ModifyType modifyType;

        public static MaterialModify Creator()
        {
            return new MaterialModify();
        }
    }

    public enum ModifyType
    {
        COPY,       //拷贝材质
        SINGLE      //使用单一材质
    }
    protected Dictionary<GameObject, MaterialModify> modifyObjects;
    protected List<MaterialModify> m_VolumeShaftInfosPool;
    public MaterialModifyMgr()
    {
        modifyObjects = new Dictionary<GameObject, MaterialModify>();
    }

    /// <summary>
    /// 单一材质替换，全部使用一个材质球
    /// </summary>
    /// <param name="kRootGO">模型根节点</param>
    /// <param name="newMat">新材质</param>
    /// <param name="replaceMatName">替换原材质，null所有材质被替换</param>
    /// <returns>替换结果</returns>
    public MaterialModify ModifyMaterials(GameObject kRootGO, Material newMat, string replaceMatName, Action<Material,Material> modifyHook)
    {
        // A root that was already modified is left unchanged: the existing record is returned
        // after an error log, so a second modification needs a removal first. Pooled records may
        // carry dictionaries from earlier use, which are cleared.
        MaterialModify ret;
        if (modifyObjects.TryGetValue(kRootGO, out ret))
        {
            GLogger.LogError("材质球已经被替换了");
            return ret;
        }
        ret = ObjectPool.GetObject<MaterialModify>();
        if(ret.oldMaterials==null)
            ret.oldMaterials = new Dictionary<Renderer, Material>();
        else
            ret.oldMaterials.Clear();
        if(ret.newMaterials==null)
            ret.newMaterials = new Dictionary<Renderer, Material>();
        else
            ret.newMaterials.Clear();
        ret.modifyType = ModifyType.SINGLE;
        Renderer[] kRenderes = kRootGO.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < kRenderes.Length; i++)
        {
            Material mat = kRenderes[i].sharedMaterial;
            if (mat == null)
                continue;;
            // A null or empty name matches every material; otherwise a material matches if its
            // name contains the text, so Body matches Hero_Body. Only each renderer's
            // sharedMaterial is read. The hook receives the new material, then the old one, before
            // the assignment.
            if (string.IsNullOrEmpty(replaceMatName) || mat.name.IndexOf(replaceMatName) != -1)
            {
                ret.newMaterials[kRenderes[i]] = newMat;
                ret.oldMaterials[kRenderes[i]] = mat;
                if (modifyHook != null)
                {
                    modifyHook(newMat, mat);
                }
                kRenderes[i].material = newMat;
            }
        }
        modifyObjects[kRootGO] = ret;

        return ret;
    }

    /// <summary>
    /// 替换模型所有材质球，替换只拷贝材质属性，此方法最终新的材质球需要释放，使用object接口
    /// </summary>
    /// <param name="kRootGO">模型根节点</param>
    /// <param name="replaceMatName">替换原材质，null所有材质被替换</param>
    /// <returns>替换结果</returns>
    public MaterialModify ModifyCopyMaterials(GameObject kRootGO, string replaceMatName,Action<Material> modifyHook)
    {
        // Duplicate roots are handled as in ModifyMaterials. Each match gets its own material from
        // Shaders.GetMaterial for the old shader, with the old properties copied in, and the hook
        // sees it after assignment.
        MaterialModify ret;
        if (modifyObjects.TryGetValue(kRootGO, out ret))
        {
            GLogger.LogError("材质球已经被替换了");
            return ret;
        }
        ret = ObjectPool.GetObject<MaterialModify>();
        if (ret.oldMaterials == null)
            ret.oldMaterials = new Dictionary<Renderer, Material>();
        else
            ret.oldMaterials.Clear();
        if (ret.newMaterials == null)
            ret.newMaterials = new Dictionary<Renderer, Material>();
        else
            ret.newMaterials.Clear();
        ret.modifyType = ModifyType.COPY;
        Renderer[] kRenderes = kRootGO.GetComponentsInChildren<Renderer>(true);
        if (kRenderes.Length > 0)
        {
           
            for (int i = 0; i < kRenderes.Length; i++)
            {
                Material oldMat = kRenderes[i].sharedMaterial;
                if (oldMat == null)
                    continue;
                if (string.IsNullOrEmpty(replaceMatName) || oldMat.name.IndexOf(replaceMatName) != -1)
                {
                    Material newMat = Shaders.GetMaterial(oldMat.shader.name);
                    newMat.CopyPropertiesFromMaterial(oldMat);
                    ret.newMaterials[kRenderes[i]] = newMat;
                    ret.oldMaterials[kRenderes[i]] = oldMat;
                    kRenderes[i].material = newMat;
                    if (modifyHook != null)
                    {
                        modifyHook(newMat);
                    }
                }
            }

        }
        modifyObjects[kRootGO] = ret;

        return ret;
    }

    /// <summary>
    /// Returns false for a null root or one with no record. Restores each renderer's original
    /// sharedMaterial. In COPY mode the created materials go to Shaders.DisposeMaterial, while
    /// SINGLE disposes nothing. The record then returns to the pool, so the object returned by the
    /// Modify methods should not be used afterwards.
    /// </summary>
    public bool RemoveMaterialsModify(GameObject kRootGO)
    {
        if (modifyObjects == null || kRootGO == null)
            return false;
        if (!modifyObjects.ContainsKey(kRootGO))
            return false;
        MaterialModify modify = modifyObjects[kRootGO];
        foreach (var item in modify.oldMaterials)
        {
            item.Key.sharedMaterial = item.Value;
        }

        if (modify.modifyType == ModifyType.COPY)
        {
            foreach (var item in modify.newMaterials)
            {
                //复制出来的材质球需要释放
                Shaders.DisposeMaterial(item.Value);
            }
        }
        modifyObjects.Remove(kRootGO);
        ObjectPool.DisposeObject(modify);
        return true;
    }
}
