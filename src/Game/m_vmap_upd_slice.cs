/*
 * Defines a slice-update request, empty beyond its base fields, and a reply under method 8 that
 * lists map objects to add and to remove. The reply holds six lists of full objects (roles,
 * monsters, statics, towers, traps, balls) and six lists of uint ids in the same kind order. read
 * and write both go through all twelve lists in one fixed order, each as a 16-bit count followed
 * by its items, so a change in one must be matched in the other. Reset clears all twelve and must
 * run before an instance is reused, because read only appends.
 */
using System.Net.Sockets;
using System.Collections.Generic;

namespace Game
{
	/// <summary>
	/// The request sends nothing beyond its base fields.
	/// </summary>
	public class m_vmap_upd_slice_tos : m_vmap_tos
	{
		public m_vmap_upd_slice_tos()
		{
			method = 8;
		}
		public override string get_name()
		{
			return "m_vmap_upd_slice_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
		}
		public override void Reset()
		{
			base.Reset();
		}
		public static m_vmap_upd_slice_tos Creator()
		{
			return new m_vmap_upd_slice_tos();
		}
	}

	public class m_vmap_upd_slice_toc : m_vmap_toc
	{
		/// <summary>
		/// Added objects of each kind arrive as full records, parsed by that type's own read.
		/// </summary>
		public List<p_vmap_role> add_roles = new List<p_vmap_role>();
		public List<p_vmap_monster> add_monsters = new List<p_vmap_monster>();
		public List<p_vmap_static> add_statics = new List<p_vmap_static>();
		public List<p_vmap_tower> add_towers = new List<p_vmap_tower>();
		public List<p_vmap_trap> add_traps = new List<p_vmap_trap>();
		public List<p_vmap_ball> add_balls = new List<p_vmap_ball>();
		/// <summary>
		/// Removed objects are given only as uint ids, one 32-bit int each on the wire.
		/// </summary>
		public List<uint> del_roles = new List<uint>();
		public List<uint> del_monsters = new List<uint>();
		public List<uint> del_statics = new List<uint>();
		public List<uint> del_towers = new List<uint>();
		public List<uint> del_traps = new List<uint>();
		public List<uint> del_balls = new List<uint>();
		/// <summary>
		/// The constructor sets method to 8, the same value as m_vmap_upd_slice_tos.
		/// </summary>
		public m_vmap_upd_slice_toc()
		{
			method = 8;
		}
		public override string get_name()
		{
			return "m_vmap_upd_slice_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The add lists come first: roles, monsters, statics, towers, traps, then balls.
			int add_roles_Count = _k_ss.ReadShort();
			for (int add_roles_i = 0; add_roles_i < add_roles_Count; ++add_roles_i) {
				p_vmap_role _ele_ = new p_vmap_role();
				_ele_.read(_k_ss);
				this.add_roles.Add(_ele_);
			}
			int add_monsters_Count = _k_ss.ReadShort();
			for (int add_monsters_i = 0; add_monsters_i < add_monsters_Count; ++add_monsters_i) {
				p_vmap_monster _ele_ = new p_vmap_monster();
				_ele_.read(_k_ss);
				this.add_monsters.Add(_ele_);
			}
			// Each add loop creates a fresh element per entry, so no element is shared between
			// lists or with earlier reads.
			int add_statics_Count = _k_ss.ReadShort();
			for (int add_statics_i = 0; add_statics_i < add_statics_Count; ++add_statics_i) {
				p_vmap_static _ele_ = new p_vmap_static();
				_ele_.read(_k_ss);
				this.add_statics.Add(_ele_);
			}
			int add_towers_Count = _k_ss.ReadShort();
			for (int add_towers_i = 0; add_towers_i < add_towers_Count; ++add_towers_i) {
				p_vmap_tower _ele_ = new p_vmap_tower();
				_ele_.read(_k_ss);
				this.add_towers.Add(_ele_);
			}
			int add_traps_Count = _k_ss.ReadShort();
			for (int add_traps_i = 0; add_traps_i < add_traps_Count; ++add_traps_i) {
				p_vmap_trap _ele_ = new p_vmap_trap();
				_ele_.read(_k_ss);
				this.add_traps.Add(_ele_);
			}
			int add_balls_Count = _k_ss.ReadShort();
			for (int add_balls_i = 0; add_balls_i < add_balls_Count; ++add_balls_i) {
				p_vmap_ball _ele_ = new p_vmap_ball();
				_ele_.read(_k_ss);
				this.add_balls.Add(_ele_);
			}
			// The delete lists follow in the same kind order; for example, a slice with one added
			// role and one deleted ball is read as count 1 plus a role record, five zero counts,
			// then five more zero counts, and finally count 1 plus one int.
			int del_roles_Count = _k_ss.ReadShort();
			for (int del_roles_i = 0; del_roles_i < del_roles_Count; ++del_roles_i) {
                // The cast keeps all 32 bits, so an id of 4000000000 that is read as a negative
                // int comes back unchanged.
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.del_roles.Add(_ele_);
			}
			int del_monsters_Count = _k_ss.ReadShort();
			for (int del_monsters_i = 0; del_monsters_i < del_monsters_Count; ++del_monsters_i) {
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.del_monsters.Add(_ele_);
			}
			int del_statics_Count = _k_ss.ReadShort();
			for (int del_statics_i = 0; del_statics_i < del_statics_Count; ++del_statics_i) {
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.del_statics.Add(_ele_);
			}
			int del_towers_Count = _k_ss.ReadShort();
			for (int del_towers_i = 0; del_towers_i < del_towers_Count; ++del_towers_i) {
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.del_towers.Add(_ele_);
			}
			int del_traps_Count = _k_ss.ReadShort();
			for (int del_traps_i = 0; del_traps_i < del_traps_Count; ++del_traps_i) {
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.del_traps.Add(_ele_);
			}
			int del_balls_Count = _k_ss.ReadShort();
			for (int del_balls_i = 0; del_balls_i < del_balls_Count; ++del_balls_i) {
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.del_balls.Add(_ele_);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// write emits the twelve lists in the exact order read consumes them, taking each
			// list's count from Count before writing its items.
			int add_roles_size = this.add_roles.Count;
			_k_ss.WriteShort((ushort)add_roles_size);
			for (int add_roles_i = 0; add_roles_i < add_roles_size; ++add_roles_i) {
				var _ele_ = this.add_roles[add_roles_i];
				_ele_.write(_k_ss);
			}
			// A list with zero items still writes its 16-bit count, so an empty slice is twelve
			// zero counts after the base fields.
			int add_monsters_size = this.add_monsters.Count;
			_k_ss.WriteShort((ushort)add_monsters_size);
			for (int add_monsters_i = 0; add_monsters_i < add_monsters_size; ++add_monsters_i) {
				var _ele_ = this.add_monsters[add_monsters_i];
				_ele_.write(_k_ss);
			}
			int add_statics_size = this.add_statics.Count;
			_k_ss.WriteShort((ushort)add_statics_size);
			for (int add_statics_i = 0; add_statics_i < add_statics_size; ++add_statics_i) {
				var _ele_ = this.add_statics[add_statics_i];
				_ele_.write(_k_ss);
			}
			int add_towers_size = this.add_towers.Count;
			_k_ss.WriteShort((ushort)add_towers_size);
			for (int add_towers_i = 0; add_towers_i < add_towers_size; ++add_towers_i) {
				var _ele_ = this.add_towers[add_towers_i];
				_ele_.write(_k_ss);
			}
			int add_traps_size = this.add_traps.Count;
			_k_ss.WriteShort((ushort)add_traps_size);
			for (int add_traps_i = 0; add_traps_i < add_traps_size; ++add_traps_i) {
				var _ele_ = this.add_traps[add_traps_i];
				_ele_.write(_k_ss);
			}
			int add_balls_size = this.add_balls.Count;
			_k_ss.WriteShort((ushort)add_balls_size);
			for (int add_balls_i = 0; add_balls_i < add_balls_size; ++add_balls_i) {
				var _ele_ = this.add_balls[add_balls_i];
				_ele_.write(_k_ss);
			}
			// Ids are written back through a cast to int, the reverse of the cast in read.
			int del_roles_size = this.del_roles.Count;
			_k_ss.WriteShort((ushort)del_roles_size);
			for (int del_roles_i = 0; del_roles_i < del_roles_size; ++del_roles_i) {
                uint _ele_ = this.del_roles[del_roles_i];
				_k_ss.WriteInt((int)_ele_);
			}
			int del_monsters_size = this.del_monsters.Count;
			_k_ss.WriteShort((ushort)del_monsters_size);
			for (int del_monsters_i = 0; del_monsters_i < del_monsters_size; ++del_monsters_i) {
                uint _ele_ = this.del_monsters[del_monsters_i];
				_k_ss.WriteInt((int)_ele_);
			}
			int del_statics_size = this.del_statics.Count;
			_k_ss.WriteShort((ushort)del_statics_size);
			for (int del_statics_i = 0; del_statics_i < del_statics_size; ++del_statics_i) {
                uint _ele_ = this.del_statics[del_statics_i];
				_k_ss.WriteInt((int)_ele_);
			}
			int del_towers_size = this.del_towers.Count;
			_k_ss.WriteShort((ushort)del_towers_size);
			for (int del_towers_i = 0; del_towers_i < del_towers_size; ++del_towers_i) {
                uint _ele_ = this.del_towers[del_towers_i];
				_k_ss.WriteInt((int)_ele_);
			}
			int del_traps_size = this.del_traps.Count;
			_k_ss.WriteShort((ushort)del_traps_size);
			for (int del_traps_i = 0; del_traps_i < del_traps_size; ++del_traps_i) {
                uint _ele_ = this.del_traps[del_traps_i];
				_k_ss.WriteInt((int)_ele_);
			}
			int del_balls_size = this.del_balls.Count;
			_k_ss.WriteShort((ushort)del_balls_size);
			for (int del_balls_i = 0; del_balls_i < del_balls_size; ++del_balls_i) {
                uint _ele_ = this.del_balls[del_balls_i];
				_k_ss.WriteInt((int)_ele_);
			}
		}
		/// <summary>
		/// Reset calls the base first and then empties every list, so a following read starts from
		/// nothing.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			// Lists are cleared rather than replaced, so any other reference to them also sees
			// them empty.
			this.add_roles.Clear();
			this.add_monsters.Clear();
			this.add_statics.Clear();
			this.add_towers.Clear();
			this.add_traps.Clear();
			this.add_balls.Clear();
			this.del_roles.Clear();
			this.del_monsters.Clear();
			this.del_statics.Clear();
			this.del_towers.Clear();
			this.del_traps.Clear();
			this.del_balls.Clear();
		}
		public static m_vmap_upd_slice_toc Creator()
		{
			return new m_vmap_upd_slice_toc();
		}
	}

}
