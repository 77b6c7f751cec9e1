/*
 * Adds a key getter and two lazily computed flags to the binary buff row. The flags are derived
 * once, from the effects string.
 */
using System;
using UnityEngine;

public class ConfigBuff : Game.f_buff,IConfig<int>
{
	protected bool isTaunt = false;
    protected bool isIMMuno = false;
	protected bool inited = false;
	public int GetKey ()
	{
		return id;
	}

	protected void InitBuffTypes(){
		if(!inited){
			inited = true;
			// '{' + "57" concatenates to "{57", so this checks whether effects contains that
			// substring.
			isTaunt = effects.IndexOf('{' + "57") >= 0; 
            isIMMuno = effects.IndexOf('{' + "52") >= 0; 
        }
	}

	public bool IsTauntBuff()
    {
        InitBuffTypes();
        return isTaunt;
    }

    public bool IsIMMuno() {
        InitBuffTypes();
        return isIMMuno;
    }
}
