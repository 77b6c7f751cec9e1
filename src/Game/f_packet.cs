/*
 * Packet table row made of id, dup, cnt, a count-prefixed list of items and desc, serialised in
 * that fixed order. ConfigPacket keys rows by id for Global.GetPacket. Items are created through a
 * virtual factory so a subclass can supply its own item type.
 */
using System;
using System.Collections.Generic;

namespace Game
{
public class f_packet :m_base 
{
        public uint id = 0;
        public int dup = 0;
        public string cnt = "";
        public List<f_packet_item> items = new List<f_packet_item> ();
        public string desc = "";

        public f_packet ()
        {

        }

        public override string get_name ()
        {
                return "f_packet";
        }

        public override void read (ByteArray _k_ss)
        {
                base.read (_k_ss);
                id = _k_ss.ReadUInt ();
                dup = _k_ss.ReadInt ();
                cnt = _k_ss.ReadString ();
                {
                        int k_i;
                        int k_ii;
                        // The item count is a short, and each item reads its own fields in turn. A
                        // count of 3 consumes the short and then three item records before desc.
                        k_ii = _k_ss.ReadShort ();
                        for (k_i = 0; k_i < k_ii; k_i++) {
                                f_packet_item k_x;
                                k_x = create_f_packet_item ();
                                k_x.read (_k_ss);
                                // Read only appends, so a row read twice without Reset would hold
                                // both sets of items.
                                items.Add (k_x);
                        }
                }
                desc = _k_ss.ReadString ();
        }

        public override void write (ByteArray _k_ss)
        {
                base.write (_k_ss);
                _k_ss.WriteUInt (id);
                _k_ss.WriteInt (dup);
                _k_ss.WriteString (cnt);
                // Written as a short to match ReadShort on the read side.
                _k_ss.WriteShort (items.Count);
                {
                        for (int k_i = 0; k_i < items.Count; k_i++) {
                                f_packet_item k_x = items [k_i];
                                k_x.write (_k_ss);
                        }
                }
                _k_ss.WriteString (desc);
        }

        public override void Reset ()
        {
                base.Reset ();
                id = 0;
                dup = 0;
                cnt = "";
                // Clearing the list lets a pooled row be refilled by read without leftover items.
                items.Clear ();
                desc = "";
        }

        public virtual f_packet_item create_f_packet_item ()
        {
                return new f_packet_item ();
        }
}
}

public class ConfigPacket : Game.f_packet, IConfig<uint>
{
        public uint GetKey ()
        {
                return id;
        }
}
