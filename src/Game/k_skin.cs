/*
 * Skin conversion codes, with 0 meaning none, 1 shop and 2 fragment.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_skin {
  public const int KSKIN_CONVERT_NONE = ((int)(0) );
  public const int KSKIN_CONVERT_SHOP = ((int)(1) );
  public const int KSKIN_CONVERT_FRAGMENT = ((int)(2) );
}
}
