/*
 * Shop type and goods state codes, each family counting from 0.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_shop {
  public const int KSHOP_TYPE_PERSON = ((int)(0) );
  public const int KSHOP_TYPE_GUILD = ((int)(1) );
  public const int KSHOP_GOODS_STATE_NORMAL = ((int)(0) );
  public const int KSHOP_GOODS_STATE_BUY = ((int)(1) );
}
}
