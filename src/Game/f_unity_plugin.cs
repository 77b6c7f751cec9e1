/*
 * Records an id, a last_id, a line_id and a name, written as three ints and then one string after
 * the base fields. read overwrites every field, and Reset returns them to zero and an empty
 * string.
 */
using UnityEngine;
namespace Game {
public class f_unity_plugin:m_base {
	public int		id; 
	public int		last_id; 
	public int		line_id; 
	public string		name=""; 
	public f_unity_plugin() {}
public override string get_name(){
	return "f_unity_plugin";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	last_id = _k_ss.ReadInt(); 
	line_id = _k_ss.ReadInt(); 
	name = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteInt(last_id); 
	_k_ss.WriteInt(line_id); 
	_k_ss.WriteString(name); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	last_id = 0;
	line_id = 0;
	name = "";
}
}
}
