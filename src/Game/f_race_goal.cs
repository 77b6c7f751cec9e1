/*
 * Defines one race goal as an id, a list of f_listen conditions and a coins string, stored in a
 * ByteArray after the base class's fields. read appends to conds without clearing it first, so
 * call Reset before reading into an instance that is being reused.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace Game {
public class f_race_goal:m_base {
	public int		id; 
	public List<f_listen>	conds=new List<f_listen>();
	public string		coins=""; 
	public f_race_goal() {}
public override string get_name(){
	return "f_race_goal";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	{ int _k_cnt=_k_ss.ReadShort(); for (int _k_i=0;_k_i<_k_cnt; ++_k_i) {
   	 f_listen _k_add = create_f_listen();
	_k_add.read(_k_ss);
	conds.Add(_k_add);
   	 }}
	coins = _k_ss.ReadString(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteShort(conds.Count); 
	for (int _k_i=0;_k_i< conds.Count; ++_k_i) {
		f_listen _k_conds=conds[_k_i];
		_k_conds.write(_k_ss);
	}
	_k_ss.WriteString(coins); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	conds.Clear();
	coins = "";
}
	/// <summary>
	/// read calls this factory for each condition, so a subclass can override it to supply a
	/// derived f_listen.
	/// </summary>
	public virtual f_listen create_f_listen() {
		return new f_listen();
	}
}
}
