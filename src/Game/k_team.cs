/*
 * Team state codes as unsigned ints: 0 for none, 1 for match.
 */
using System.Xml.Serialization;

namespace Game
{
public class k_team {
  public const uint KTEAM_STATE_NONE = (0);
  public const uint KTEAM_STATE_MATCH = (1);
};
}
