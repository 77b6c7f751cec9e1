/// <summary>
/// This is an automatically generated class by ProtoGen, please do not modify it.
/// </summary>
namespace Game
{
    using System;
    using System.Collections.Generic;

    // f_race
    public class f_race : m_base            
    {
        /// <summary>
        /// Key returned by ConfigRace.GetKey; RaceController looks races up by it.
        /// </summary>
        public int id;
        public string begs = "";
        public string ends = "";
        public List<f_race_award> award = new List<f_race_award>();
        public List<f_race_goal> goal = new List<f_race_goal>();

        public f_race() : base()
        {
        }

        /// <summary>
        /// Reads fields in the exact order write emits them, after the base fields, and each list
        /// arrives as a short count followed by that many elements. Elements are appended, so
        /// entries already in award or goal stay unless Reset ran first.
        /// </summary>
        public override void read(ByteArray _k_ss)
        {
            base.read(_k_ss);
            id = _k_ss.ReadInt();
            begs = _k_ss.ReadString();
            ends = _k_ss.ReadString();
            int len_award = _k_ss.ReadShort();
            for (int _ = 0; _ < len_award; _++)
            {
                var v = create_f_race_award();
       v.read(_k_ss);
                award.Add(v);
            }
            int len_goal = _k_ss.ReadShort();
            for (int _ = 0; _ < len_goal; _++)
            {
                var v = create_f_race_goal();
       v.read(_k_ss);
                goal.Add(v);
            }
        }

        public override void write(ByteArray _k_ss)
        {
            base.write(_k_ss);
            _k_ss.WriteInt(id);
            _k_ss.WriteString(begs);
            _k_ss.WriteString(ends);
            // The count is written as a short, matching the ReadShort in read.
            _k_ss.WriteShort(award.Count);
            for (int _ = 0; _ < award.Count; _++)
            {
                var v = award[_];
       v.write(_k_ss);
            }
            _k_ss.WriteShort(goal.Count);
            for (int _ = 0; _ < goal.Count; _++)
            {
                var v = goal[_];
       v.write(_k_ss);
            }
        }

        public override string get_name()
        {
            return "f_race";
        }

        /// <summary>
        /// Returns the row to its constructed state so the instance can be read again.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            id = 0;
            begs = "";
            ends = "";
            award.Clear();
            goal.Clear();
        }

        /// <summary>
        /// Virtual so a subclass can supply a derived element type, which read then fills.
        /// </summary>
        public virtual f_race_award create_f_race_award()
        {
            return new f_race_award();
        }

        public virtual f_race_goal create_f_race_goal()
        {
            return new f_race_goal();
        }
    }
}
