/*
 * Stores an id and two integer pairs, win_ranking with win_val and lose_ranking with lose_val, all
 * written as ints after the base fields. Swapping the win and lose pairs in only one of read or
 * write would silently exchange their values.
 */
using UnityEngine;
namespace Game {
public class f_vmap_stage:m_base {
	public int		id; 
	public int		win_ranking; 
	public int		win_val; 
	public int		lose_ranking; 
	public int		lose_val; 
	public f_vmap_stage() {}
public override string get_name(){
	return "f_vmap_stage";
}
public override void read(ByteArray _k_ss) {
	base.read(_k_ss);
	id = _k_ss.ReadInt(); 
	win_ranking = _k_ss.ReadInt(); 
	win_val = _k_ss.ReadInt(); 
	lose_ranking = _k_ss.ReadInt(); 
	lose_val = _k_ss.ReadInt(); 
}
public override void write(ByteArray _k_ss) {
	base.write(_k_ss);
	_k_ss.WriteInt(id); 
	_k_ss.WriteInt(win_ranking); 
	_k_ss.WriteInt(win_val); 
	_k_ss.WriteInt(lose_ranking); 
	_k_ss.WriteInt(lose_val); 
}
public override void Reset() {
	base.Reset();
	id = 0;
	win_ranking = 0;
	win_val = 0;
	lose_ranking = 0;
	lose_val = 0;
}
}
}
