/*
 * Component on a unit's scene object that links it to its BaseUnit and caches lookups into its
 * hierarchy. Bone transforms are searched by name once and then memoized. RefreshRenderers fills
 * the lists of Effect-layer child objects, kept renderers and their materials, which the read-only
 * properties expose and which stay null until it first runs. OnDestroy empties every cache.
 */
using UnityEngine;
using System.Collections.Generic;
using Game;

public class SceneUnitInfo : MonoBehaviour 
{
	public BaseUnit unit;

	public uint id;
	public uint type;
	public int camp;

	protected List<Material> mMaterials = null;
	protected List<Renderer> mRenderers = null;
	protected List<GameObject> mBodyEffects = null;
	
	protected Dictionary<string,Transform> mNodeSet = null;
	protected bool initRenderers = false;

	protected Transform mainTS = null;
	protected Animator mAnimator = null;

	void Awake()
	{
		mainTS = transform;
		mAnimator = GetComponent<Animator>();
	}

	void OnDestroy()
	{
		if(mBodyEffects!=null)
		{
			mBodyEffects.Clear();
		}

		if(mMaterials!=null)
		{
			mMaterials.Clear();
		}

		if(mRenderers!=null)
		{
			mRenderers.Clear();
		}

		if(mNodeSet!=null)
		{
			mNodeSet.Clear();
		}
	}

	/// <summary>
	/// Every lookup is cached, including a null result when no node matches, so a missing bone is
	/// searched only once; a null or empty name yields the root transform.
	/// </summary>
	public virtual Transform GetBoneNode(string nodeName)
	{
		if (!string.IsNullOrEmpty(nodeName))
		{
			if (mNodeSet == null)
			{
				mNodeSet = new Dictionary<string, Transform>();
			}
			
			if (mNodeSet.ContainsKey(nodeName))
			{
				return mNodeSet[nodeName];
			}
			
			Transform node = IzNodeTraveler.FindFirstNodeByName(mainTS, nodeName);
			
			mNodeSet[nodeName] = node;
			
			return node;
		}
		else
		{
			return mainTS;
		}
	}

	public Animator animator
	{
		get
		{
			return mAnimator;
		}
	}

	public List<Material> materials
	{
		get
		{
			return mMaterials;
		}
	}

	public List<Renderer> renderers
	{
		get
		{
			return mRenderers;
		}
	}

	public List<GameObject> bodyEffects
	{
		get
		{
			return mBodyEffects;
		}
	}

	public virtual void RefreshRenderers()
	{
		if(initRenderers)
		{
			return;
		}

		if(mMaterials == null)
		{
			mMaterials = new List<Material>();
		}
		else{
			mMaterials.Clear();
		}
		
		if(mRenderers == null)
		{
			mRenderers = new List<Renderer>();
		}
		else{
			mRenderers.Clear();
		}

		if(mBodyEffects == null)
		{
			mBodyEffects = new List<GameObject>();
		}
		else{
			mBodyEffects.Clear();
		}

		// Runs before the renderer scan; OnCheckBodyEffect adds to mBodyEffects, which must
		// already be allocated above.
		IzNodeTraveler.TravelNodeStep (mainTS,OnCheckBodyEffect);

		int effectMask = 1 << LayerMask.NameToLayer("Effect");

		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for(int i = 0; i < renderers.Length; ++i)
		{
			// Trails, lines, the shadow object and anything on the Effect layer are skipped; a
			// renderer is kept only with at least one material, and null slots are dropped.
			if(renderers[i] is TrailRenderer || renderers[i] is LineRenderer || renderers[i].name == AssetBundleURL.ACTOR_SHADOW)
			{
				continue;
			}

			int layerMask = (1 << renderers[i].gameObject.layer);
			if ((layerMask & effectMask) != 0)
			{
				continue;
			}

			// Reading materials rather than sharedMaterials gives this renderer its own material
			// instances.
			Material[] mats = renderers[i].materials;
			
			if (mats == null || mats.Length == 0)
				continue;
			
			mRenderers.Add(renderers[i]);
			
			for(int j = 0; j < mats.Length; ++j)
			{
				if(mats[j] == null)
				{
					continue;
				}

				mMaterials.Add(mats[j]);
			}
		}

	}

	/// <summary>
	/// Its boolean goes back to TravelNodeStep for each visited node, with Effect-layer nodes
	/// recorded and answered false.
	/// </summary>
	protected virtual bool OnCheckBodyEffect(Transform childNode)
	{
		if(childNode.gameObject.layer == LayerMask.NameToLayer ("Effect"))
		{
			mBodyEffects.Add(childNode.gameObject);

			return false;
		}
		return true;
	}
}
