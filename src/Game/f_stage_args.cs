/*
 * Holds three integers, stage_lv, stage_xp and percent, serialized in that order after the base
 * fields. Unlike most records here it has no id field, and Reset zeroes all three.
 */
using UnityEngine;
namespace Game {
public class f_stage_args:m_base {
	public int		stage_lv; 
	public int		stage_xp; 
	public int		percent; 
	public f_stage_args() {}
public override string get_name(){
	return "f_stage_args";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	stage_lv = _k_ss.ReadInt(); 
	stage_xp = _k_ss.ReadInt(); 
	percent = _k_ss.ReadInt(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(stage_lv); 
	_k_ss.WriteInt(stage_xp); 
	_k_ss.WriteInt(percent); 
}
public override void Reset() {
	base.Reset();
	stage_lv = 0;
	stage_xp = 0;
	percent = 0;
}
}
}
