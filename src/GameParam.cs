using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game-wide settings and the flags the scenes pass to each other
/// </summary>
public static class GameParam
{
	/// Steps of the first-run tutorial, in the order they run.
	public enum TutorialState
	{
		NONE,
		START_ANIMATION,
		SHOW_FIRST_TEXT,
		PART_ANIMATION1,
		WAIT_GO_TO_SHOP,
		WAIT_GO_TO_INVENTORY,
		WAIT_EQUIP_TEA,
		WAIT_EQUIP_TEA2,
		WAIT_EQUIP_COFFEE,
		EQUIP_COFFEE_TEXT,
		PART_ANIMATION2,
		SUSPEND_GAME_TEXT,
		FINAL
	}

	public const int MAX_COINS = 9999999;
	public const int MAX_GEMS = 99999;

	/// Button label colours: released and pressed.
	public static readonly Color TEXT_COLOR = new Color( 1f, 1f, 1f, 1f );
	public static readonly Color TEXT_COLOR2 = new Color( 0.7f, 0.7f, 0.7f, 1f );

	public static readonly bool IsCheatBuild = false;

	/// Birthday CG text tag per character index ("" when the character has none).
	/// The lines are the LocalizationText keys ending with the tag.
	public static readonly string[] s_cgBirthdayText = new string[]
	{
		"", "", "BDAYCG_2", "", "", "", "", "BDAYCG_7", "", "",
		"", "", "", "", "", "BDAYCG_15", "", "", "BDAYCG_18", "",
		"", "", "", "", "", "", "", ""
	};

	public static TutorialState CurrentTutorialState = TutorialState.NONE;

	public static bool IsAdsOn = true;
	public static bool IsNewDayNews = false;
	public static bool IsNewDayRewards = false;
	public static bool HasNewTumblrURL = false;
	public static bool IsCheckingInternet = false;
	public static bool IsInternetAvailable = false;

	public static bool WillShowName = false;
	public static bool WillGiveStarterPack = false;
	/// The cafe chooses its visitors again when the game comes back to the foreground.
	public static bool WillReset = true;
	public static bool WillCloseMenu = false;
	public static bool WillCenterToExpansion = false;

	public static bool IsCostumeTutorial = false;
	public static bool IsFromCafe = false;
	public static bool IsFromCollections = false;

	public static List<Character> s_newCGList = new List<Character>();
	public static List<Character> s_newCGListTwo = new List<Character>();
	public static List<Character> s_newNoteList = new List<Character>();

	/// Item (or coffee when s_isCoffeeEquip) being placed in the cafe; -1 = none.
	public static int s_equipItemIndex = -1;
	public static bool s_isCoffeeEquip = false;
	/// Shop entry to return to after placing; -1 = back to the inventory.
	public static int s_shopSelectedIndex = -1;
}
