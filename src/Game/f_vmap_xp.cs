/*
 * Holds a pair of integers, id and count, read and written in that order after the base fields.
 * Reset zeroes both.
 */
using UnityEngine;
namespace Game {
public class f_vmap_xp:m_base {
	public int		id; 
	public int		count; 
	public f_vmap_xp() {}
public override string get_name(){
	return "f_vmap_xp";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	count = _k_ss.ReadInt(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteInt(count); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	count = 0;
}
}
}
