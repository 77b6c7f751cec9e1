/*
 * Maps a combined integer key to the Type of each incoming server message, and registers a pooled
 * creator for every one of those types. The static field is filled by calling Init as its
 * initializer, so the whole table and all pool registrations are in place before the field is
 * first read. Init first fills the dictionary, then hands each type's Creator to ObjectPool, then
 * returns the same dictionary it already stored. GetProtocal rebuilds the key from a module number
 * and a method number, module in the bits above the low eight and method in the low eight, and
 * reads the table with it.
 */
using System;
using System.Collections.Generic;

namespace Game {
/// <summary>
/// Every member is static, so one table serves the whole program; nothing here takes a lock, and a
/// later call to Init replaces the field with a fresh dictionary that GetProtocal then reads.
/// </summary>
public class pt_conf {
	// 所有协议的字典表
	static Dictionary <int, Type> protocols = Init ();

	// 协议字典表初使化和所有协议对象的注册
	static public Dictionary <int, Type> Init () {
		// Init writes the field itself here and also returns the dictionary, so during static
		// initialization the field ends up holding this same object twice over; a later call to
		// Init drops the old table for this new one and runs every registration below again.
		protocols = new Dictionary <int, Type> ();
		// Keys follow moduleId * 256 + methodId, matching the shift in GetProtocal: 5889 is 23 *
		// 256 + 1, so this row is module 23, method 1, and the next four rows are methods 2 to 5.
		// Writing through the indexer instead of Add means a repeated key replaces the earlier
		// type without an error, so two rows with one number would leave only the later type
		// reachable.
		protocols [5889] = typeof (m_box_list_toc);
		protocols [5890] = typeof (m_box_set_toc);
		protocols [5891] = typeof (m_box_del_toc);
		protocols [5892] = typeof (m_box_open_toc);
		protocols [5893] = typeof (m_box_unlock_toc);
		// 1281 is 5 * 256 + 1, so module 5 starts here with methods 1 to 3. Within each group the
		// methods run from 1 upward with no gaps, so a new message in a group takes the number
		// after that group's last key.
		protocols [1281] = typeof (m_buff_list_toc);
		protocols [1282] = typeof (m_buff_set_toc);
		protocols [1283] = typeof (m_buff_del_toc);
		// 3841 is 15 * 256 + 1; this group holds methods 1 to 3 of module 15.
		protocols [3841] = typeof (m_carrer_list_toc);
		protocols [3842] = typeof (m_carrer_set_toc);
		protocols [3843] = typeof (m_carrer_switch_toc);
		// 1537 is 6 * 256 + 1; module 6 runs to 1541, method 5.
		protocols [1537] = typeof (m_chat_msg_toc);
		protocols [1538] = typeof (m_chat_broadcast_toc);
		protocols [1539] = typeof (m_chat_leave_toc);
		protocols [1540] = typeof (m_chat_praise_toc);
		protocols [1541] = typeof (m_chat_history_toc);
		// 4865 is 19 * 256 + 1; module 19 holds methods 1 to 4.
		protocols [4865] = typeof (m_feature_list_toc);
		protocols [4866] = typeof (m_feature_set_toc);
		protocols [4867] = typeof (m_feature_del_toc);
		protocols [4868] = typeof (m_feature_switch_toc);
		// 1025 is 4 * 256 + 1; module 4 runs to 1029, method 5.
		protocols [1025] = typeof (m_fight_cast_toc);
		protocols [1026] = typeof (m_fight_damage_toc);
		protocols [1027] = typeof (m_fight_teleport_toc);
		protocols [1028] = typeof (m_fight_sync_hp_toc);
		protocols [1029] = typeof (m_fight_ack_cnt_toc);
		// 5633 is 22 * 256 + 1; this is one of the longer groups, ending at 5653, which is method
		// 21 of module 22.
		protocols [5633] = typeof (m_guild_list_toc);
		protocols [5634] = typeof (m_guild_search_toc);
		protocols [5635] = typeof (m_guild_create_toc);
		protocols [5636] = typeof (m_guild_info_toc);
		protocols [5637] = typeof (m_guild_sinfo_toc);
		protocols [5638] = typeof (m_guild_set_toc);
		protocols [5639] = typeof (m_guild_del_toc);
		protocols [5640] = typeof (m_guild_kick_toc);
		protocols [5641] = typeof (m_guild_setting_toc);
		protocols [5642] = typeof (m_guild_icon_list_toc);
		protocols [5643] = typeof (m_guild_req_toc);
		protocols [5644] = typeof (m_guild_req_list_toc);
		protocols [5645] = typeof (m_guild_req_deal_toc);
		protocols [5646] = typeof (m_guild_req_self_toc);
		protocols [5647] = typeof (m_guild_secret_info_toc);
		protocols [5648] = typeof (m_guild_secret_roll_toc);
		protocols [5649] = typeof (m_guild_hot_toc);
		protocols [5650] = typeof (m_guild_goods_list_toc);
		protocols [5651] = typeof (m_guild_goods_buy_toc);
		protocols [5652] = typeof (m_guild_goods_refresh_toc);
		protocols [5653] = typeof (m_guild_bonus_draw_toc);
		// 3073 is 12 * 256 + 1; module 12 holds methods 1 to 3.
		protocols [3073] = typeof (m_honor_medal_list_toc);
		protocols [3074] = typeof (m_honor_medal_lvxp_toc);
		protocols [3075] = typeof (m_honor_lvxp_toc);
		// 2561 is 10 * 256 + 1; module 10 holds methods 1 to 5.
		protocols [2561] = typeof (m_item_list_toc);
		protocols [2562] = typeof (m_item_set_toc);
		protocols [2563] = typeof (m_item_del_toc);
		protocols [2564] = typeof (m_item_use_toc);
		protocols [2565] = typeof (m_item_sell_toc);
		// 3329 is 13 * 256 + 1; module 13 holds methods 1 to 5.
		protocols [3329] = typeof (m_mail_list_toc);
		protocols [3330] = typeof (m_mail_set_toc);
		protocols [3331] = typeof (m_mail_send_toc);
		protocols [3332] = typeof (m_mail_del_toc);
		protocols [3333] = typeof (m_mail_ask_toc);
		// 4353 is 17 * 256 + 1; module 17 holds methods 1 to 3.
		protocols [4353] = typeof (m_match_info_toc);
		protocols [4354] = typeof (m_match_enter_toc);
		protocols [4355] = typeof (m_match_leave_toc);
		// 2817 is 11 * 256 + 1; module 11 runs to 2823, method 7.
		protocols [2817] = typeof (m_mission_list_toc);
		protocols [2818] = typeof (m_mission_set_toc);
		protocols [2819] = typeof (m_mission_rece_toc);
		protocols [2820] = typeof (m_mission_commit_toc);
		protocols [2821] = typeof (m_mission_cancel_toc);
		protocols [2822] = typeof (m_mission_liveness_toc);
		protocols [2823] = typeof (m_mission_liveness_recv_toc);
		// 2049 is 8 * 256 + 1; module 8 holds methods 1 and 2.
		protocols [2049] = typeof (m_party_list_toc);
		protocols [2050] = typeof (m_party_recv_toc);
		// 5121 is 20 * 256 + 1; module 20 holds methods 1 to 4.
		protocols [5121] = typeof (m_pay_list_toc);
		protocols [5122] = typeof (m_pay_set_toc);
		protocols [5123] = typeof (m_pay_result_toc);
		protocols [5124] = typeof (m_pay_duo_toc);
		// 5377 is 21 * 256 + 1; module 21 holds methods 1 and 2.
		protocols [5377] = typeof (m_race_info_toc);
		protocols [5378] = typeof (m_race_award_toc);
		// 1793 is 7 * 256 + 1, and module 7 has only this one method.
		protocols [1793] = typeof (m_rank_list_toc);
		// 513 is 2 * 256 + 1; module 2 runs to 532, method 20. The groups are ordered by type
		// name, not by key, which does not matter for lookups since the dictionary finds keys by
		// hash.
		protocols [513] = typeof (m_role_error_toc);
		protocols [514] = typeof (m_role_prompt_toc);
		protocols [515] = typeof (m_role_confirm_toc);
		protocols [516] = typeof (m_role_gm_reply_toc);
		protocols [517] = typeof (m_role_guide_step_toc);
		protocols [518] = typeof (m_role_guide_pad_toc);
		protocols [519] = typeof (m_role_system_info_toc);
		protocols [520] = typeof (m_role_cdkey_toc);
		protocols [521] = typeof (m_role_search_toc);
		protocols [522] = typeof (m_role_view_toc);
		protocols [523] = typeof (m_role_coin_toc);
		protocols [524] = typeof (m_role_convert_coin_toc);
		protocols [525] = typeof (m_role_type_toc);
		protocols [526] = typeof (m_role_cnt_toc);
		protocols [527] = typeof (m_role_stage_toc);
		protocols [528] = typeof (m_role_lvxp_toc);
		protocols [529] = typeof (m_role_sync_toc);
		protocols [530] = typeof (m_role_share_toc);
		protocols [531] = typeof (m_role_vip_toc);
		protocols [532] = typeof (m_role_ex_toc);
		// 2305 is 9 * 256 + 1; module 9 holds methods 1 and 2.
		protocols [2305] = typeof (m_shop_goods_toc);
		protocols [2306] = typeof (m_shop_buy_toc);
		// 4609 is 18 * 256 + 1; module 18 holds methods 1 to 5.
		protocols [4609] = typeof (m_skin_list_toc);
		protocols [4610] = typeof (m_skin_set_toc);
		protocols [4611] = typeof (m_skin_del_toc);
		protocols [4612] = typeof (m_skin_switch_toc);
		protocols [4613] = typeof (m_skin_buy_toc);
		// 6145 is 24 * 256 + 1, the highest module number in the table; it runs to 6152, method 8.
		protocols [6145] = typeof (m_sline_list_toc);
		protocols [6146] = typeof (m_sline_set_toc);
		protocols [6147] = typeof (m_sline_intensify_toc);
		protocols [6148] = typeof (m_sline_slot_toc);
		protocols [6149] = typeof (m_sline_unlock_toc);
		protocols [6150] = typeof (m_sline_rename_toc);
		protocols [6151] = typeof (m_sline_used_toc);
		protocols [6152] = typeof (m_sline_lottery_toc);
		// 3585 is 14 * 256 + 1; module 14 runs to 3591, method 7.
		protocols [3585] = typeof (m_social_list_toc);
		protocols [3586] = typeof (m_social_set_toc);
		protocols [3587] = typeof (m_social_del_toc);
		protocols [3588] = typeof (m_social_hot_toc);
		protocols [3589] = typeof (m_social_notename_toc);
		protocols [3590] = typeof (m_social_atlist_toc);
		protocols [3591] = typeof (m_social_uplist_toc);
		// 257 is 1 * 256 + 1, the smallest key in the table; module 1 runs to 271, method 15. No
		// key below 257 exists, so module 0 never resolves.
		protocols [257] = typeof (m_system_auth_toc);
		protocols [258] = typeof (m_system_role_list_toc);
		protocols [259] = typeof (m_system_role_add_toc);
		protocols [260] = typeof (m_system_role_del_toc);
		protocols [261] = typeof (m_system_role_recovery_toc);
		protocols [262] = typeof (m_system_login_toc);
		protocols [263] = typeof (m_system_logout_toc);
		protocols [264] = typeof (m_system_quit_toc);
		protocols [265] = typeof (m_system_relogin_toc);
		protocols [266] = typeof (m_system_heartbeat_toc);
		protocols [267] = typeof (m_system_parameter_toc);
		protocols [268] = typeof (m_system_report_error_toc);
		protocols [269] = typeof (m_system_complaints_toc);
		protocols [270] = typeof (m_system_link_step_toc);
		protocols [271] = typeof (m_system_loss_toc);
		// 4097 is 16 * 256 + 1; module 16 runs to 4106, method 10.
		protocols [4097] = typeof (m_team_list_toc);
		protocols [4098] = typeof (m_team_info_toc);
		protocols [4099] = typeof (m_team_create_toc);
		protocols [4100] = typeof (m_team_break_toc);
		protocols [4101] = typeof (m_team_add_toc);
		protocols [4102] = typeof (m_team_del_toc);
		protocols [4103] = typeof (m_team_kick_toc);
		protocols [4104] = typeof (m_team_invite_toc);
		protocols [4105] = typeof (m_team_invite_notify_toc);
		protocols [4106] = typeof (m_team_invite_rsp_toc);
		// 769 is 3 * 256 + 1; module 3 is the largest group and ends at 808, which is 3 * 256 +
		// 40, so the highest method number used anywhere is 40, well inside the eight bits the key
		// gives it.
		protocols [769] = typeof (m_vmap_preload_toc);
		protocols [770] = typeof (m_vmap_enter_toc);
		protocols [771] = typeof (m_vmap_leave_toc);
		protocols [772] = typeof (m_vmap_finish_toc);
		protocols [773] = typeof (m_vmap_move_toc);
		protocols [774] = typeof (m_vmap_path_toc);
		protocols [775] = typeof (m_vmap_sync_pos_toc);
		protocols [776] = typeof (m_vmap_upd_slice_toc);
		protocols [777] = typeof (m_vmap_set_role_toc);
		protocols [778] = typeof (m_vmap_set_monster_toc);
		protocols [779] = typeof (m_vmap_set_static_toc);
		protocols [780] = typeof (m_vmap_set_static_src_toc);
		protocols [781] = typeof (m_vmap_set_tower_toc);
		protocols [782] = typeof (m_vmap_set_trap_toc);
		protocols [783] = typeof (m_vmap_set_ball_toc);
		protocols [784] = typeof (m_vmap_del_toc);
		protocols [785] = typeof (m_vmap_dead_toc);
		protocols [786] = typeof (m_vmap_relive_toc);
		protocols [787] = typeof (m_vmap_pickup_toc);
		protocols [788] = typeof (m_vmap_rank_toc);
		protocols [789] = typeof (m_vmap_ranks_toc);
		protocols [790] = typeof (m_vmap_trace_toc);
		protocols [791] = typeof (m_vmap_score_toc);
		protocols [792] = typeof (m_vmap_join_toc);
		protocols [793] = typeof (m_vmap_lvxp_toc);
		protocols [794] = typeof (m_vmap_intensify_toc);
		protocols [795] = typeof (m_vmap_add_buff_toc);
		protocols [796] = typeof (m_vmap_del_buff_toc);
		protocols [797] = typeof (m_vmap_res_toc);
		protocols [798] = typeof (m_vmap_speedup_toc);
		protocols [799] = typeof (m_vmap_cmd_toc);
		protocols [800] = typeof (m_vmap_progress_toc);
		protocols [801] = typeof (m_vmap_battle_score_toc);
		protocols [802] = typeof (m_vmap_position_toc);
		protocols [803] = typeof (m_vmap_switch_carrer_toc);
		protocols [804] = typeof (m_vmap_msg_toc);
		protocols [805] = typeof (m_vmap_ball_pickup_toc);
		protocols [806] = typeof (m_vmap_ball_notify_toc);
		protocols [807] = typeof (m_vmap_ball_result_toc);
		protocols [808] = typeof (m_vmap_ball_cancel_toc);
		// This second pass gives ObjectPool a creator for each type stored above, using the type's
		// own Creator member, in the same order as the key rows: 185 keys and 185 registrations.
		// The table and the pool are kept apart, since GetProtocal never checks the pool, so a new
		// message type needs both its key row above and a line here.
		ObjectPool.RegisterCreator (typeof (m_box_list_toc), m_box_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_box_set_toc), m_box_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_box_del_toc), m_box_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_box_open_toc), m_box_open_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_box_unlock_toc), m_box_unlock_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_buff_list_toc), m_buff_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_buff_set_toc), m_buff_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_buff_del_toc), m_buff_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_carrer_list_toc), m_carrer_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_carrer_set_toc), m_carrer_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_carrer_switch_toc), m_carrer_switch_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_chat_msg_toc), m_chat_msg_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_chat_broadcast_toc), m_chat_broadcast_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_chat_leave_toc), m_chat_leave_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_chat_praise_toc), m_chat_praise_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_chat_history_toc), m_chat_history_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_feature_list_toc), m_feature_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_feature_set_toc), m_feature_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_feature_del_toc), m_feature_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_feature_switch_toc), m_feature_switch_toc.Creator);
		// These register the module 4 types keyed 1025 to 1029 above.
		ObjectPool.RegisterCreator (typeof (m_fight_cast_toc), m_fight_cast_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_fight_damage_toc), m_fight_damage_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_fight_teleport_toc), m_fight_teleport_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_fight_sync_hp_toc), m_fight_sync_hp_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_fight_ack_cnt_toc), m_fight_ack_cnt_toc.Creator);
		// These register the 21 module 22 types keyed 5633 to 5653 above, in the same order as
		// their keys.
		ObjectPool.RegisterCreator (typeof (m_guild_list_toc), m_guild_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_search_toc), m_guild_search_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_create_toc), m_guild_create_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_info_toc), m_guild_info_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_sinfo_toc), m_guild_sinfo_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_set_toc), m_guild_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_del_toc), m_guild_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_kick_toc), m_guild_kick_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_setting_toc), m_guild_setting_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_icon_list_toc), m_guild_icon_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_req_toc), m_guild_req_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_req_list_toc), m_guild_req_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_req_deal_toc), m_guild_req_deal_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_req_self_toc), m_guild_req_self_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_secret_info_toc), m_guild_secret_info_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_secret_roll_toc), m_guild_secret_roll_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_hot_toc), m_guild_hot_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_goods_list_toc), m_guild_goods_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_goods_buy_toc), m_guild_goods_buy_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_goods_refresh_toc), m_guild_goods_refresh_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_guild_bonus_draw_toc), m_guild_bonus_draw_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_honor_medal_list_toc), m_honor_medal_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_honor_medal_lvxp_toc), m_honor_medal_lvxp_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_honor_lvxp_toc), m_honor_lvxp_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_item_list_toc), m_item_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_item_set_toc), m_item_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_item_del_toc), m_item_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_item_use_toc), m_item_use_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_item_sell_toc), m_item_sell_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mail_list_toc), m_mail_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mail_set_toc), m_mail_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mail_send_toc), m_mail_send_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mail_del_toc), m_mail_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mail_ask_toc), m_mail_ask_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_match_info_toc), m_match_info_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_match_enter_toc), m_match_enter_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_match_leave_toc), m_match_leave_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_list_toc), m_mission_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_set_toc), m_mission_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_rece_toc), m_mission_rece_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_commit_toc), m_mission_commit_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_cancel_toc), m_mission_cancel_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_liveness_toc), m_mission_liveness_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_mission_liveness_recv_toc), m_mission_liveness_recv_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_party_list_toc), m_party_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_party_recv_toc), m_party_recv_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_pay_list_toc), m_pay_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_pay_set_toc), m_pay_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_pay_result_toc), m_pay_result_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_pay_duo_toc), m_pay_duo_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_race_info_toc), m_race_info_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_race_award_toc), m_race_award_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_rank_list_toc), m_rank_list_toc.Creator);
		// These register the 20 module 2 types keyed 513 to 532 above.
		ObjectPool.RegisterCreator (typeof (m_role_error_toc), m_role_error_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_prompt_toc), m_role_prompt_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_confirm_toc), m_role_confirm_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_gm_reply_toc), m_role_gm_reply_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_guide_step_toc), m_role_guide_step_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_guide_pad_toc), m_role_guide_pad_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_system_info_toc), m_role_system_info_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_cdkey_toc), m_role_cdkey_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_search_toc), m_role_search_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_view_toc), m_role_view_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_coin_toc), m_role_coin_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_convert_coin_toc), m_role_convert_coin_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_type_toc), m_role_type_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_cnt_toc), m_role_cnt_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_stage_toc), m_role_stage_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_lvxp_toc), m_role_lvxp_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_sync_toc), m_role_sync_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_share_toc), m_role_share_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_vip_toc), m_role_vip_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_role_ex_toc), m_role_ex_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_shop_goods_toc), m_shop_goods_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_shop_buy_toc), m_shop_buy_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_skin_list_toc), m_skin_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_skin_set_toc), m_skin_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_skin_del_toc), m_skin_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_skin_switch_toc), m_skin_switch_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_skin_buy_toc), m_skin_buy_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_list_toc), m_sline_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_set_toc), m_sline_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_intensify_toc), m_sline_intensify_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_slot_toc), m_sline_slot_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_unlock_toc), m_sline_unlock_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_rename_toc), m_sline_rename_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_used_toc), m_sline_used_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_sline_lottery_toc), m_sline_lottery_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_list_toc), m_social_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_set_toc), m_social_set_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_del_toc), m_social_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_hot_toc), m_social_hot_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_notename_toc), m_social_notename_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_atlist_toc), m_social_atlist_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_social_uplist_toc), m_social_uplist_toc.Creator);
		// These register the 15 module 1 types keyed 257 to 271 above.
		ObjectPool.RegisterCreator (typeof (m_system_auth_toc), m_system_auth_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_role_list_toc), m_system_role_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_role_add_toc), m_system_role_add_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_role_del_toc), m_system_role_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_role_recovery_toc), m_system_role_recovery_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_login_toc), m_system_login_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_logout_toc), m_system_logout_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_quit_toc), m_system_quit_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_relogin_toc), m_system_relogin_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_heartbeat_toc), m_system_heartbeat_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_parameter_toc), m_system_parameter_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_report_error_toc), m_system_report_error_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_complaints_toc), m_system_complaints_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_link_step_toc), m_system_link_step_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_system_loss_toc), m_system_loss_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_list_toc), m_team_list_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_info_toc), m_team_info_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_create_toc), m_team_create_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_break_toc), m_team_break_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_add_toc), m_team_add_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_del_toc), m_team_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_kick_toc), m_team_kick_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_invite_toc), m_team_invite_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_invite_notify_toc), m_team_invite_notify_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_team_invite_rsp_toc), m_team_invite_rsp_toc.Creator);
		// These register the 40 module 3 types keyed 769 to 808 above, the last block of
		// registrations.
		ObjectPool.RegisterCreator (typeof (m_vmap_preload_toc), m_vmap_preload_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_enter_toc), m_vmap_enter_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_leave_toc), m_vmap_leave_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_finish_toc), m_vmap_finish_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_move_toc), m_vmap_move_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_path_toc), m_vmap_path_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_sync_pos_toc), m_vmap_sync_pos_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_upd_slice_toc), m_vmap_upd_slice_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_role_toc), m_vmap_set_role_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_monster_toc), m_vmap_set_monster_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_static_toc), m_vmap_set_static_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_static_src_toc), m_vmap_set_static_src_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_tower_toc), m_vmap_set_tower_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_trap_toc), m_vmap_set_trap_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_set_ball_toc), m_vmap_set_ball_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_del_toc), m_vmap_del_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_dead_toc), m_vmap_dead_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_relive_toc), m_vmap_relive_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_pickup_toc), m_vmap_pickup_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_rank_toc), m_vmap_rank_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_ranks_toc), m_vmap_ranks_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_trace_toc), m_vmap_trace_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_score_toc), m_vmap_score_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_join_toc), m_vmap_join_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_lvxp_toc), m_vmap_lvxp_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_intensify_toc), m_vmap_intensify_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_add_buff_toc), m_vmap_add_buff_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_del_buff_toc), m_vmap_del_buff_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_res_toc), m_vmap_res_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_speedup_toc), m_vmap_speedup_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_cmd_toc), m_vmap_cmd_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_progress_toc), m_vmap_progress_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_battle_score_toc), m_vmap_battle_score_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_position_toc), m_vmap_position_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_switch_carrer_toc), m_vmap_switch_carrer_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_msg_toc), m_vmap_msg_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_ball_pickup_toc), m_vmap_ball_pickup_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_ball_notify_toc), m_vmap_ball_notify_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_ball_result_toc), m_vmap_ball_result_toc.Creator);
		ObjectPool.RegisterCreator (typeof (m_vmap_ball_cancel_toc), m_vmap_ball_cancel_toc.Creator);
		// Returns the same dictionary already stored in the field, so the static initializer's
		// assignment changes nothing, and any caller of Init gets the live table, so changes it
		// makes are seen by GetProtocal.
		return protocols;
	}

	// 获得协议
	public static Type GetProtocal (int moduleId, int methodId) {
		// The parentheses matter because C# binds + tighter than <<, so without them this would
		// compute moduleId << (8 + methodId). For moduleId 3 and methodId 40: 768 + 40 = 808,
		// giving m_vmap_ball_cancel_toc. A methodId of 256 or more spills into the next module, so
		// moduleId 2 with methodId 257 also gives 769. An unregistered key makes the Dictionary
		// indexer throw KeyNotFoundException rather than return null.
		return protocols [(moduleId << 8) + methodId];
	}
}
}
