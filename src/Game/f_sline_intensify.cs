/*
 * Keeps an id with two strings, coins and attrs, serialized in that order after the base fields.
 * Reset restores zero and empty strings so the instance can be read into again.
 */
using UnityEngine;
namespace Game {
public class f_sline_intensify:m_base {
	public int		id; 
	public string		coins=""; 
	public string		attrs=""; 
	public f_sline_intensify() {}
public override string get_name(){
	return "f_sline_intensify";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	coins = _k_ss.ReadString(); 
	attrs = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteString(coins); 
	_k_ss.WriteString(attrs); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	coins = "";
	attrs = "";
}
}
}
