/*
 * Request and response classes for the guild module, one pair per operation, where the request
 * (_tos) and its response (_toc) share the same method number. The two roots set module 22 in
 * their constructors, so each subclass constructor runs the root constructor first and then sets
 * only its own method. Every read and write calls the base version before handling its own fields,
 * and read must list the fields in exactly the order write emits them. Lists and dictionaries are
 * encoded as a short count followed by that many entries. Reset puts fields back to their initial
 * values so an instance can be reused for another message.
 */
using System.Collections.Generic;
using System.Linq;

namespace Game
{
	// 军团-基础信息
	public class m_guild_tos: m_tos
	{
		public m_guild_tos()
		{
			// Every guild request inherits this module value, so subclass constructors only need
			// to assign method.
			module = 22;
		}
		
		public override string get_name()
		{
			return "m_guild_tos";
		}
		
		public override void read(ByteArray _k_ss)
		{
			// Subclasses call this first, so anything the base type reads always comes before
			// their own fields in the stream.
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
		
		public static m_guild_tos Creator()
		{
			// Returns a fresh instance whose constructor has already set module.
			return new m_guild_tos();
		}
	}
	
	// 军团-基础信息
	public class m_guild_toc: m_toc
	{
		public m_guild_toc()
		{
			// Module value shared by every guild response, matching the request side so a pair
			// agrees on both module and method.
			module = 22;
		}
		
		public override string get_name()
		{
			return "m_guild_toc";
		}
		
		public override void read(ByteArray _k_ss)
		{
			// Subclasses call this first, so the base type's data always comes before the fields
			// they add.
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
		
		public static m_guild_toc Creator()
		{
			return new m_guild_toc();
		}
	}
	
	// [获取军团列表]
	public class m_guild_list_tos: m_guild_tos
	{
		public byte state;  //0:获取全部
		/// <summary>
		/// Starts at 1, and Reset restores 1 rather than 0, so an unset request asks for the first
		/// page.
		/// </summary>
		public ushort page = 1;
		
		public m_guild_list_tos()
		{
			method = 1;
		}
			
		public override string get_name()
		{
			return "m_guild_list_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The field order is the state byte and then page; it must match write, or page would
			// be read from the wrong bytes.
			state = _k_ss.ReadByte();
			// The value from ReadShort is cast back to ushort, undoing the conversion write made.
			page = (ushort)_k_ss.ReadShort();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(state);
			_k_ss.WriteShort(page);
		}
	
		public override void Reset()
		{
			base.Reset();
			state = 0;
			// Restores the initializer's value of 1 and not the type default, so a reset request
			// matches a newly constructed one.
			page = 1;
		}
	
		public static m_guild_list_tos Creator()
		{
			return new m_guild_list_tos();
		}
	}
	
	// 获取军团列表
	public class m_guild_list_toc: m_guild_toc
	{
		/// <summary>
		/// Filled only by read or by the caller; nothing in this class checks it against the
		/// request's state.
		/// </summary>
		public byte state;
		public ushort page;
		public ushort tol_page;  //总页数
		/// <summary>
		/// Created once with the instance; read adds to it and Reset clears it, and neither
		/// replaces the list.
		/// </summary>
		public List<p_guild_simple> guilds = new List<p_guild_simple>();
		
		public m_guild_list_toc()
		{
			method = 1;
		}
				
		public override string get_name()
		{
			return "m_guild_list_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Wire order is state, page, tol_page, then the counted list of guilds; write emits
			// the same sequence.
			state = _k_ss.ReadByte();
			page = (ushort)_k_ss.ReadShort();
			tol_page = (ushort)_k_ss.ReadShort();
			// The count prefix tells the loop how many p_guild_simple records follow; a count of 0
			// leaves the list as it was.
			int _k_guilds_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_guilds_len; _k_n0++)
			{
				// A new object is made for each entry because the list keeps every reference;
				// reusing one object would make all entries the same record.
				p_guild_simple _k_guilds_val_ = new p_guild_simple(); 
				_k_guilds_val_.read(_k_ss);
				// Entries are added without clearing the list first, so decoding into an instance
				// that already holds guilds keeps the old ones; call Reset before reusing it.
				guilds.Add(_k_guilds_val_);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteByte(state);
			_k_ss.WriteShort(page);
			_k_ss.WriteShort(tol_page);
			// The count written here is the only thing that tells read how many records follow, so
			// it must equal the number actually written in the loop.
			int _k_guilds_len = guilds.Count;
			_k_ss.WriteShort(_k_guilds_len);
			for(int _k_n0 = 0; _k_n0 < _k_guilds_len; _k_n0++)
			{
				p_guild_simple _k_guilds_val_ = guilds[_k_n0];
				_k_guilds_val_.write(_k_ss);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			state = 0;
			// Page resets to 0 here, whereas the request resets its page to 1.
			page = 0;
			tol_page = 0;
			guilds.Clear();
		}
	
		public static m_guild_list_toc Creator()
		{
			return new m_guild_list_toc();
		}
	}
	
