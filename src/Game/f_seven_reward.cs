/*
 * Pairs a day number with an awards string. The first two fields match f_seven_award in type and
 * order, but there is no title, so the two layouts are not interchangeable.
 */
using UnityEngine;
namespace Game {
public class f_seven_reward:m_base {
	public int		day; 
	public string		awards=""; 
	public f_seven_reward() {}
public override string get_name(){
	return "f_seven_reward";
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
