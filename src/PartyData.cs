/*
 * Config record for f_party, keyed by its id for the config dictionary.
 */
using Game;
using UnityEngine;

public class PartyData : f_party,IConfig<int>
{
	public int GetKey()
	{
		return this.id;
	}
}