	// [查询指定军团]
	public class m_guild_search_tos: m_guild_tos
	{
		public uint id;  //查询编号
		
		public m_guild_search_tos()
		{
			method = 2;
		}
			
		public override string get_name()
		{
			return "m_guild_search_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// ReadInt gives a signed int that is cast to uint; in the default unchecked context
			// the bits are kept, so -1 becomes 4294967295.
			id = (uint)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// The cast keeps the bit pattern: an id of 3000000000 is written as the int
			// -1294967296, and read turns it back into 3000000000.
			_k_ss.WriteInt((int)id);
		}
	
		public override void Reset()
		{
			base.Reset();
			id = 0;
		}
	
		public static m_guild_search_tos Creator()
		{
			return new m_guild_search_tos();
		}
	}
	
	// [查询指定军团]
	public class m_guild_search_toc: m_guild_toc
	{
		/// <summary>
		/// The nested record is allocated once and reused: read fills it in place and Reset calls
		/// its Reset instead of replacing it.
		/// </summary>
		public p_guild_simple guild = new p_guild_simple();  // 军团
		
		public m_guild_search_toc()
		{
			method = 2;
		}
				
		public override string get_name()
		{
			return "m_guild_search_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// All bytes after the base data belong to the single p_guild_simple record.
			guild.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			guild.write(_k_ss);
		}
	
		public override void Reset()
		{
			base.Reset();
			guild.Reset();
		}
	
		public static m_guild_search_toc Creator()
		{
			return new m_guild_search_toc();
		}
	}
	
	// [创建军团]
	public class m_guild_create_tos: m_guild_tos
	{
		/// <summary>
		/// Both strings start as empty and Reset sets them back to empty, so write is never handed
		/// null by this class's own paths.
		/// </summary>
		public string name = "";  //军团名
		public string announce = "";  //公告
		/// <summary>
		/// Nested record, reused across reads and reset in place.
		/// </summary>
		public p_guild_icon_items icon = new p_guild_icon_items();  //图章
		
		public m_guild_create_tos()
		{
			method = 3;
		}
			
		public override string get_name()
		{
			return "m_guild_create_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Order is name, announce, then the icon record; write follows the same order.
			name = _k_ss.ReadString();
			announce = _k_ss.ReadString();
			icon.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteString(name);
			_k_ss.WriteString(announce);
			icon.write(_k_ss);
		}
	
		public override void Reset()
		{
			base.Reset();
			name = "";
			announce = "";
			// Resets the nested icon in place, so references to it that callers hold stay valid.
			icon.Reset();
		}
	
		public static m_guild_create_tos Creator()
		{
			return new m_guild_create_tos();
		}
	}
	
	// 创建军团
	public class m_guild_create_toc: m_guild_toc
	{
		
		/// <summary>
		/// Adds no fields, so read and write pass straight to the base class.
		/// </summary>
		public m_guild_create_toc()
		{
			method = 3;
		}
				
		public override string get_name()
		{
			return "m_guild_create_toc";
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
	
		public static m_guild_create_toc Creator()
		{
			return new m_guild_create_toc();
		}
	}
	
	// [获取军团信息]
	public class m_guild_info_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; the request consists only of what the base class writes.
		/// </summary>
		public m_guild_info_tos()
		{
			method = 4;
		}
			
		public override string get_name()
		{
			return "m_guild_info_tos";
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
	
		public static m_guild_info_tos Creator()
		{
			return new m_guild_info_tos();
		}
	}
	
	// [获取详细信息]
	public class m_guild_info_toc: m_guild_toc
	{
		/// <summary>
		/// Holds the full guild record, filled in place by read and cleared in place by Reset.
		/// </summary>
		public p_guild guild = new p_guild();  // 军团详细信息
		
		public m_guild_info_toc()
		{
			method = 4;
		}
				
