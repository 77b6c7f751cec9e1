/*
 * Defines six consecutive rank ids, 301 to 306, one per stage tier in ascending order from bronze
 * to king.
 */
using UnityEngine;
namespace Game {
public class k_rank_id {
	public const int	KRANK_STAGE_BRONZE=301;
	public const int	KRANK_STAGE_SILVER=302;
	public const int	KRANK_STAGE_GOLD=303;
	public const int	KRANK_STAGE_PT=304;
	public const int	KRANK_STAGE_JEWEL=305;
	public const int	KRANK_STAGE_KING=306;
}
}
