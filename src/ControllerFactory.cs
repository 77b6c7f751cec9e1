/*
 * Starts the game's controllers by calling InitController on BaseController<T> once per controller
 * type, in the order written. InitControllers returns nothing and keeps no state of its own.
 */
using UnityEngine;

public class ControllerFactory
{
	public static void InitControllers()
	{
		// The calls run strictly top to bottom, so a controller whose setup relies on another must
		// be listed after it. Adding a line here starts a new controller type, and each line names
		// a separate closed generic type, which in C# has its own static fields.
		BaseController<GameController>.InitController();
		BaseController<LoginController>.InitController();
		BaseController<SceneController>.InitController();
		BaseController<RankController>.InitController();
		BaseController<ChatController>.InitController();
		BaseController<NoticeController>.InitController();
		BaseController<RoleController>.InitController();
		BaseController<SigninController>.InitController();
		BaseController<ShareController>.InitController();
		BaseController<MissionController>.InitController();
		BaseController<HonorController>.InitController();
		BaseController<MailController>.InitController();
		BaseController<SocialController>.InitController();
		BaseController<FightController>.InitController();
		BaseController<ChooseCharacterController>.InitController();
		BaseController<TeamController>.InitController();
		BaseController<MapFightController>.InitController();
		BaseController<SystemBuffController>.InitController();
		BaseController<PackController>.InitController();
		BaseController<PayController>.InitController ();
		BaseController<LoginAwardController>.InitController ();
		BaseController<FeatureController>.InitController ();
		BaseController<PartyController>.InitController ();
		BaseController<GotoController>.InitController ();
		BaseController<RaceController>.InitController ();
		BaseController<AllyController>.InitController ();
		BaseController<BoxController>.InitController ();
        BaseController<GuildController>.InitController();
        BaseController<ShopController>.InitController();
        BaseController<BadgeController>.InitController();
        BaseController<SlineController>.InitController();
    }
}
