/*
 * Role kinds run 0 to 7 and sex codes 0 to 2, both as bytes that share the value 0, and
 * KSTART_ROLEID holds 1000 as an unsigned int.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_role {
  public const byte KROLE_GENERAL = ((byte)(0) );
  public const byte KROLE_GUIDE_COOKIE = ((byte)(1) );
  public const byte KROLE_GUIDE_ROYEN = ((byte)(2) );
  public const byte KROLE_GUIDE_NEWBIE = ((byte)(3) );
  public const byte KROLE_GUIDE_LONG = ((byte)(4) );
  public const byte KROLE_GM = ((byte)(5) );
  public const byte KROLE_ADMIN = ((byte)(6) );
  public const byte KROLE_VISITOR = ((byte)(7) );
  public const byte KSEX_NONE = ((byte)(0) );
  public const byte KSEX_BOY = ((byte)(1) );
  public const byte KSEX_GIRL = ((byte)(2) );
  public const uint KSTART_ROLEID = ((uint)(1000) );
}
}
