/*
 * Serializes hp, ap, move, level, camp, a path of tiles and a list of buffs to and from a
 * ByteArray, on top of p_vmap_object. read and write each handle the base fields first, then the
 * scalars in a fixed order, then the two lists, each prefixed by a short count. The two methods
 * must keep the same order, or the stream falls out of step for every field after the mismatch.
 * Reset returns the object to zeros and empty lists so an instance can be refilled.
 */
using Game;
using System;
using System.Collections.Generic;

namespace Game {
	public class p_vmap_human : p_vmap_object 
	{

		public ushort hp;
		public ushort max_hp;
		public ushort ap;
		public ushort max_ap;
		public float move;
		public short ack_freq;
		public byte lv;
		public byte camp;
		public List<Game.p_tile> path = new List<Game.p_tile>();
		public List<Game.p_buff> buffs = new List<Game.p_buff>();

		public p_vmap_human()
		{
		}

		public override string get_name()
		{
			return "p_vmap_human";
		}

		public override void read(ByteArray _k_ss)
		{
			base.read( _k_ss);

			// Values are read as signed shorts and cast, so a stored -1 comes back as 65535.
			hp = (ushort)_k_ss.ReadShort();
			max_hp = (ushort)_k_ss.ReadShort();
			ap = (ushort)_k_ss.ReadShort();
			max_ap = (ushort)_k_ss.ReadShort();
			move = _k_ss.ReadFloat();
			ack_freq = _k_ss.ReadShort();
			lv = _k_ss.ReadByte();
			camp = _k_ss.ReadByte();
			// read appends to path and buffs. Call Reset before reusing an instance, or the old
			// entries stay in front of the new ones.
			int pathCount = _k_ss.ReadShort();
			for (int pathI = 0; pathI < pathCount; pathI++)
			{
				var pathValue = new Game.p_tile();
				pathValue.read(_k_ss);
				path.Add(pathValue);
			}
			int buffsCount = _k_ss.ReadShort();
			for (int buffsI = 0; buffsI < buffsCount; buffsI++)
			{
				var buffsValue = new Game.p_buff();
				buffsValue.read(_k_ss);
				buffs.Add(buffsValue);
			}
		}

		public override void write(ByteArray _k_ss)
		{
			base.write( _k_ss);

			_k_ss.WriteShort(hp);
			_k_ss.WriteShort(max_hp);
			_k_ss.WriteShort(ap);
			_k_ss.WriteShort(max_ap);
			_k_ss.WriteFloat(move);
			_k_ss.WriteShort(ack_freq);
			_k_ss.WriteByte(lv);
			_k_ss.WriteByte(camp);
			// The count is written as a short, matching the short count that read expects.
			_k_ss.WriteShort(path.Count);
			for (int pathI = 0; pathI < path.Count; pathI++)
			{
				var pathValue = path[pathI];
				pathValue.write(_k_ss);
			}
			_k_ss.WriteShort(buffs.Count);
			for (int buffsI = 0; buffsI < buffs.Count; buffsI++)
			{
				var buffsValue = buffs[buffsI];
				buffsValue.write(_k_ss);
			}
		}

		public override void Reset()
		{
			base.Reset();

			hp = 0;
			max_hp = 0;
			ap = 0;
			max_ap = 0;
			move = 0;
			ack_freq = 0;
			lv = 0;
			camp = 0;
			// Clearing keeps the same list objects, so any references held elsewhere see the
			// emptied lists.
			path.Clear();
			buffs.Clear();
		}

        /// <summary>
        /// Factory that returns a fresh instance with empty lists.
        /// </summary>
        public static p_vmap_human Creator()
        {
             return new p_vmap_human();
        }
	}
}
