/*
 * Holds a slot as two integers, id and intensify, which are read and written in that order after
 * the base fields. Reset zeroes both.
 */
using UnityEngine;
namespace Game {
public class f_sline_slot:m_base {
	public int		id; 
	public int		intensify; 
	public f_sline_slot() {}
public override string get_name(){
	return "f_sline_slot";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	intensify = _k_ss.ReadInt(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteInt(intensify); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	intensify = 0;
}
}
}
