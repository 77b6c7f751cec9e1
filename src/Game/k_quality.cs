/*
 * Quality tiers, numbered from 0 for common up to 3 for legendary.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_quality {
  public const int KQUALITY_COMMON = ((int)(0) );
  public const int KQUALITY_RARE = ((int)(1) );
  public const int KQUALITY_EPIC = ((int)(2) );
  public const int KQUALITY_LEGENDARY = ((int)(3) );
}
}
