/// <summary>
/// Holds the names of sound clips as public static strings that callers pass to SoundManager's Play
/// methods. Most values are bare file names, and the folder comes from whichever method receives
/// them, so one value such as "click", "spin2" or "bonus_get" can resolve to different clips under
/// different folders. datingBackgorund already includes its folder, unlike the rest.
/// slots_bg_pirate is a property rather than a field, so its path is rebuilt from
/// PlayerGlobalData.GetGameIndex(-1) on every read. The fields are not readonly, so any code can
/// reassign them at runtime.
/// </summary>
public class SoundType
{
	public static string slots_bg_pirate
	{
		get
		{
			return "level/" + PlayerGlobalData.GetGameIndex(-1) + "/background";
		}
	}

	public static string datingBackgorund = "Sound/Common/datingbackground";

	public static string collect_now = "collect_now";

	public static string click = "click";

	public static string rulerBackToGame = "back";

	public static string bet_low = "bet_low";

	public static string bet_max = "bet_max";

	public static string bet_raise = "bet_raise";

	public static string class_background = "bgm";

	public static string class_bigwin = "bigwin";

	public static string hour_coins = "hour_coins";

	public static string reel_stop = "reel_stop";

	public static string respin = "respin";

	public static string spin1 = "spin1";

	public static string spin2 = "spin2";

	public static string spin3 = "spin3";

	public static string spin6 = "spin6";

	public static string smallwin = "win";

	public static string slots_of5akind = "5ofkind";

	public static string slots_back_game = "back_game";

	public static string slots_button_spin = "button_spin";

	public static string slots_big_win = "big_win";

	public static string slots_bonus_get = "bonus_get";

	public static string slots_chest_open = "chest_open";

	public static string slots_click_sound = "click";

	public static string slots_double_flip = "double_flip";

	public static string slots_double_win = "doublewin";

	public static string slots_double_lost = "double_lost";

	public static string slots_fly = "fly";

	public static string slots_free_spin = "free_spin";

	public static string slots_gem_get = "gem_get";

	public static string slots_get_chest = "get_chest";

	public static string slots_level_up = "level_up";

	public static string slots_puzzle = "puzzle";

	public static string slots_puzzle_click = "puzzle_click";

	public static string slots_reel_stop = "reel_stop";

	public static string slots_wild3 = "3wild";

	public static string slots_light = "light";

	public static string slots_puzzle_comp = "puzzle_comp";

	public static string slots_quick_roll = "quick_roll";

	public static string slots_spin2 = "spin2";

	public static string slots_Bigwin2 = "big_win2";

	public static string slots_light_off = "light_off";

	public static string slots_light_on = "light_on";

	public static string slots_start_atuospin = "auto_active";

	public static string slots_card_flip = "card_flip";

	public static string videopuker_background = string.Empty;

	public static string card_flip = "card_flip";

	public static string typeWriter = "type";

	public static string clickBet1 = "bet";

	public static string clickBet5 = "bet5";

	public static string hold_card = "hold_card";

	public static string may_win = "may_win";

	public static string win = "win";

	public static string mega_win = "mega_win";

	public static string big_win = "big_win";

	public static string super_win = "super_win";

	public static string double_win = "double_win_";

	public static string freeride = "freeride";

	public static string multi_level = "multi_level";

	public static string bingo_backgorund = "backgorund";

	public static string go321 = "321go";

	public static string add_time = "add_time";

	public static string bad_daub = "bad_daub";

	public static string bonus_get = "bonus_get";

	public static string close_menu = "close_menu";

	public static string daub = "daub";

	public static string daub_coin = "daub_coin";

	public static string daub_events = "daub_events";

	public static string daub_xp = "daub_xp";

	public static string daub_chest = "daub_chest";

	public static string daub_wrong = "daub_wrong";

	public static string gem_move = "gem_move";

	public static string last15 = "last15";

	public static string last10_1 = "last10_1";

	public static string last10_2 = "last10_2";

	public static string next_ball = "next_ball";

	public static string open_chest = "open_chest";

	public static string powerup_charge = "powerup_charge";

	public static string powerup_use = "powerup_use";

	public static string ready_go = "ready_go";

	public static string rocket = "rocket";

	public static string round_over = "round_over";

	public static string cooldown = "cooldown";

	public static string level_up = "level_up";

	public static string bingo = "bingo";
}
