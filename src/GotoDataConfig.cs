/*
 * Exposes the goto entry's id as its config key.
 */
using Game;
using System;

public class GotoDataConfig : f_goto , IConfig<Int32> {
	#region IConfig implementation
	public Int32 GetKey() {
		return id;
	}
	#endregion
}