		public override string get_name()
		{
			return "m_guild_info_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Everything after the base data is one p_guild record.
			guild.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			guild.write(_k_ss);
		}
	
		public override void Reset()
		{
			base.Reset();
			guild.Reset();
		}
	
		public static m_guild_info_toc Creator()
		{
			return new m_guild_info_toc();
		}
	}
	
	// [获取玩家军团简略信息]
	public class m_guild_sinfo_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; only module 22 and method 5 set it apart from the other empty requests.
		/// </summary>
		public m_guild_sinfo_tos()
		{
			method = 5;
		}
			
		public override string get_name()
		{
			return "m_guild_sinfo_tos";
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
	
		public static m_guild_sinfo_tos Creator()
		{
			return new m_guild_sinfo_tos();
		}
	}
	
	// [获取玩家军团简略信息]
	public class m_guild_sinfo_toc: m_guild_toc
	{
		/// <summary>
		/// Uses the same p_guild type as the info response, so the two replies have the same layout
		/// and differ only in method number.
		/// </summary>
		public p_guild guild = new p_guild();  // 军团详细信息
		
		public m_guild_sinfo_toc()
		{
			method = 5;
		}
				
		public override string get_name()
		{
			return "m_guild_sinfo_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			guild.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			guild.write(_k_ss);
		}
	
		public override void Reset()
		{
			base.Reset();
			guild.Reset();
		}
	
		public static m_guild_sinfo_toc Creator()
		{
			return new m_guild_sinfo_toc();
		}
	}
	
	// [任免职位]
	public class m_guild_set_tos: m_guild_tos
	{
		/// <summary>
		/// Sent as an int through the same unchecked uint-to-int cast used for other ids.
		/// </summary>
		public uint mb_id;  //成员编号
		public byte position;  //职位
		
		public m_guild_set_tos()
		{
			method = 6;
		}
			
		public override string get_name()
		{
			return "m_guild_set_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Member id comes first and then the one-byte position; write keeps that order.
			mb_id = (uint)_k_ss.ReadInt();
			position = _k_ss.ReadByte();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)mb_id);
			// The position code is a single byte, so it ranges from 0 to 255.
			_k_ss.WriteByte(position);
		}
	
		public override void Reset()
		{
			base.Reset();
			mb_id = 0;
			position = 0;
		}
	
		public static m_guild_set_tos Creator()
		{
			return new m_guild_set_tos();
		}
	}
	
	// 任免职位
	public class m_guild_set_toc: m_guild_toc
	{
		/// <summary>
		/// The member record in the reply, reused and reset in place.
		/// </summary>
		public p_guild_mb mb = new p_guild_mb();  // 成员
		
		public m_guild_set_toc()
		{
			method = 6;
		}
				
		public override string get_name()
		{
			return "m_guild_set_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The reply body is a single p_guild_mb record.
			mb.read(_k_ss);
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			mb.write(_k_ss);
		}
	
		public override void Reset()
		{
			base.Reset();
			mb.Reset();
		}
	
		public static m_guild_set_toc Creator()
		{
			return new m_guild_set_toc();
		}
	}
	
	// [军团解散]
	public class m_guild_del_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; the request is just the base data with method 7.
		/// </summary>
		public m_guild_del_tos()
		{
			method = 7;
		}
			
		public override string get_name()
		{
			return "m_guild_del_tos";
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
	
		public static m_guild_del_tos Creator()
		{
			return new m_guild_del_tos();
		}
	}
	
	// [军团解散]
	public class m_guild_del_toc: m_guild_toc
	{
		/// <summary>
		/// Followed on the wire by the request flag, encoded as one byte.
		/// </summary>
		public uint mb_id;  //玩家编号
		public bool request;
		
		public m_guild_del_toc()
		{
			method = 7;
		}
				
		public override string get_name()
		{
			return "m_guild_del_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			mb_id = (uint)_k_ss.ReadInt();
			// Only a byte equal to 1 reads as true; 0, 2 or any other value reads as false.
			request = _k_ss.ReadByte() == 1;
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)mb_id);
			// Always writes exactly 1 or 0, so values this class writes read back unchanged.
			_k_ss.WriteByte(request ? (byte)1 : (byte)0);
		}
	
		public override void Reset()
		{
			base.Reset();
			mb_id = 0;
			request = false;
		}
	
		public static m_guild_del_toc Creator()
		{
			return new m_guild_del_toc();
		}
	}
	
