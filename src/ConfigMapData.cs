/*
 * Map config records, keyed by their unsigned map id for lookup.
 */
using Game;
using UnityEngine;

public class ConfigMapData : f_vmap, IConfig<uint>
{
	public uint GetKey()
	{
		return this.id;
	}
}
