/*
 * Holds the values for one level: id, xp, relive_intvl, relive_hp and a drops string. They are
 * serialized as four ints and then the string after the base fields, read and write use the same
 * order, and Reset zeroes the ints and empties drops.
 */
using UnityEngine;
namespace Game {
public class f_vmap_lv:m_base {
	public int		id; 
	public int		xp; 
	public int		relive_intvl; 
	public int		relive_hp; 
	public string		drops=""; 
	public f_vmap_lv() {}
public override string get_name(){
	return "f_vmap_lv";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	xp = _k_ss.ReadInt(); 
	relive_intvl = _k_ss.ReadInt(); 
	relive_hp = _k_ss.ReadInt(); 
	drops = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteInt(xp); 
	_k_ss.WriteInt(relive_intvl); 
	_k_ss.WriteInt(relive_hp); 
	_k_ss.WriteString(drops); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	xp = 0;
	relive_intvl = 0;
	relive_hp = 0;
	drops = "";
}
}
}
