/*
 * Uses the same layout as f_seven_reward: a day int followed by an awards string, both after the
 * base fields. Reset clears them to zero and an empty string.
 */
using UnityEngine;
namespace Game {
public class f_vip_award:m_base {
	public int		day; 
	public string		awards=""; 
	public f_vip_award() {}
public override string get_name(){
	return "f_vip_award";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	day = _k_ss.ReadInt(); 
	awards = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(day); 
	_k_ss.WriteString(awards); 
}
public override void Reset() {
	base.Reset();
	day = 0;
	awards = "";
}
}
}
