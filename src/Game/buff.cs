/*
 * Defines the module-5 base pair that buff requests and replies derive from. m_buff_tos adds
 * nothing to the m_hdr header, while m_buff_toc appends an error code and a counted list of error
 * strings after it. Subclasses set method in their constructors and extend read and write after
 * calling base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Game
{
public class m_buff_tos : m_hdr {
  public m_buff_tos() {
    module = 5;
  }
  public override string get_name() {
    return "m_buff_tos";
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
  public static m_buff_tos Creator() {
    return new m_buff_tos();
  }
};
public class m_buff_toc : m_hdr {
  public uint errno;
  public List<string> strerrno = new List<string>();
  public m_buff_toc() {
    module = 5;
  }
  public override string get_name() {
    return "m_buff_toc";
  }
  public override void read(ByteArray _k_ss) {
    base.read(_k_ss);
    errno = (uint)_k_ss.ReadInt();
    // The count is read as a short, so a negative value yields no entries; read also appends to
    // strerrno, so a reused instance needs Reset first.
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
  public static m_buff_toc Creator() {
    return new m_buff_toc();
  }
};
}