	// [踢除成员]
	public class m_guild_kick_tos: m_guild_tos
	{
		/// <summary>
		/// Member id sent as an int through an unchecked cast, like the other uint ids.
		/// </summary>
		public uint mb_id;  //成员编号
		
		public m_guild_kick_tos()
		{
			method = 8;
		}
			
		public override string get_name()
		{
			return "m_guild_kick_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The whole body is this one id after the base data.
			mb_id = (uint)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)mb_id);
		}
	
		public override void Reset()
		{
			base.Reset();
			mb_id = 0;
		}
	
		public static m_guild_kick_tos Creator()
		{
			return new m_guild_kick_tos();
		}
	}
	
	// 踢除成员
	public class m_guild_kick_toc: m_guild_toc
	{
		
		/// <summary>
		/// Adds no fields; read and write only forward to the base class.
		/// </summary>
		public m_guild_kick_toc()
		{
			method = 8;
		}
				
		public override string get_name()
		{
			return "m_guild_kick_toc";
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
	
		public static m_guild_kick_toc Creator()
		{
			return new m_guild_kick_toc();
		}
	}
	
	// [设置军团]
	public class m_guild_setting_tos: m_guild_tos
	{
		/// <summary>
		/// Keyed by a one-byte code, so it can hold at most 256 distinct settings, each with a
		/// string value.
		/// </summary>
		public Dictionary<byte,string> settings = new Dictionary<byte,string>();
		
		public m_guild_setting_tos()
		{
			method = 9;
		}
			
		public override string get_name()
		{
			return "m_guild_setting_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Count prefix for the key/value pairs that follow, each being one key byte and then
			// one string.
			int _k_settings_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_settings_len; _k_n0++)
			{
				byte _k_settings_key_ = _k_ss.ReadByte();
				string _k_settings_val_ = _k_ss.ReadString();
				// Indexer assignment rather than Add: a repeated key replaces the earlier value
				// instead of throwing, so the dictionary can end up with fewer entries than the
				// count read.
				settings[_k_settings_key_] = _k_settings_val_;
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			// The count goes out before any pairs because read relies on it to know how many pairs
			// to consume.
			int _k_settings_len = settings.Count;
			_k_ss.WriteShort(_k_settings_len);
			for( int _k_n0 = 0; _k_n0 < _k_settings_len; _k_n0++)
			{
				// Pairs are written in the dictionary's enumeration order; read stores them by
				// key, so order on the wire does not change the result.
				byte _k_settings_key_ = settings.ElementAt(_k_n0).Key;
				_k_ss.WriteByte(_k_settings_key_);
				string _k_settings_val_ = settings.ElementAt(_k_n0).Value;
				_k_ss.WriteString(_k_settings_val_);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			// Clears the dictionary in place, so a later read starts with no keys from the earlier
			// message.
			settings.Clear();
		}
	
		public static m_guild_setting_tos Creator()
		{
			return new m_guild_setting_tos();
		}
	}
	
	// 设置军团
	public class m_guild_setting_toc: m_guild_toc
	{
		/// <summary>
		/// Same layout as the request, which lets the reply carry the settings back in the same
		/// format.
		/// </summary>
		public Dictionary<byte,string> settings = new Dictionary<byte,string>();
		
		public m_guild_setting_toc()
		{
			method = 9;
		}
				
		public override string get_name()
		{
			return "m_guild_setting_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			int _k_settings_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_settings_len; _k_n0++)
			{
				byte _k_settings_key_ = _k_ss.ReadByte();
				string _k_settings_val_ = _k_ss.ReadString();
				// A repeated key keeps only its last value, just as in the request.
				settings[_k_settings_key_] = _k_settings_val_;
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int _k_settings_len = settings.Count;
			_k_ss.WriteShort(_k_settings_len);
			for( int _k_n0 = 0; _k_n0 < _k_settings_len; _k_n0++)
			{
				// Key byte first, then its string, the same pair order read expects.
				byte _k_settings_key_ = settings.ElementAt(_k_n0).Key;
				_k_ss.WriteByte(_k_settings_key_);
				string _k_settings_val_ = settings.ElementAt(_k_n0).Value;
				_k_ss.WriteString(_k_settings_val_);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			settings.Clear();
		}
	
		public static m_guild_setting_toc Creator()
		{
			return new m_guild_setting_toc();
		}
	}
	
	// [获取章表]
	public class m_guild_icon_list_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; it only carries method 10.
		/// </summary>
		public m_guild_icon_list_tos()
		{
			method = 10;
		}
			
		public override string get_name()
		{
			return "m_guild_icon_list_tos";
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
	
		public static m_guild_icon_list_tos Creator()
		{
			return new m_guild_icon_list_tos();
		}
	}
	
	// [获取章表]
	public class m_guild_icon_list_toc: m_guild_toc
	{
		/// <summary>
		/// Icon entries from the reply, added by read and emptied by Reset.
		/// </summary>
		public List<p_guild_icon> icons = new List<p_guild_icon>();
		
		public m_guild_icon_list_toc()
		{
			method = 10;
		}
				
		public override string get_name()
		{
			return "m_guild_icon_list_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Count prefix, then that many p_guild_icon records.
			int _k_icons_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_icons_len; _k_n0++)
			{
				p_guild_icon _k_icons_val_ = new p_guild_icon(); 
				_k_icons_val_.read(_k_ss);
				// Appends without clearing; reset the instance before decoding into it again.
				icons.Add(_k_icons_val_);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int _k_icons_len = icons.Count;
			_k_ss.WriteShort(_k_icons_len);
			for(int _k_n0 = 0; _k_n0 < _k_icons_len; _k_n0++)
			{
				p_guild_icon _k_icons_val_ = icons[_k_n0];
				_k_icons_val_.write(_k_ss);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			icons.Clear();
		}
	
		public static m_guild_icon_list_toc Creator()
		{
			return new m_guild_icon_list_toc();
		}
	}
	
	// [申请加入]
	public class m_guild_req_tos: m_guild_tos
	{
		/// <summary>
		/// Sent as an int through the same unchecked cast as the other uint ids.
		/// </summary>
		public uint id;  //军团编号
		
		public m_guild_req_tos()
		{
			method = 11;
		}
			
		public override string get_name()
		{
			return "m_guild_req_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The only field after the base data.
			id = (uint)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)id);
		}
	
		public override void Reset()
		{
			base.Reset();
			id = 0;
		}
	
		public static m_guild_req_tos Creator()
		{
			return new m_guild_req_tos();
		}
	}
	
	// [申请加入]
	public class m_guild_req_toc: m_guild_toc
	{
		
		/// <summary>
		/// Adds no fields; the reply has only the base data.
		/// </summary>
		public m_guild_req_toc()
		{
			method = 11;
		}
				
		public override string get_name()
		{
			return "m_guild_req_toc";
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
	
		public static m_guild_req_toc Creator()
		{
			return new m_guild_req_toc();
		}
	}
	
	// [申请列表]
	public class m_guild_req_list_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; the request is identified by method 12 alone.
		/// </summary>
		public m_guild_req_list_tos()
		{
			method = 12;
		}
			
		public override string get_name()
		{
			return "m_guild_req_list_tos";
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
	
		public static m_guild_req_list_tos Creator()
		{
			return new m_guild_req_list_tos();
		}
	}
	
	// [申请列表]
	public class m_guild_req_list_toc: m_guild_toc
	{
		/// <summary>
		/// Applications received, in the order they appear in the stream.
		/// </summary>
		public List<p_guild_req> reqs = new List<p_guild_req>();
		
		public m_guild_req_list_toc()
		{
			method = 12;
		}
				
		public override string get_name()
		{
			return "m_guild_req_list_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Count prefix, then one p_guild_req record per application.
			int _k_reqs_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_reqs_len; _k_n0++)
			{
				p_guild_req _k_reqs_val_ = new p_guild_req(); 
				_k_reqs_val_.read(_k_ss);
				// Appends to whatever the list already holds, so call Reset before reuse.
				reqs.Add(_k_reqs_val_);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int _k_reqs_len = reqs.Count;
			// Written count must equal the number of records the loop then writes.
			_k_ss.WriteShort(_k_reqs_len);
			for(int _k_n0 = 0; _k_n0 < _k_reqs_len; _k_n0++)
			{
				p_guild_req _k_reqs_val_ = reqs[_k_n0];
				_k_reqs_val_.write(_k_ss);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			reqs.Clear();
		}
	
		public static m_guild_req_list_toc Creator()
		{
			return new m_guild_req_list_toc();
		}
	}
	
	// [审核申请]
	public class m_guild_req_deal_tos: m_guild_tos
	{
		public uint req_id;  //申请编号
		/// <summary>
		/// Encoded as one byte, 1 for true and 0 for false.
		/// </summary>
		public bool result;  //审核结果
		
		public m_guild_req_deal_tos()
		{
			method = 13;
		}
			
		public override string get_name()
		{
			return "m_guild_req_deal_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			req_id = (uint)_k_ss.ReadInt();
			// Only the byte 1 counts as approval; any other value reads as false.
			result = _k_ss.ReadByte() == 1;
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)req_id);
			_k_ss.WriteByte(result ? (byte)1 : (byte)0);
		}
	
		public override void Reset()
		{
			base.Reset();
			req_id = 0;
			result = false;
		}
	
		public static m_guild_req_deal_tos Creator()
		{
			return new m_guild_req_deal_tos();
		}
	}
	
	// 审核申请
	public class m_guild_req_deal_toc: m_guild_toc
	{
		/// <summary>
		/// The reply carries only the id back, without the result flag from the request.
		/// </summary>
		public uint req_id;  //申请编号
		
		public m_guild_req_deal_toc()
		{
			method = 13;
		}
				
		public override string get_name()
		{
			return "m_guild_req_deal_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Read with the same unchecked int-to-uint cast as the request.
			req_id = (uint)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)req_id);
		}
	
		public override void Reset()
		{
			base.Reset();
			req_id = 0;
		}
	
		public static m_guild_req_deal_toc Creator()
		{
			return new m_guild_req_deal_toc();
		}
	}
	
	// [自己申请列表]
	public class m_guild_req_self_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; only method 14 marks it.
		/// </summary>
		public m_guild_req_self_tos()
		{
			method = 14;
		}
			
		public override string get_name()
		{
			return "m_guild_req_self_tos";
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
	
		public static m_guild_req_self_tos Creator()
		{
			return new m_guild_req_self_tos();
		}
	}
	
	// [自己申请列表]
	public class m_guild_req_self_toc: m_guild_toc
	{
		/// <summary>
		/// Uses p_guild_req_self records, a different type from the p_guild_req entries in the
		/// method 12 reply.
		/// </summary>
		public List<p_guild_req_self> reqs = new List<p_guild_req_self>();
		
		public m_guild_req_self_toc()
		{
			method = 14;
		}
				
		public override string get_name()
		{
			return "m_guild_req_self_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Count prefix, then that many p_guild_req_self records.
			int _k_reqs_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_reqs_len; _k_n0++)
			{
				p_guild_req_self _k_reqs_val_ = new p_guild_req_self(); 
				_k_reqs_val_.read(_k_ss);
				// Appends to the existing list; Reset empties it between messages.
				reqs.Add(_k_reqs_val_);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int _k_reqs_len = reqs.Count;
			_k_ss.WriteShort(_k_reqs_len);
			for(int _k_n0 = 0; _k_n0 < _k_reqs_len; _k_n0++)
			{
				p_guild_req_self _k_reqs_val_ = reqs[_k_n0];
				_k_reqs_val_.write(_k_ss);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			reqs.Clear();
		}
	
		public static m_guild_req_self_toc Creator()
		{
			return new m_guild_req_self_toc();
		}
	}
	
	// [获取军团秘密]
	public class m_guild_secret_info_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; it only carries method 15.
		/// </summary>
		public m_guild_secret_info_tos()
		{
			method = 15;
		}
			
		public override string get_name()
		{
			return "m_guild_secret_info_tos";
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
	
		public static m_guild_secret_info_tos Creator()
		{
			return new m_guild_secret_info_tos();
		}
	}
	
	// [获取军团秘密]
	public class m_guild_secret_info_toc: m_guild_toc
	{
		/// <summary>
		/// Guild totals are uint and travel as ints; the player amounts below are ushort and travel
		/// as shorts.
		/// </summary>
		public uint tol_weekly_money;  //军团本周总金额
		public uint tol_lweekly_money;  //军团上周总金额
		public uint tol_lweekly_left_money;  //军团上周剩余金额
		public ushort role_weekly_money;  //玩家点赞的钱
		public ushort role_lweekly_money;  //玩家上周点赞的钱
		public List<p_guild_secret> logs = new List<p_guild_secret>();
		
		public m_guild_secret_info_toc()
		{
			method = 15;
		}
				
		public override string get_name()
		{
			return "m_guild_secret_info_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Wire order is the three guild totals, then the two player amounts, then the counted
			// logs; write uses the same sequence.
			tol_weekly_money = (uint)_k_ss.ReadInt();
			tol_lweekly_money = (uint)_k_ss.ReadInt();
			tol_lweekly_left_money = (uint)_k_ss.ReadInt();
			// Cast back to ushort, so the unsigned range 0 to 65535 comes back the same as it was
			// written.
			role_weekly_money = (ushort)_k_ss.ReadShort();
			role_lweekly_money = (ushort)_k_ss.ReadShort();
			// The count of log entries comes after all fixed fields, so it is read only once they
			// have been consumed.
			int _k_logs_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_logs_len; _k_n0++)
			{
				p_guild_secret _k_logs_val_ = new p_guild_secret(); 
				_k_logs_val_.read(_k_ss);
				// Appends; an instance that was not reset keeps its earlier logs.
				logs.Add(_k_logs_val_);
			}
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)tol_weekly_money);
			_k_ss.WriteInt((int)tol_lweekly_money);
			_k_ss.WriteInt((int)tol_lweekly_left_money);
			// The ushort amounts are written with WriteShort and cast back to ushort on read.
			_k_ss.WriteShort(role_weekly_money);
			_k_ss.WriteShort(role_lweekly_money);
			int _k_logs_len = logs.Count;
			_k_ss.WriteShort(_k_logs_len);
			for(int _k_n0 = 0; _k_n0 < _k_logs_len; _k_n0++)
			{
				p_guild_secret _k_logs_val_ = logs[_k_n0];
				_k_logs_val_.write(_k_ss);
			}
		}
	
		public override void Reset()
		{
			base.Reset();
			tol_weekly_money = 0;
			tol_lweekly_money = 0;
			tol_lweekly_left_money = 0;
			role_weekly_money = 0;
			role_lweekly_money = 0;
			// Clears the log list in place along with zeroing the five totals.
			logs.Clear();
		}
	
		public static m_guild_secret_info_toc Creator()
		{
			return new m_guild_secret_info_toc();
		}
	}
	
	// [领取军团秘密]
	public class m_guild_secret_roll_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; the request is only the base data with method 16.
		/// </summary>
		public m_guild_secret_roll_tos()
		{
			method = 16;
		}
			
		public override string get_name()
		{
			return "m_guild_secret_roll_tos";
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
	
		public static m_guild_secret_roll_tos Creator()
		{
			return new m_guild_secret_roll_tos();
		}
	}
	
	// 领取军团秘密
	public class m_guild_secret_roll_toc: m_guild_toc
	{
		
		/// <summary>
		/// Adds no fields; read and write forward straight to the base class.
		/// </summary>
		public m_guild_secret_roll_toc()
		{
			method = 16;
		}
				
		public override string get_name()
		{
			return "m_guild_secret_roll_toc";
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
	
		public static m_guild_secret_roll_toc Creator()
		{
			return new m_guild_secret_roll_toc();
		}
	}
	
	// [发军团点赞金]
	public class m_guild_hot_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; it only carries method 17.
		/// </summary>
		public m_guild_hot_tos()
		{
			method = 17;
		}
			
		public override string get_name()
		{
			return "m_guild_hot_tos";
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
	
		public static m_guild_hot_tos Creator()
		{
			return new m_guild_hot_tos();
		}
	}
	
	// [发军团点赞金]
	public class m_guild_hot_toc: m_guild_toc
	{
		/// <summary>
		/// Sent as an int through an unchecked cast, so the full uint range survives a round trip.
		/// </summary>
		public uint hot;  //热度值
		
		public m_guild_hot_toc()
		{
			method = 17;
		}
				
		public override string get_name()
		{
			return "m_guild_hot_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// The single value after the base data.
			hot = (uint)_k_ss.ReadInt();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteInt((int)hot);
		}
	
		public override void Reset()
		{
			base.Reset();
			hot = 0;
		}
	
		public static m_guild_hot_toc Creator()
		{
			return new m_guild_hot_toc();
		}
	}
	
	// [货币和商品列表]
	public class m_guild_goods_list_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; it only carries method 18.
		/// </summary>
		public m_guild_goods_list_tos()
		{
			method = 18;
		}
			
		public override string get_name()
		{
			return "m_guild_goods_list_tos";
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
	
		public static m_guild_goods_list_tos Creator()
		{
			return new m_guild_goods_list_tos();
		}
	}
	
	// [货币和商品列表]
	public class m_guild_goods_list_toc: m_guild_toc
	{
		/// <summary>
		/// Declared before goods but placed after the goods list in the stream; both read and write
		/// put it last.
		/// </summary>
		public ushort gold;  //活跃度
		public List<p_shop_goods> goods = new List<p_shop_goods>();
		
		public m_guild_goods_list_toc()
		{
			method = 18;
		}
				
		public override string get_name()
		{
			return "m_guild_goods_list_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Count prefix, then that many p_shop_goods records, all before gold.
			int _k_goods_len = _k_ss.ReadShort();
			for( int _k_n0 = 0; _k_n0 < _k_goods_len; _k_n0++)
			{
				p_shop_goods _k_goods_val_ = new p_shop_goods(); 
				_k_goods_val_.read(_k_ss);
				// Appends to the existing list; reset the instance before decoding another message
				// into it.
				goods.Add(_k_goods_val_);
			}
			// Read only after the whole list, matching write; moving it ahead of the count in
			// either method alone would shift every later value.
			gold = (ushort)_k_ss.ReadShort();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			int _k_goods_len = goods.Count;
			_k_ss.WriteShort(_k_goods_len);
			for(int _k_n0 = 0; _k_n0 < _k_goods_len; _k_n0++)
			{
				p_shop_goods _k_goods_val_ = goods[_k_n0];
				_k_goods_val_.write(_k_ss);
			}
			// Written last, after all goods records, which is the position read expects.
			_k_ss.WriteShort(gold);
		}
	
		public override void Reset()
		{
			base.Reset();
			goods.Clear();
			// Clears the list in place and zeroes gold.
			gold = 0;
		}
	
		public static m_guild_goods_list_toc Creator()
		{
			return new m_guild_goods_list_toc();
		}
	}
	
	// [购买商品]
	public class m_guild_goods_buy_tos: m_guild_tos
	{
		/// <summary>
		/// A ushort sent as a short, unlike the uint ids elsewhere in this module that are sent as
		/// ints.
		/// </summary>
		public ushort id;  //购买编号
		
		public m_guild_goods_buy_tos()
		{
			method = 19;
		}
			
		public override string get_name()
		{
			return "m_guild_goods_buy_tos";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			// Cast back to ushort, so values up to 65535 round-trip.
			id = (ushort)_k_ss.ReadShort();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(id);
		}
	
		public override void Reset()
		{
			base.Reset();
			id = 0;
		}
	
		public static m_guild_goods_buy_tos Creator()
		{
			return new m_guild_goods_buy_tos();
		}
	}
	
	// [购买商品]
	public class m_guild_goods_buy_toc: m_guild_toc
	{
		/// <summary>
		/// The reply echoes the purchase id with the same short encoding.
		/// </summary>
		public ushort id;  //购买编号
		
		public m_guild_goods_buy_toc()
		{
			method = 19;
		}
				
		public override string get_name()
		{
			return "m_guild_goods_buy_toc";
		}
				
		public override void read(ByteArray _k_ss)
		{
			base.read(_k_ss);
			id = (ushort)_k_ss.ReadShort();
		}
		
		public override void write(ByteArray _k_ss)
		{
			base.write(_k_ss);
			_k_ss.WriteShort(id);
		}
	
		public override void Reset()
		{
			base.Reset();
			id = 0;
		}
	
		public static m_guild_goods_buy_toc Creator()
		{
			return new m_guild_goods_buy_toc();
		}
	}
	
	// [刷新货币]
	public class m_guild_goods_refresh_tos: m_guild_tos
	{
		
		/// <summary>
		/// Adds no fields; the request is only the base data with method 20.
		/// </summary>
		public m_guild_goods_refresh_tos()
		{
			method = 20;
		}
			
		public override string get_name()
		{
			return "m_guild_goods_refresh_tos";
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
	
		public static m_guild_goods_refresh_tos Creator()
		{
			return new m_guild_goods_refresh_tos();
		}
	}
	
	// 刷新货币
	public class m_guild_goods_refresh_toc: m_guild_toc
	{
		
		/// <summary>
		/// Adds no fields; read, write and Reset only forward to the base class.
		/// </summary>
		public m_guild_goods_refresh_toc()
		{
			method = 20;
		}
				
		public override string get_name()
		{
			return "m_guild_goods_refresh_toc";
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
	
		public static m_guild_goods_refresh_toc Creator()
		{
			return new m_guild_goods_refresh_toc();
		}
	}
}
