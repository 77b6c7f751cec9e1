/*
 * Defines a ranking reward record: an unsigned id, a place, a mail id and an award string. Unlike
 * most records here, id goes through the unsigned int calls, so read and write must agree on that
 * width.
 */
using UnityEngine;
namespace Game {
public class f_rank_award:m_base {
	public uint		id; 
	public int		place; 
	public int		mail_id; 
	public string		award=""; 
	public f_rank_award() {}
public override string get_name(){
	return "f_rank_award";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadUInt(); 
	place = _k_ss.ReadInt(); 
	mail_id = _k_ss.ReadInt(); 
	award = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteUInt(id); 
	_k_ss.WriteInt(place); 
	_k_ss.WriteInt(mail_id); 
	_k_ss.WriteString(award); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	place = 0;
	mail_id = 0;
	award = "";
}
}
}
