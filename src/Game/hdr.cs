/*
 * Lays out the wire header that every message here begins with, and the request and reply bases
 * built on it. m_hdr reads and writes five fields in a fixed order: len and seq as shorts, module
 * and method as bytes, then checksum as a short. m_toc extends replies with errno and a counted
 * list of error strings, and m_box_tos and m_box_toc fix module to 23 for box messages. Each read
 * and write calls base first, so the byte order stays mirrored between the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Game
{
public class m_hdr : m_base {
  public ushort len;
  public ushort seq;
  public byte module;
  public byte method;
  public ushort checksum;
  public m_hdr() {
  }
  public override string get_name() {
    return "m_hdr";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    // The short is cast to ushort, so a wire value of -1 reads back as 65535.
    len = (ushort)_k_ss.ReadShort();
    seq = (ushort)_k_ss.ReadShort();
    module = _k_ss.ReadByte();
    method = _k_ss.ReadByte();
    checksum = (ushort)_k_ss.ReadShort();
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteShort(len);
    _k_ss.WriteShort(seq);
    _k_ss.WriteByte(module);
    _k_ss.WriteByte(method);
    _k_ss.WriteShort(checksum);
  }
  /// <summary>
  /// Sets none of the header fields, so module and method set by constructors survive a Reset.
  /// </summary>
  public override void Reset() {
    base.Reset();
  }
  public static m_hdr Creator() {
    return new m_hdr();
  }
};
public class m_tos : m_hdr {
  public m_tos() {
  }
  public override string get_name() {
    return "m_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_tos Creator() {
    return new m_tos();
  }
};
public class m_box_tos : m_tos {
  public m_box_tos() {
    module = 23;
  }
  public override string get_name() {
    return "m_box_tos";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_box_tos Creator() {
    return new m_box_tos();
  }
};
public class m_toc : m_hdr {
  public uint errno;
  public List<string> strerrno = new List<string>();
  public m_toc() {
  }
  public override string get_name() {
    return "m_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    errno = (uint)_k_ss.ReadInt();
    // A negative count reads as zero entries, and entries are appended, so call Reset before
    // reusing an instance.
    short _Lstrerrnolen = _k_ss.ReadShort();
    for (int i = 0; i < _Lstrerrnolen; i++) {
      string x = _k_ss.ReadString();
      strerrno.Add(x);
    }
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
    _k_ss.WriteInt((int)errno);
    _k_ss.WriteShort(strerrno.Count);
    for (int i = 0; i < strerrno.Count; i++) {
      string x = strerrno[i];
      _k_ss.WriteString(x);
    }
  }
  public override void Reset() {
    base.Reset();
    errno = 0;
    strerrno.Clear();
  }
  public static m_toc Creator() {
    return new m_toc();
  }
};
public class m_box_toc : m_toc {
  public m_box_toc() {
    module = 23;
  }
  public override string get_name() {
    return "m_box_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
  }
  public override void write(ByteArray _k_ss) {
    base.write(_k_ss);
  }
  public override void Reset() {
    base.Reset();
  }
  public static m_box_toc Creator() {
    return new m_box_toc();
  }
};
}
