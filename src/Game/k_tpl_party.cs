/*
 * Defines integer codes 1 to 7 for party templates: seven-day, VIP, light, two seven-day variants
 * and two dragondays kinds.
 */
using UnityEngine;
namespace Game {
public class k_tpl_party {
	public const int	KPARTY_7DAYS=1;
	public const int	KPARTY_VIP=2;
	public const int	KPARTY_LIGHT=3;
	public const int	KPARTY_7DAYS_M1=4;
	public const int	KPARTY_7DAYS_M2=5;
	public const int	KPARTY_DRAGONDAYS_MISSION=6;
	public const int	KPARTY_DRAGONDAYS_ITEM=7;
}
}
