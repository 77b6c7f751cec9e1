/*
 * Stores a day number with its awards and title strings, read and written as day, awards, title
 * after the base fields. Reset sets zero and empty strings.
 */
using UnityEngine;
namespace Game {
public class f_seven_award:m_base {
	public int		day; 
	public string		awards=""; 
	public string		title=""; 
	public f_seven_award() {}
public override string get_name(){
	return "f_seven_award";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	day = _k_ss.ReadInt(); 
	awards = _k_ss.ReadString(); 
	title = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(day); 
	_k_ss.WriteString(awards); 
	_k_ss.WriteString(title); 
}
public override void Reset() {
	base.Reset();
	day = 0;
	awards = "";
	title = "";
}
}
}
