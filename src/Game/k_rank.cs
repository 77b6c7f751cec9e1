/*
 * Rank constants in three families whose codes overlap: KRANK_KEY_GUILDID and KRANK_GROUP_SCORE
 * are both 1, so compare each only within its own family.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_rank {
  public const int KRANK_KEY_ROLEID = ((int)(0) );
  public const int KRANK_KEY_GUILDID = ((int)(1) );
  public const int KRANK_KEY_ROLEID_PETID = ((int)(2) );
  public const int KRANK_GROUP_SCORE = ((int)(1) );
  public const int KRANK_GROUP_SCORE_FINISH = ((int)(2) );
  public const int KRANK_GROUP_STAGE = ((int)(3) );
  public const int KRANK_STAGE_START = ((int)(300) );
  public const short KRANK_STAGE_ATTEN = ((short)(350) );
  public const short KRANK_EXTEND_ROW = ((short)(10000) );
}
}
