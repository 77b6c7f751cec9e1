/*
 * Holds a name string and an integer reverse, serialized in that order after the base fields.
 * Reset clears them to an empty string and zero.
 */
using UnityEngine;
namespace Game {
public class f_rolename_field:m_base {
	public string		name=""; 
	public int		reverse; 
	public f_rolename_field() {}
public override string get_name(){
	return "f_rolename_field";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	name = _k_ss.ReadString(); 
	reverse = _k_ss.ReadInt(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteString(name); 
	_k_ss.WriteInt(reverse); 
}
public override void Reset() {
	base.Reset();
	name = "";
	reverse = 0;
}
}
}
