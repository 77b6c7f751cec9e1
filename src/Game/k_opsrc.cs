/*
 * Lists the unsigned codes that name where an operation came from, grouped by hundreds. The 100s
 * are system actions, the 200s role actions and the 300s fights, and higher blocks cover rank,
 * party, shop, item, mission, honor, mail, career, skin, pay, race, guild, box and sline codes.
 */
using UnityEngine;
namespace Game {
public class k_opsrc {
	public const uint	KOPSRC_SYSTEM_GM=100;
	public const uint	KOPSRC_SYSTEM_PAY=101;
	public const uint	KOPSRC_SYSTEM_ADMIN=102;
	public const uint	KOPSRC_SYSTEM_ACCOUNT=103;
	public const uint	KOPSRC_ROLE_SHARE=200;
	public const uint	KOPSRC_VIP_TIMEOUT=201;
	public const uint	KOPSRC_ROLE_CDKEY=202;
	public const uint	KOPSRC_ROLE_RENAME=203;
	public const uint	KOPSRC_FIGHT_KILL=300;
	/// <summary>
	/// 302 follows 300 directly, and no 301 is defined.
	/// </summary>
	public const uint	KOPSRC_FIGHT_FINISH=302;
	public const uint	KOPSRC_RANK_RANKING=700;
	public const uint	KOPSRC_PARTY_RECV=800;
	public const uint	KOPSRC_PARTY_LIGHT=801;
	public const uint	KOPSRC_SHOP_BUY=900;
	public const uint	KOPSRC_ITEM_DEL=1000;
	public const uint	KOPSRC_ITEM_SELL=1001;
	public const uint	KOPSRC_ITEM_USE=1002;
	public const uint	KOPSRC_ITEM_RETURN=1003;
	public const uint	KOPSRC_MISSION_RECE=1100;
	public const uint	KOPSRC_MISSION_COMMIT=1101;
	public const uint	KOPSRC_MISSION_MISS=1102;
	/// <summary>
	/// Liveness shares the 1100 block with the mission codes instead of having a block of its own.
	/// </summary>
	public const uint	KOPSRC_LIVENESS_RECV=1103;
	public const uint	KOPSRC_HONOR_LVUP=1200;
	public const uint	KOPSRC_MAIL_SEND=1300;
	public const uint	KOPSRC_MAIL_SEND_FEE=1301;
	public const uint	KOPSRC_MAIL_ASK=1302;
	public const uint	KOPSRC_CARRER_UNLOCK=1500;
	public const uint	KOPSRC_SKIN_FRAGMENT=1800;
	public const uint	KOPSRC_PAY_FIRST=2000;
	public const uint	KOPSRC_RACE_AWARD=2100;
	public const uint	KOPSRC_RACE_GOAL=2101;
	public const uint	KOPSRC_GUILD_CREATE=2200;
	public const uint	KOPSRC_GUILD_SECRET=2201;
	public const uint	KOPSRC_GUILD_CALL_TIMEOUT=2202;
	public const uint	KOPSRC_GUILD_BONUS=2203;
	public const uint	KOPSRC_GUILD_GOODS_REFRESH=2204;
	public const uint	KOPSRC_BOX_OPEN=2300;
	/// <summary>
	/// The 2400 block holds the sline badge load and unload, lottery, unlock and intensify codes,
	/// 2400 through 2404.
	/// </summary>
	public const uint	KOPSRC_SLINE_BADGE_LOAD=2400;
	public const uint	KOPSRC_SLINE_BADGE_UNLOAD=2401;
	public const uint	KOPSRC_SLINE_LOTTERY=2402;
	public const uint	KOPSRC_SLINE_UNLOCK=2403;
	public const uint	KOPSRC_SLINE_INTENSIFY=2404;
}
}
