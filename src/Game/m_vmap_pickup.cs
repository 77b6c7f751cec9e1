/*
 * Defines a pickup request holding a list of uint ids and a reply that puts one uint id ahead of
 * such a list, both under method 19. Each list goes on the wire as a 16-bit count followed by one
 * 32-bit int per id, after the base fields.
 */
using System.Net.Sockets;
using System.Collections.Generic;

namespace Game
{
	public class m_vmap_pickup_tos : m_vmap_tos
	{
		public List<uint> objects = new List<uint>();
		public m_vmap_pickup_tos()
		{
			method = 19;
		}
		public override string get_name()
		{
			return "m_vmap_pickup_tos";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Entries are appended, so a reused request must be Reset first; a count of 0 adds
			// nothing.
			int objects_Count = _k_ss.ReadShort();
			for (int objects_i = 0; objects_i < objects_Count; ++objects_i) {
                // The uint-to-int casts keep the same 32 bits, so 4294967295 is written as -1 and
                // read back as 4294967295.
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.objects.Add(_ele_);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int objects_size = this.objects.Count;
			_k_ss.WriteShort((ushort)objects_size);
			for (int objects_i = 0; objects_i < objects_size; ++objects_i) {
                uint _ele_ = this.objects[objects_i];
				_k_ss.WriteInt((int)_ele_);
			}
		}
		public override void Reset()
		{
			base.Reset();
			this.objects.Clear();
		}
		public static m_vmap_pickup_tos Creator()
		{
			return new m_vmap_pickup_tos();
		}
	}

	public class m_vmap_pickup_toc : m_vmap_toc
	{
		public uint id;
		public List<uint> objects = new List<uint>();
		public m_vmap_pickup_toc()
		{
			method = 19;
		}
		public override string get_name()
		{
			return "m_vmap_pickup_toc";
		}
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
            // id precedes the list on the wire, and write follows the same order.
            this.id = (uint)_k_ss.ReadInt();
			int objects_Count = _k_ss.ReadShort();
			for (int objects_i = 0; objects_i < objects_Count; ++objects_i) {
                uint _ele_ = (uint)_k_ss.ReadInt();
				this.objects.Add(_ele_);
			}
		}
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)this.id);
			int objects_size = this.objects.Count;
			_k_ss.WriteShort((ushort)objects_size);
			for (int objects_i = 0; objects_i < objects_size; ++objects_i) {
                uint _ele_ = this.objects[objects_i];
				_k_ss.WriteInt((int)_ele_);
			}
		}
		public override void Reset()
		{
			base.Reset();
			this.id = 0;
			this.objects.Clear();
		}
		public static m_vmap_pickup_toc Creator()
		{
			return new m_vmap_pickup_toc();
		}
	}

}
