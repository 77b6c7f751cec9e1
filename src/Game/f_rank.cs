/*
 * Defines a ranking record with id, name, group, capacity, refresh interval, timeout, a parallel
 * flag and three text fields, serialized after the base fields. read and write must list the
 * fields in the same order, and Reset returns each one to zero, false or an empty string.
 */
using UnityEngine;
namespace Game {
public class f_rank:m_base {
	public int		id; 
	public string		name=""; 
	public int		group; 
	public string		group_name=""; 
	public int		capacity; 
	public int		refresh_intvl; 
	public int		timeout; 
	public bool		parallel; 
	public string		content=""; 
	public string		tips=""; 
	public string		desc=""; 
	public f_rank() {}
public override string get_name(){
	return "f_rank";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	name = _k_ss.ReadString(); 
	group = _k_ss.ReadInt(); 
	group_name = _k_ss.ReadString(); 
	capacity = _k_ss.ReadInt(); 
	refresh_intvl = _k_ss.ReadInt(); 
	timeout = _k_ss.ReadInt(); 
	// Only a byte equal to 1 becomes true. 0 and every other value read as false.
	parallel = _k_ss.ReadByte()==1; 
	content = _k_ss.ReadString(); 
	tips = _k_ss.ReadString(); 
	desc = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteString(name); 
	_k_ss.WriteInt(group); 
	_k_ss.WriteString(group_name); 
	_k_ss.WriteInt(capacity); 
	_k_ss.WriteInt(refresh_intvl); 
	_k_ss.WriteInt(timeout); 
	// The flag is written back as 1 or 0, so a stored 2 that was read as false comes back out as
	// 0.
	_k_ss.WriteByte((byte)(parallel ? 1 : 0)); 
	_k_ss.WriteString(content); 
	_k_ss.WriteString(tips); 
	_k_ss.WriteString(desc); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	name = "";
	group = 0;
	group_name = "";
	capacity = 0;
	refresh_intvl = 0;
	timeout = 0;
	parallel = false;
	content = "";
	tips = "";
	desc = "";
}
}
}
