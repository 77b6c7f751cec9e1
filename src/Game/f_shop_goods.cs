/*
 * Describes one shop goods entry: id, group, type, typeid, cnt, a coins string, intvl and odds.
 * Every field except coins uses the int calls. The one string sits between cnt and intvl, so
 * adding a field on only one side shifts every later read.
 */
using UnityEngine;
namespace Game {
public class f_shop_goods:m_base {
	public int		id; 
	public int		group; 
	public int		type; 
	public int		typeid; 
	public int		cnt; 
	public string		coins=""; 
	public int		intvl; 
	public int		odds; 
	public f_shop_goods() {}
public override string get_name(){
	return "f_shop_goods";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	group = _k_ss.ReadInt(); 
	type = _k_ss.ReadInt(); 
	typeid = _k_ss.ReadInt(); 
	cnt = _k_ss.ReadInt(); 
	coins = _k_ss.ReadString(); 
	intvl = _k_ss.ReadInt(); 
	odds = _k_ss.ReadInt(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteInt(group); 
	_k_ss.WriteInt(type); 
	_k_ss.WriteInt(typeid); 
	_k_ss.WriteInt(cnt); 
	_k_ss.WriteString(coins); 
	_k_ss.WriteInt(intvl); 
	_k_ss.WriteInt(odds); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	group = 0;
	type = 0;
	typeid = 0;
	cnt = 0;
	coins = "";
	intvl = 0;
	odds = 0;
}
}
}
