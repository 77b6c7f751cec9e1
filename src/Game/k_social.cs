/*
 * Social codes stored as bytes, in several families. The KSOCIAL values are distinct powers of two
 * and can be combined, so attention plus blacklist gives 1 | 4 = 5. The sort, attention and KBK
 * codes are plain sequential values.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_social {
  public const byte KSOCIAL_ATTENTION = ((byte)(1) );
  public const byte KSOCIAL_FANS = ((byte)(2) );
  public const byte KSOCIAL_BLACKLIST = ((byte)(4) );
  public const byte KSOCIAL_OPPO = ((byte)(8) );
  public const byte KSORT_ONLINE = ((byte)(1) );
  public const byte KSORT_TIME = ((byte)(2) );
  public const byte KSORT_STAGE = ((byte)(3) );
  public const byte KSORT_FUNS = ((byte)(4) );
  public const byte KSORT_HITS = ((byte)(5) );
  public const byte KSORT_TEAM = ((byte)(6) );
  public const byte KATTEN_NONE = ((byte)(0) );
  public const byte KATTEN_ALONE = ((byte)(1) );
  public const byte KATTEN_BOTH = ((byte)(2) );
  public const byte KBK_NONE = ((byte)(0) );
  public const byte KBK_ADD = ((byte)(1) );
}
}
