/*
 * Shares one material instance per material name across renderers to cut draw calls. Batch walks a
 * hierarchy's non-skinned renderers and keeps the first instance seen for each name. It destroys
 * later duplicates, points their slots at the kept one and counts each use. DeBatch lowers the
 * counts and destroys a shared material when its last user goes. Calls for an object should be
 * paired, because the counts live in one singleton dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicBatchMgr :Singleton<DynamicBatchMgr>
{
    /// <summary>
    /// Shared material for one name and how many renderer slots currently use it.
    /// </summary>
    public class MATERIAL_REF_INFO
    {
        public Material kMat;
        public int iRef = 0;
    }
    /// <summary>
    /// Keyed by material name without the instance suffix, so different materials with the same
    /// name merge.
    /// </summary>
    Dictionary<string, MATERIAL_REF_INFO> mMaterials = new Dictionary<string, MATERIAL_REF_INFO>();
    

    //一定要先把所有mono行为都设置好后再batch
    //否则当重复使用同一材质并且在add monoBehavior是改变材质名称
    //后面的动态合批会失败
    public void Batch(GameObject mainGo)
    {
        if(mainGo == null)
        {
            return;
        }
        Material[] materials;
        string mat;
        Renderer[] kRenders = mainGo.GetComponentsInChildren<Renderer>(true);
        for (int j = 0;j < kRenders.Length;j++ )
        {
            if (kRenders[j] is SkinnedMeshRenderer)
                continue;
            // Renderer.materials hands back per-renderer instances, so the array is edited and
            // then assigned back at the end.
            materials = kRenders[j].materials;
            if (materials == null)
                continue; 

            for(int i = 0; i < materials.Length; i++)
            {
                if(materials[i] == null)
                {
                    continue;
                }

                mat = GetRealMaterialName(materials[i].name.ToString());
                MATERIAL_REF_INFO info;
                // A slot that already holds the shared material still counts as a use.
                if(mMaterials.TryGetValue(mat, out info))
                {
                    //已经引用
                    if(materials[i] == info.kMat)
                    {
                        continue;
                    }
                    else if(info.kMat != null)
                    {
                        // Duplicate: this renderer's copy is destroyed and the shared one is used
                        // instead.
                        GameObject.Destroy(materials[i]);
                        materials[i] = info.kMat;
                    }
                    else
                    {
                        GLogger.LogWarning("Record material is null, material: "+ materials[i].name +" render: "+ kRenders[j].name +" use new instead");
                        info.kMat = materials[i];
                    }
                }
                else
                {
                    info = new MATERIAL_REF_INFO();
                    info.kMat = materials[i];

                    mMaterials[mat] = info;
                }

                info.iRef++;
            }

            kRenders[j].materials = materials;
        }
  
    }
    

    public void DeBatch(GameObject mainGo)
    {
        if (mainGo == null)
        {
            return;
        }
        Material[] materials;
        MATERIAL_REF_INFO info;
        string mat;
        foreach (Renderer r in mainGo.GetComponentsInChildren<Renderer>(true)) 
        {
            materials = r.materials;
            if (materials == null)
                continue;
            bool skinned = r is SkinnedMeshRenderer;

            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i] == null)
                {
                    continue;
                }
                mat = GetRealMaterialName(materials[i].name)as string;
                if (!skinned && mMaterials.TryGetValue(mat, out info))
                {
                    // Each slot releases one reference. At zero, the shared material is destroyed,
                    // along with this slot's own copy if it differs, and the name is forgotten.
                    info.iRef--;
                    if (info.iRef <= 0)
                    {
                        if (info.kMat != materials[i])
                        {
                            GameObject.Destroy(materials[i]);//如果原来材质mesh上是其他材质球，直接自己的destroy
                        }
                        GameObject.Destroy(info.kMat);//销毁共享材质
                        info.kMat = null;
                        mMaterials.Remove(mat);
                    }
                }
                else
                {
                    // Materials that were never batched are destroyed outright.
                    GameObject.Destroy(materials[i]);
                }
            }
        }
    }

    public string GetRealMaterialName(string realName)
    {
        // Example: "Stone (Instance)" becomes "Stone".
        return realName.Replace(" (Instance)", "");
    }
}
