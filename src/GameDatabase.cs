/*
 * Holds the game's fixed data as static tables and offers a few lookups over them. Character,
 * nickname, item and coffee rows are '|'-joined strings that the instance properties hand out
 * whole and that GetColumn cuts up one field at a time. The costume list is built once by _Head
 * and _Body and then numbered per character and type by _NumberCostumes. s_characterData,
 * s_characterNickNamesData, FAVORITE_ITEMS, CG_SPRITES and CHAR_ANIM each have 28 entries lined up
 * by character index, so a new character needs an entry in every one. Static fields are set up in
 * the order they are written, and CHAR_ANIM depends on that order.
 */
using System.Collections.Generic;

/// <summary>
/// The game data, kept in code: characters, nicknames, costumes, items, coffees, themes and the
/// per-character item animations. Rows are '|'-separated columns, read the way CharacterManager
/// reads them (column 1 first). Names are the Traditional Chinese texts of LocalizationText.
/// </summary>
public class GameDatabase
{
	/// <summary>
	/// One row per character, row position = character index (CharacterManager.CharacterID):
	/// PrefabID name | name | portrait path | name tag path | headgear count and ids |
	/// dome pos x | dome pos y | dome dir x | dome dir y | dome separation | rarity | rare nomination.
	/// </summary>
	private static readonly string[] s_characterData =
	{
		"Nerd_Senpai|泉|||501234|0|0|0|0|0|0|",
		"Young_Senpai|雄學長|||501234|0|0|0|0|0|0|",
		"Lazy_Senpai|蓮學長|||501234|0|0|0|0|0|0|",
		"Art_Club_Senpai|桃矢學長|||501234|0|0|0|0|0|0|",
		"Matsuri_Senpai|啟明學長|||501234|0|0|0|0|0|0|",
		"Science_Lab_Senpai|雷吉學長|||501234|0|0|0|0|0|0|",
		"Gamer_Senpai|瞬學長|||501234|0|0|0|0|0|0|",
		"Gourmet_Club_Senpai|創真學長|||501234|0|0|0|0|0|0|",
		"Delinquent_Senpai|若利學長|||501234|0|0|0|0|0|0|",
		"Basketball_Captain_Senpai|真琴|||501234|0|0|0|0|0|0|",
		"Drama_Club_Senpai|凍季也學長|||501234|0|0|0|0|0|0|",
		"Goat_Senpai|羊咩咩|||501234|0|0|0|0|0|0|",
		"Calligraphy_Club_Senpai|宗次郎學長|||501234|0|0|0|0|0|0|",
		"Butler_Senpai|環學長|||501234|0|0|0|0|0|0|",
		"Student_Council_President_Senpai|徹學長|||501234|0|0|0|0|0|0|",
		"Crammer_Senpai|秀樹學長|||501234|0|0|0|0|0|0|",
		"Idol_Senpai|鈴木學長|||501234|0|0|0|0|0|0|",
		"Rocker_Senpai|大和學長|||501234|0|0|0|0|0|0|",
		"Sensei_Senpai|恭彌老師|||501234|0|0|0|0|0|0|",
		"Childhood_Friend_Senpai|尊學長|||501234|0|0|0|0|0|0|",
		"Infirmary_Sensei|遙老師|||501234|0|0|0|0|0|0|",
		"Playboy_Senpai|尚學長|||501234|0|0|0|0|0|0|",
		"Cupid_Senpai|愛學長|||501234|0|0|0|0|0|0|",
		"Tea_Senpai|日向學長|||501234|0|0|0|0|0|0|",
		"Archery_Senpai|宗介學長|||501234|0|0|0|0|0|0|",
		"Ninja_Senpai|螢學長|||501234|0|0|0|0|0|0|",
		"PartTime_Senpai|打工學長|||3012|0|0|0|0|0|0|",
		"Swimmer_Senpai|游泳社學長|||3012|0|0|0|0|0|0|",
	};

	/// <summary>
	/// One row per character, in the same order: id | nickname 1 | 2 | 3 | 4 (CHARACTERNAME1-4).
	/// </summary>
	private static readonly string[] s_characterNickNamesData =
	{
		"0|泉|泉哥|泉泉|泉",
		"1|雄學長|雄哥|雄雄|雄",
		"2|蓮學長|蓮哥|蓮蓮|蓮兒",
		"3|桃矢學長|桃矢哥|桃|桃矢",
		"4|啟明學長|强哥|啟明哥|啟明",
		"5|雷吉學長|雷吉老師|雷哥|雷吉",
		"6|瞬學長|瞬哥|瞬兒|瞬瞬",
		"7|創真學長|創真哥|創|主厨大師",
		"8|若利學長|若哥|利哥|若利",
		"9|真琴|隊長|琴哥|琴兒",
		"10|凍季也學長|凍季也哥|我的王子|凍季也",
		"11|羊咩咩|咩學長|羊學長|吉祥物哥",
		"12|宗次郎學長|宗次郎兄|宗次郎哥|宗次郎",
		"13|環學長|環兄|環哥|環哥",
		"14|徹學長|徹兄|會長|徹兒",
		"15|秀樹學長|秀|秀兒|秀樹",
		"16|鈴木學長|鈴鈴|鈴木哥|鈴木",
		"17|大和學長|大和哥|和|大和",
		"18|恭彌老師|恭哥|恭哥|恭彌",
		"19|尊學長|尊兄|尊哥|尊兒",
		"20|遙老師|遙哥|遙|醫生",
		"21|尚學長|尚哥|尚尚|寶貝",
		"22|愛學長|愛哥|丘比特愛神|愛",
		"23|日向學長|日哥|日向兄|日向",
		"24|宗介學長|宗哥|宗介哥|宗介",
		"25|螢學長|忍者哥|AD 學長|螢",
		"26|打工學長|打工學長|打工學長|打工學長",
		"27|游泳社學長|游泳社學長|游泳社學長|游泳社學長",
	};

	/// <summary>
	/// One row per shop item, row position = Item.ItemIndex (ITEM1-70):
	/// SpriteID name | name | size (2 = large area) | on a table (1) | price | price in gems (1) or coins (0).
	/// </summary>
	private static readonly string[] s_itemData =
	{
		"Item1|熊娃娃|1|0|100|0",	// 0
		"Item2|躺椅|1|0|100|0",	// 1
		"Item3|吉他|1|1|100|0",	// 2
		"Item4|大鋼琴|1|0|100|0",	// 3
		"Item5|電腦|1|0|100|0",	// 4
		"Item6|花俏茶具|1|1|100|0",	// 5
		"Item7|可愛茶具|1|1|100|0",	// 6
		"Item8|傳統茶具|1|1|100|0",	// 7
		"Item9|白色茶具|1|1|100|0",	// 8
		"Item10|大書櫃|1|0|100|0",	// 9
		"Item11|小書櫃|1|0|100|0",	// 10
		"Item12|軟的單人沙發|1|0|100|0",	// 11
		"Item13|皮革單人沙發|1|0|100|0",	// 12
		"Item14|花邊單人沙發|1|0|100|0",	// 13
		"Item15|L型沙發組|2|0|300|0",	// 14
		"Item16|粉紅色沙發|2|0|300|0",	// 15
		"Item17|咖啡色沙發|2|0|300|0",	// 16
		"Item18|花油畫|1|0|100|0",	// 17
		"Item19|漢子畫|1|0|100|0",	// 18
		"Item20|女人畫像|1|0|100|0",	// 19
		"Item21|巧克力餅乾|1|1|100|0",	// 20
		"Item22|牛奶餅乾|1|1|100|0",	// 21
		"Item23|香草杯子蛋糕|1|1|100|0",	// 22
		"Item24|巧克力杯子蛋糕|1|1|100|0",	// 23
		"Item25|草莓脆餅|1|1|100|0",	// 24
		"Item26|花瓶|1|1|100|0",	// 25
		"Item27|玫瑰花瓶|1|1|100|0",	// 26
		"Item28|盆景|1|1|100|0",	// 27
		"Item29|小桔子樹|1|1|100|0",	// 28
		"Item30|太鼓|1|1|100|0",	// 29
		"Item31|寵物貓|1|0|100|0",	// 30
		"Item32|寵物狗|1|1|100|0",	// 31
		"Item33|花邊桌布|1|1|100|0",	// 32
		"Item34|藍色桌布|1|1|100|0",	// 33
		"Item35|白色桌布|1|1|100|0",	// 34
		"Item36|象棋盤|1|1|100|0",	// 35
		"Item37|冰淇淋機|1|0|100|0",	// 36
		"Item38|點唱機|1|0|100|0",	// 37
		"Item39|口香糖球機|1|0|100|0",	// 38
		"Item40|咖啡色抱枕|1|1|100|0",	// 39
		"Item41|黃色抱枕|1|1|100|0",	// 40
		"Item42|蓬鬆的粉紅色抱枕|1|1|100|0",	// 41
		"Item43|鏡子|1|0|100|0",	// 42
		"Item44|籃球|1|1|100|0",	// 43
		"Item45|南瓜湯|1|1|100|0",	// 44
		"Item46|味增湯|1|1|100|0",	// 45
		"Item47|心形巧克力|1|1|10|1",	// 46
		"Item48|心形餅乾|1|1|10|1",	// 47
		"Item49|心形氣球|1|1|10|1",	// 48
		"Item50|下午茶組|1|1|10|1",	// 49
		"Item51|愛心沙發|2|0|30|1",	// 50
		"Item52|巧克力蛋糕|1|1|10|1",	// 51
		"Item53|白色情人節組|2|1|30|1",	// 52
		"Item54|草泥馬|1|1|10|1",	// 53
		"Item55|巧克力鍋|1|1|10|1",	// 54
		"Item56|一瓶玫瑰花束|1|1|10|1",	// 55
		"Item57|猴子|1|1|10|1",	// 56
		"Item58|香蕉船冰淇淋|1|1|10|1",	// 57
		"Item59|香蕉沙發|2|0|30|1",	// 58
		"Item60|鷄蛋椅|1|0|10|1",	// 59
		"Item61|小鷄座椅|1|0|10|1",	// 60
		"Item62|巧克力兔子|1|1|10|1",	// 61
		"Item63|一籃巧克力蛋|1|1|10|1",	// 62
		"Item64|團子|1|1|10|1",	// 63
		"Item65|櫻花痲薯餅|1|1|10|1",	// 64
		"Item66|豪華盒飯|1|1|10|1",	// 65
		"Item67|茶道|1|1|10|1",	// 66
		"Item68|草叢|1|1|10|1",	// 67
		"Item69|草莓芭菲|1|1|10|1",	// 68
		"Item70|野餐墊與食物|2|0|30|1",	// 69
	};

	/// <summary>
	/// One row per coffee, row position = Coffee.CoffeeIndex (COFFEE1-7; 0 is the free, unlimited
	/// Basic Beans): SpriteID name | name | price in coins | price in gems (1) or coins (0) |
	/// cups in a full machine | coins a cup sells for.
	/// </summary>
	private static readonly string[] s_coffeeData =
	{
		"Basic_Beans|普通咖啡豆|0|0|10|10",
		"Premium_Beans|高級咖啡豆|50|0|10|20",
		"Gourmet_Beans|極品咖啡豆|100|0|10|30",
		"Golden_Beans|黃金咖啡豆|150|0|10|40",
		"Magic_Beans|魔法咖啡豆|200|0|10|50",
		"Mega_Gourmet_Beans|超級極品咖啡豆|250|0|10|60",
		"Mega_Magic_Beans|超級魔法咖啡豆|300|0|10|70",
	};

	/// <summary>
	/// Each character's favourite item (an Item.ItemIndex), chosen from his profile text in
	/// LocalizationText (e.g. Rocker's guitar, Basketball's ball, Ninja's bush).
	/// </summary>
	public static readonly int[] FAVORITE_ITEMS =
	{
		9, 0, 1, 17, 29, 38, 4, 24, 30, 43,
		42, 53, 18, 5, 12, 10, 37, 2, 35, 31,
		8, 55, 50, 66, 63, 67, 69, 68
	};

	/// <summary>
	/// Each character's CG sprites, CG 1 then CG 2 (Character.CGNum). Their texts are the s_cgTexts
	/// CGTEXT1..33 in this order (see GetCGTextTag).
	/// </summary>
	public static readonly SpriteID[][] CG_SPRITES =
	{
		new SpriteID[] { SpriteID.Nerd_Senpai_CG },
		new SpriteID[] { SpriteID.Young_Senpai_CG },
		new SpriteID[] { SpriteID.Lazy_Senpai_CG },
		new SpriteID[] { SpriteID.Art_Club_Senpai_CG },
		new SpriteID[] { SpriteID.Matsuri_Senpai_CG },
		new SpriteID[] { SpriteID.Science_Lab_Senpai_CG },
		new SpriteID[] { SpriteID.Gamer_Senpai_CG },
		new SpriteID[] { SpriteID.Gourmet_Club_Senpai_CG },
		new SpriteID[] { SpriteID.Delinquent_Senpai_CG },
		new SpriteID[] { SpriteID.Basketball_Captain_Senpai_CG },
		new SpriteID[] { SpriteID.Drama_Club_Senpai_CG },
		new SpriteID[] { SpriteID.Goat_Senpai_CG },
		new SpriteID[] { SpriteID.Calligraphy_Club_Senpai_CG },
		new SpriteID[] { SpriteID.Butler_Senpai_CG },
		new SpriteID[] { SpriteID.Student_Council_President_Senpai_CG },
		new SpriteID[] { SpriteID.Crammer_Senpai_CG, SpriteID.Crammer_Senpai_CG2 },
		new SpriteID[] { SpriteID.Idol_Senpai_CG, SpriteID.Idol_Senpai_CG2 },
		new SpriteID[] { SpriteID.Rocker_Senpai_CG, SpriteID.Rocker_Senpai_CG2 },
		new SpriteID[] { SpriteID.Sensei_Senpai_CG, SpriteID.Sensei_Senpai_CG2 },
		new SpriteID[] { SpriteID.Childhood_Friend_Senpai_CG, SpriteID.Childhood_Friend_Senpai_CG2 },
		new SpriteID[] { SpriteID.Sensei_CG, SpriteID.Sensei_CG2 },
		new SpriteID[] { SpriteID.Playboy_CG, SpriteID.Playboy_CG2 },
		new SpriteID[] { SpriteID.Cupid_CG },
		new SpriteID[] { SpriteID.TeaCeremony_CG },
		new SpriteID[] { SpriteID.Archery_CG },
		new SpriteID[] { SpriteID.Ninja_CG },
		new SpriteID[] { },
		new SpriteID[] { },
	};

	/// <summary>
	/// The second-visit CG of the characters that have one (texts SVISITCG_n).
	/// </summary>
	public static readonly Dictionary<int, SpriteID> SECOND_CG_SPRITES = new Dictionary<int, SpriteID>
	{
		{ 3, SpriteID.Art_CG2Visit }, { 9, SpriteID.Basketball_CG2Visit }, { 19, SpriteID.Childhood_CG2Visit },
		{ 23, SpriteID.TeaCeremony_CG2Visit }, { 24, SpriteID.Archery_CG2Visit }, { 25, SpriteID.Ninja_CG2Visit },
	};

	/// <summary>
	/// The birthday CG of the characters that have one (texts GameParam.s_cgBirthdayText).
	/// </summary>
	public static readonly Dictionary<int, SpriteID> BIRTHDAY_CG_SPRITES = new Dictionary<int, SpriteID>
	{
		{ 2, SpriteID.Lazy_Senpai_CG_Birthday }, { 7, SpriteID.Gourmet_Senpai_CG_Birthday },
		{ 15, SpriteID.Crammer_Senpai_CG_Birthday }, { 18, SpriteID.Sensei_Senpai_CG_Birthday },
	};

	/// <summary>
	/// Theme prices in coins (THEME1-12); theme 0 is the expansion of the cafe.
	/// </summary>
	public static readonly int[] THEME_PRICES =
	{
		3000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000, 5000
	};

	/// <summary>
	/// Per character: item index -> animation clip played at that item ("null" plays nothing).
	/// No character-specific item clip is known, so every table is empty and the favourite,
	/// sitting and idle rules of GameScene apply.
	/// </summary>
	public static readonly Dictionary<int, string>[] CHAR_ANIM = _EmptyAnimTables();

	/// <summary>
	/// Chairs and sofas: a character sits on them.
	/// </summary>
	public static readonly List<int> SITTABLE_ITEMS = new List<int> { 1, 11, 12, 13, 14, 15, 16, 50, 58, 59, 60 };

	/// <summary>
	/// Every head gear and outfit: HEAD rows hold { face, special face } per head gear (head gear 0 is
	/// the plain face; 3 is the bunny ears of CharacterHeadGear.HeadID.EYE), BODY rows the outfit
	/// prefab (outfit 0 is the one of the character row).
	/// </summary>
	public static readonly CharacterCostume[] CostumeMasterList = _NumberCostumes( new CharacterCostume[]
		{
			// 0 Nerd
			_Head( 0, SVGAssetID.Nerd_Senpai_FACE ),
			_Head( 0, SVGAssetID.Nerd_Senpai_FACE_BowlHat ),
			_Head( 0, SVGAssetID.Nerd_Senpai_FACE_HairClip ),
			_Head( 0, SVGAssetID.Nerd_Senpai_FACE_BunnyEars ),
			_Head( 0, SVGAssetID.Nerd_Senpai_BeachHead ),
			_Body( 0, PrefabID.Nerd_Senpai ),
			_Body( 0, PrefabID.Nerd_Senpai_Casual1 ),
			_Body( 0, PrefabID.Nerd_Senpai_Hanami ),
			_Body( 0, PrefabID.Nerd_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 0, PrefabID.Nerd_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 1 Young
			_Head( 1, SVGAssetID.Young_Senpai_FACE ),
			_Head( 1, SVGAssetID.Young_Senpai_FACE_PropellerHat ),
			_Head( 1, SVGAssetID.Young_Senpai_FACE_SidePony ),
			_Head( 1, SVGAssetID.Young_Senpai_FACE_BunnyEars ),
			_Head( 1, SVGAssetID.Young_Senpai_BeachHead ),
			_Body( 1, PrefabID.Young_Senpai ),
			_Body( 1, PrefabID.Young_Senpai_Bunny ),
			_Body( 1, PrefabID.Young_Senpai_Casual1 ),
			_Body( 1, PrefabID.Young_Senpai_Hanami ),
			_Body( 1, PrefabID.Young_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 1, PrefabID.Young_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 2 Lazy
			_Head( 2, SVGAssetID.Lazy_Senpai_FACE ),
			_Head( 2, SVGAssetID.Lazy_Senpai_FACE_CatEars ),
			_Head( 2, SVGAssetID.Lazy_Senpai_FACE_Beanie ),
			_Head( 2, SVGAssetID.Lazy_Senpai_FACE_BunnyEars ),
			_Head( 2, SVGAssetID.Lazy_Senpai_BeachHead ),
			_Body( 2, PrefabID.Lazy_Senpai ),
			_Body( 2, PrefabID.Lazy_Senpai_Casual1 ),
			_Body( 2, PrefabID.Lazy_Senpai_LongCoat, CharacterCostume.OutfitType.Cape ),
			_Body( 2, PrefabID.Lazy_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 2, PrefabID.Lazy_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 3 Art
			_Head( 3, SVGAssetID.Art_Club_Senpai_FACE ),
			_Head( 3, SVGAssetID.Art_Club_Senpai_FACE_NoBeret ),
			_Head( 3, SVGAssetID.Art_Club_Senpai_FACE_Beanie ),
			_Head( 3, SVGAssetID.Art_Club_Senpai_FACE_BunnyEars ),
			_Head( 3, SVGAssetID.Art_Senpai_BeachHead ),
			_Body( 3, PrefabID.Art_Club_Senpai ),
			_Body( 3, PrefabID.Art_Club_Senpai_Uniform ),
			_Body( 3, PrefabID.Art_Club_Senpai_Casual1 ),
			_Body( 3, PrefabID.Art_Club_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 3, PrefabID.Art_Club_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 4 Matsuri
			_Head( 4, SVGAssetID.Matsuri_Senpai_FACE ),
			_Head( 4, SVGAssetID.Matsuri_Senpai_FACE_NoHeadBand ),
			_Head( 4, SVGAssetID.Matsuri_Senpai_FACE_HairClip ),
			_Head( 4, SVGAssetID.Matsuri_Senpai_FACE_BunnyEars ),
			_Head( 4, SVGAssetID.Matsuri_Senpai_BeachHead ),
			_Body( 4, PrefabID.Matsuri_Senpai ),
			_Body( 4, PrefabID.Matsuri_Senpai_Uniform ),
			_Body( 4, PrefabID.Matsuri_Senpai_Casual1 ),
			_Body( 4, PrefabID.Matsuri_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 4, PrefabID.Matsuri_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 5 Science
			_Head( 5, SVGAssetID.Science_Lab_Senpai_FACE ),
			_Head( 5, SVGAssetID.Science_Lab_Senpai_FACE_NoGoggles ),
			_Head( 5, SVGAssetID.Science_Lab_Senpai_FACE_Glasses ),
			_Head( 5, SVGAssetID.Science_Lab_Senpai_FACE_BunnyEars ),
			_Head( 5, SVGAssetID.Science_Senpai_BeachHead ),
			_Body( 5, PrefabID.Science_Lab_Senpai ),
			_Body( 5, PrefabID.Science_Lab_Senpai_Uniform ),
			_Body( 5, PrefabID.Science_Lab_Senpai_Casual1 ),
			_Body( 5, PrefabID.Science_Lab_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 5, PrefabID.Science_Lab_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 6 Gamer
			_Head( 6, SVGAssetID.Gamer_Senpai_FACE ),
			_Head( 6, SVGAssetID.Gamer_Senpai_FACE_NoHeadPhones ),
			_Head( 6, SVGAssetID.Gamer_Senpai_FACE_PonyTail ),
			_Head( 6, SVGAssetID.Gamer_Senpai_FACE_BunnyEars ),
			_Head( 6, SVGAssetID.Gamer_Senpai_BeachHead ),
			_Body( 6, PrefabID.Gamer_Senpai ),
			_Body( 6, PrefabID.Gamer_Senpai_Casual1 ),
			_Body( 6, PrefabID.Gamer_Senpai_Hanami ),
			_Body( 6, PrefabID.Gamer_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 6, PrefabID.Gamer_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 7 Gourmet
			_Head( 7, SVGAssetID.Gourmet_Club_Senpai_FACE ),
			_Head( 7, SVGAssetID.Gourmet_Club_Senpai_FACE_NoChefHat ),
			_Head( 7, SVGAssetID.Gourmet_Club_Senpai_FACE_Beret ),
			_Head( 7, SVGAssetID.Gourmet_Club_Senpai_FACE_BunnyEars ),
			_Head( 7, SVGAssetID.Gourmet_Senpai_BeachHead ),
			_Body( 7, PrefabID.Gourmet_Club_Senpai ),
			_Body( 7, PrefabID.Gourmet_Club_Senpai_Apron2, CharacterCostume.OutfitType.Apron ),
			_Body( 7, PrefabID.Gourmet_Club_Senpai_Chef ),
			_Body( 7, PrefabID.Gourmet_Club_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 7, PrefabID.Gourmet_Club_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 8 Delinquent
			_Head( 8, SVGAssetID.Delinquent_Senpai_FACE, SVGAssetID.Delinquent_Senpai_SPECIALFACE ),
			_Head( 8, SVGAssetID.Delinquent_Senpai_FACE_EarPierce, SVGAssetID.Delinquent_Senpai_SPECIALFACE_EarPierce ),
			_Head( 8, SVGAssetID.Delinquent_Senpai_FACE_BaseballCap, SVGAssetID.Delinquent_Senpai_SPECIALFACE_BaseballCap ),
			_Head( 8, SVGAssetID.Delinquent_Senpai_FACE_BunnyEars, SVGAssetID.Delinquent_Senpai_SPECIALFACE_BunnyEars ),
			_Head( 8, SVGAssetID.Delinquent_Senpai_BeachHead, SVGAssetID.Delinquent_Senpai_SPECIALFACE_BeachHead ),
			_Body( 8, PrefabID.Delinquent_Senpai ),
			_Body( 8, PrefabID.Delinquent_Senpai_Chick ),
			_Body( 8, PrefabID.Delinquent_Senpai_Uniform ),
			_Body( 8, PrefabID.Delinquent_Senpai_Suit ),
			_Body( 8, PrefabID.Delinquent_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 8, PrefabID.Delinquent_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 9 Basketball
			_Head( 9, SVGAssetID.Basketball_Captain_Senpai_FACE ),
			_Head( 9, SVGAssetID.Basketball_Captain_Senpai_FACE_BaseballCap ),
			_Head( 9, SVGAssetID.Basketball_Captain_Senpai_FACE_DogEars ),
			_Head( 9, SVGAssetID.Basketball_Captain_Senpai_FACE_BunnyEars ),
			_Head( 9, SVGAssetID.Basketball_Senpai_BeachHead ),
			_Body( 9, PrefabID.Basketball_Captain_Senpai ),
			_Body( 9, PrefabID.Basketball_Captain_Senpai_Uniform ),
			_Body( 9, PrefabID.Basketball_Captain_Senpai_Casual1 ),
			_Body( 9, PrefabID.Basketball_Captain_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 9, PrefabID.Basketball_Captain_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 10 Drama
			_Head( 10, SVGAssetID.Drama_Club_Senpai_FACE ),
			_Head( 10, SVGAssetID.Drama_Club_Senpai_FACE_NoCrown ),
			_Head( 10, SVGAssetID.Drama_Club_Senpai_FACE_PaperBoyCap ),
			_Head( 10, SVGAssetID.Drama_Club_Senpai_FACE_BunnyEars ),
			_Head( 10, SVGAssetID.Drama_Senpai_BeachHead ),
			_Body( 10, PrefabID.Drama_Club_Senpai ),
			_Body( 10, PrefabID.Drama_Club_Senpai_Uniform ),
			_Body( 10, PrefabID.Drama_Club_Senpai_Casual1 ),
			_Body( 10, PrefabID.Drama_Club_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 10, PrefabID.Drama_Club_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 11 Goat
			_Head( 11, SVGAssetID.Goat_Senpai_FACE, SVGAssetID.Goat_Senpai_SPECIALFACE ),
			_Head( 11, SVGAssetID.Goat_Senpai_FACE_FlowerClip, SVGAssetID.Goat_Senpai_SPECIALFACE_FlowerClip ),
			_Head( 11, SVGAssetID.Goat_Senpai_FACE_SweatBand, SVGAssetID.Goat_Senpai_SPECIALFACE_SweatBand ),
			_Head( 11, SVGAssetID.Goat_Senpai_FACE_BunnyEars, SVGAssetID.Goat_Senpai_SPECIALFACE_BunnyEars ),
			_Head( 11, SVGAssetID.Goat_Senpai_BeachHead, SVGAssetID.Goat_Senpai_SPECIALFACE_BeachHead ),
			_Body( 11, PrefabID.Goat_Senpai ),
			_Body( 11, PrefabID.Goat_Senpai_GoatBody ),
			_Body( 11, PrefabID.Goat_Senpai_Casual1 ),
			_Body( 11, PrefabID.Goat_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 11, PrefabID.Goat_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 12 Calligraphy
			_Head( 12, SVGAssetID.Calligraphy_Club_Senpai_FACE ),
			_Head( 12, SVGAssetID.Calligraphy_Club_Senpai_FACE_HairDown ),
			_Head( 12, SVGAssetID.Calligraphy_Club_Senpai_FACE_FlowerHair ),
			_Head( 12, SVGAssetID.Calligraphy_Club_Senpai_FACE_BunnyEars ),
			_Head( 12, SVGAssetID.Calligraphy_Senpai_BeachHead ),
			_Body( 12, PrefabID.Calligraphy_Club_Senpai ),
			_Body( 12, PrefabID.Calligraphy_Club_Senpai_Uniform ),
			_Body( 12, PrefabID.Calligraphy_Club_Senpai_Casual1 ),
			_Body( 12, PrefabID.Calligraphy_Club_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 12, PrefabID.Calligraphy_Club_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 13 Butler
			_Head( 13, SVGAssetID.Butler_Senpai_FACE ),
			_Head( 13, SVGAssetID.Butler_Senpai_FACE_GoldMonocle ),
			_Head( 13, SVGAssetID.Butler_Senpai_FACE_TopHat ),
			_Head( 13, SVGAssetID.Butler_Senpai_FACE_BunnyEars ),
			_Head( 13, SVGAssetID.Butler_Senpai_BeachHead ),
			_Body( 13, PrefabID.Butler_Senpai ),
			_Body( 13, PrefabID.Butler_Senpai_Uniform ),
			_Body( 13, PrefabID.Butler_Senpai_Casual1 ),
			_Body( 13, PrefabID.Butler_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 13, PrefabID.Butler_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 14 Council
			_Head( 14, SVGAssetID.Student_Council_President_Senpai_FACE ),
			_Head( 14, SVGAssetID.Student_Council_President_Senpai_FACE_CatEars ),
			_Head( 14, SVGAssetID.Student_Council_President_Senpai_FACE_NoGlasses ),
			_Head( 14, SVGAssetID.Student_Council_President_Senpai_FACE_BunnyEars ),
			_Head( 14, SVGAssetID.Council_Senpai_BeachHead ),
			_Body( 14, PrefabID.Student_Council_President_Senpai ),
			_Body( 14, PrefabID.Student_Council_President_Senpai_Casual1 ),
			_Body( 14, PrefabID.Student_Council_President_Senpai_Fencing ),
			_Body( 14, PrefabID.Student_Council_President_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 14, PrefabID.Student_Council_President_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 15 Crammer
			_Head( 15, SVGAssetID.Crammer_Senpai_FACE, SVGAssetID.Crammer_Senpai_SPECIALFACE ),
			_Head( 15, SVGAssetID.Crammer_Senpai_FACE_ExtraFocusMode, SVGAssetID.Crammer_Senpai_SPECIALFACE_ExtraFocusMode ),
			_Head( 15, SVGAssetID.Crammer_Senpai_FACE_ThickRimmedGlasses, SVGAssetID.Crammer_Senpai_SPECIALFACE_ThickRimmedGlasses ),
			_Head( 15, SVGAssetID.Crammer_Senpai_FACE_BunnyEars, SVGAssetID.Crammer_Senpai_SPECIALFACE_BunnyEars ),
			_Head( 15, SVGAssetID.Crammer_Senpai_BeachHead, SVGAssetID.Crammer_Senpai_SPECIALFACE_BeachHead ),
			_Body( 15, PrefabID.Crammer_Senpai ),
			_Body( 15, PrefabID.Crammer_Senpai_Suit ),
			_Body( 15, PrefabID.Crammer_Senpai_Sweater ),
			_Body( 15, PrefabID.Crammer_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 15, PrefabID.Crammer_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 16 Idol
			_Head( 16, SVGAssetID.Idol_Senpai_FACE ),
			_Head( 16, SVGAssetID.Idol_Senpai_FACE_DisguisedMode ),
			_Head( 16, SVGAssetID.Idol_Senpai_FACE_Beanie ),
			_Head( 16, SVGAssetID.Idol_Senpai_FACE_BunnyEars ),
			_Head( 16, SVGAssetID.Idol_Senpai_BeachHead ),
			_Body( 16, PrefabID.Idol_Senpai ),
			_Body( 16, PrefabID.Idol_Senpai_Uniform ),
			_Body( 16, PrefabID.Idol_Senpai_Casual1 ),
			_Body( 16, PrefabID.Idol_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 16, PrefabID.Idol_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 17 Rocker
			_Head( 17, SVGAssetID.Rocker_Senpai_FACE ),
			_Head( 17, SVGAssetID.Rocker_Senpai_FACE_Bonnet ),
			_Head( 17, SVGAssetID.Rocker_Senpai_FACE_HairDown ),
			_Head( 17, SVGAssetID.Rocker_Senpai_FACE_BunnyEars ),
			_Head( 17, SVGAssetID.Rocker_Senpai_BeachHead ),
			_Body( 17, PrefabID.Rocker_Senpai ),
			_Body( 17, PrefabID.Rocker_Senpai_Casual1 ),
			_Body( 17, PrefabID.Rocker_Senpai_Uniform ),
			_Body( 17, PrefabID.Rocker_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 17, PrefabID.Rocker_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 18 Sensei
			_Head( 18, SVGAssetID.Sensei_Senpai_FACE ),
			_Head( 18, SVGAssetID.Sensei_Senpai_FACE_CatEars ),
			_Head( 18, SVGAssetID.Sensei_Senpai_FACE_Glasses ),
			_Head( 18, SVGAssetID.Sensei_Senpai_FACE_BunnyEars ),
			_Head( 18, SVGAssetID.Sensei_Senpai_BeachHead ),
			_Body( 18, PrefabID.Sensei_Senpai ),
			_Body( 18, PrefabID.Sensei_Senpai_Barista, CharacterCostume.OutfitType.Apron ),
			_Body( 18, PrefabID.Sensei_Senpai_Casual1 ),
			_Body( 18, PrefabID.Sensei_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 18, PrefabID.Sensei_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 19 Childhood
			_Head( 19, SVGAssetID.Childhood_Friend_Senpai_FACE ),
			_Head( 19, SVGAssetID.Childhood_Friend_Senpai_FACE_PaperBoyCap ),
			_Head( 19, SVGAssetID.Childhood_Friend_Senpai_FACE_DogEars ),
			_Head( 19, SVGAssetID.Childhood_Friend_Senpai_FACE_BunnyEars ),
			_Head( 19, SVGAssetID.Childhood_Senpai_BeachHead ),
			_Body( 19, PrefabID.Childhood_Friend_Senpai ),
			_Body( 19, PrefabID.Childhood_Friend_Senpai_Casual1 ),
			_Body( 19, PrefabID.Childhood_Friend_Senpai_Hanami ),
			_Body( 19, PrefabID.Childhood_Friend_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 19, PrefabID.Childhood_Friend_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 20 Infirmary
			_Head( 20, SVGAssetID.Infirmary_Sensei_FACE ),
			_Head( 20, SVGAssetID.Infirmary_Sensei_FACE_NurseCap ),
			_Head( 20, SVGAssetID.Infirmary_Sensei_FACE_SunHat ),
			_Head( 20, SVGAssetID.Infirmary_Sensei_FACE_BunnyEars ),
			_Head( 20, SVGAssetID.Infirmary_Senpai_BeachHead ),
			_Body( 20, PrefabID.Infirmary_Sensei ),
			_Body( 20, PrefabID.Infirmary_Sensei_Casual1 ),
			_Body( 20, PrefabID.Infirmary_Sensei_Doctor ),
			_Body( 20, PrefabID.Infirmary_Sensei_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 20, PrefabID.Infirmary_Sensei_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 21 Playboy
			_Head( 21, SVGAssetID.Playboy_Senpai_FACE ),
			_Head( 21, SVGAssetID.Playboy_Senpai_FACE_PonyTail ),
			_Head( 21, SVGAssetID.Playboy_Senpai_FACE_FlowerBand ),
			_Head( 21, SVGAssetID.Playboy_Senpai_FACE_BunnyEars ),
			_Head( 21, SVGAssetID.Playboy_Senpai_BeachHead ),
			_Body( 21, PrefabID.Playboy_Senpai ),
			_Body( 21, PrefabID.Playboy_Senpai_Casual1 ),
			_Body( 21, PrefabID.Playboy_Senpai_Suit ),
			_Body( 21, PrefabID.Playboy_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 21, PrefabID.Playboy_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 22 Cupid
			_Head( 22, SVGAssetID.Cupid_Senpai_FACE ),
			_Head( 22, SVGAssetID.Cupid_Senpai_FACE_WingsHeadBand ),
			_Head( 22, SVGAssetID.Cupid_Senpai_FACE_FlowerCrown ),
			_Head( 22, SVGAssetID.Cupid_Senpai_FACE_BunnyEars ),
			_Head( 22, SVGAssetID.Cupid_Senpai_BeachHead ),
			_Body( 22, PrefabID.Cupid_Senpai ),
			_Body( 22, PrefabID.Cupid_Senpai_Casual1 ),
			_Body( 22, PrefabID.Cupid_Senpai_Suit ),
			_Body( 22, PrefabID.Cupid_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 22, PrefabID.Cupid_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 23 Tea
			_Head( 23, SVGAssetID.Tea_Senpai_FACE ),
			_Head( 23, SVGAssetID.Tea_Senpai_OniMask ),
			_Head( 23, SVGAssetID.Tea_Senpai_Ornament ),
			_Head( 23, SVGAssetID.Tea_Senpai_BunnyEars ),
			_Head( 23, SVGAssetID.Tea_Senpai_BeachHead ),
			_Body( 23, PrefabID.Tea_Senpai ),
			_Body( 23, PrefabID.Tea_Senpai_Casual ),
			_Body( 23, PrefabID.Tea_Senpai_Uniform ),
			_Body( 23, PrefabID.TeaCeremony_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 23, PrefabID.TeaCeremony_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 24 Archery
			_Head( 24, SVGAssetID.Archery_Senpai_FACE ),
			_Head( 24, SVGAssetID.Archery_Senpai_Circlet ),
			_Head( 24, SVGAssetID.Archery_Senpai_Glasses ),
			_Head( 24, SVGAssetID.Archery_Senpai_BunnyEars ),
			_Head( 24, SVGAssetID.Archery_Senpai_BeachHead ),
			_Body( 24, PrefabID.Archery_Senpai ),
			_Body( 24, PrefabID.Archery_Senpai_Casual ),
			_Body( 24, PrefabID.Archery_Senpai_Uniform ),
			_Body( 24, PrefabID.Archery_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 24, PrefabID.Archery_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 25 Ninja
			_Head( 25, SVGAssetID.Ninja_Senpai_FACE ),
			_Head( 25, SVGAssetID.Ninja_Senpai_NoMask ),
			_Head( 25, SVGAssetID.Ninja_Senpai_KitsuneMask ),
			_Head( 25, SVGAssetID.Ninja_Senpai_BunnyEars ),
			_Head( 25, SVGAssetID.Ninja_Senpai_BeachHead ),
			_Body( 25, PrefabID.Ninja_Senpai ),
			_Body( 25, PrefabID.Ninja_Senpai_Casual ),
			_Body( 25, PrefabID.Ninja_Senpai_Uniform ),
			_Body( 25, PrefabID.Ninja_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			_Body( 25, PrefabID.Ninja_Senpai_BeachOutfit_2, CharacterCostume.OutfitType.ShortTorso ),
			// 26 PartTime
			_Head( 26, SVGAssetID.PartTime_Senpai_FACE ),
			_Head( 26, SVGAssetID.PartTime_Senpai_BeachHead ),
			_Head( 26, SVGAssetID.PartTime__Senpai_BunnyEars ),
			_Body( 26, PrefabID.PartTime_Senpai ),
			_Body( 26, PrefabID.PartTime_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
			// 27 Swimmer
			_Head( 27, SVGAssetID.SwimClub_Senpai_FACE ),
			_Head( 27, SVGAssetID.SwimClub_Senpai_BeachHead ),
			_Head( 27, SVGAssetID.SwimClub_Senpai_BunnyEars ),
			_Body( 27, PrefabID.Swimmer_Senpai ),
			_Body( 27, PrefabID.Swimmer_Senpai_BeachOutfit_1, CharacterCostume.OutfitType.ShortTorso ),
		} );

	/// <summary>
	/// Theme numbers that IsThemeReversed looks up. Any theme not listed counts as not reversed,
	/// including theme 0, the expansion.
	/// </summary>
	private static readonly List<int> s_reversedThemes = new List<int> { 1, 4, 5, 6, 10, 11 };

	/// <summary>
	/// Returns the shared static array itself, not a copy. readonly only fixes the field, so
	/// writing into an element of the returned array changes that row for every GameDatabase
	/// instance and every later reader.
	/// </summary>
	public string[] CharacterData
	{
		get { return s_characterData; }
	}

	/// <summary>
	/// Returns the same kind of shared array as CharacterData. Row n is character n, and its first
	/// column repeats n as text.
	/// </summary>
	public string[] CharacterNickNamesData
	{
		get { return s_characterNickNamesData; }
	}

	/// <summary>
	/// Returns the same kind of shared array. A row's position is its item index, and
	/// FAVORITE_ITEMS, SITTABLE_ITEMS and CHAR_ANIM keys hold these positions, so inserting a row
	/// in the middle shifts every later item out from under them.
	/// </summary>
	public string[] ItemData
	{
		get { return s_itemData; }
	}

	/// <summary>
	/// Returns the same kind of shared array. Row position is the coffee index, so the free Basic
	/// Beans must stay in row 0.
	/// </summary>
	public string[] CoffeeData
	{
		get { return s_coffeeData; }
	}

	/// <summary>
	/// Themes whose cafe has coffee machine 0 on the right (GameScene swaps the machines for these).
	/// </summary>
	public static bool IsThemeReversed( int theme )
	{
		// List.Contains walks the six entries on each call. For example, theme 4 gives true and
		// theme 2 gives false, as does any number outside the theme range.
		return s_reversedThemes.Contains( theme );
	}

	/// <summary>
	/// The s_cgTexts tag of a character's CG 1 (cgIndex 0) or CG 2: CGTEXT1..33 follow CG_SPRITES.
	/// </summary>
	public static string GetCGTextTag( int charIndex, int cgIndex )
	{
		// Starts with cgIndex + 1 because the tags count from 1 while cgIndex counts from 0.
		int number = cgIndex + 1;
		// Adds the CG count of every character before this one. Example: charIndex 16, cgIndex 1.
		// Characters 0-14 have one CG each (15 in all) and character 15 has two (17 in all), so
		// number = 2 + 17 = 19 and the tag is CGTEXT19.
		for( int i = 0; i < charIndex; ++i )
		{
			// The empty arrays of characters 26 and 27 add nothing. A charIndex above
			// CG_SPRITES.Length makes this indexing throw IndexOutOfRangeException, while a
			// negative charIndex skips the loop.
			number += CG_SPRITES[i].Length;
		}
		// cgIndex is not checked against the character's own CG count. With cgIndex 0, charIndex
		// 26 yields CGTEXT34 and charIndex 27 yields CGTEXT34 as well.
		return "CGTEXT" + number;
	}

	/// <summary>
	/// A character's LocalizationText.s_charInfo text ("" for the characters without one): 7 texts per
	/// character, field 1 CHARACTERTITLE, 2 CHARACTERDESC, 3-6 CHARACTERNAME1-4, 7 CHARACTERNOTE.
	/// </summary>
	public static string GetCharInfo( int charIndex, int field, string key )
	{
		// Receives the stored text array when the key is present.
		string[] text;
		// The integer sum is formed first and then joined with key as text: charIndex 2 and field
		// 3 give 2 * 7 + 3 = 17, so the lookup is "17" followed by key. Each character owns seven
		// numbers, so field 0 of character 3 gives 21, the same as field 7 of character 2.
		if( LocalizationText.s_charInfo.TryGetValue( ( charIndex * 7 + field ) + key, out text ) )
		{
			// Returns the second element of the stored array. An entry holding fewer than two
			// elements would throw IndexOutOfRangeException here.
			return text[1];
		}
		// A missing key is not an error. The caller gets an empty string and cannot tell it apart
		// from a stored empty text.
		return string.Empty;
	}

	/// <summary>
	/// Column colNum (1-based) of a row.
	/// </summary>
	public static string GetColumn( int colNum, string row )
	{
		// Splits the whole row again on every call, so reading several fields of one row repeats
		// the work, and a null row throws NullReferenceException. Empty fields survive the split:
		// a character row has empty columns 3 and 4, plus a 12th empty column after its trailing
		// '|'.
		string[] columns = row.Split( '|' );
		// colNum is 1-based, so 0 and negative numbers are out of range just like numbers past the
		// last column.
		if( colNum < 1 || colNum > columns.Length )
		{
			// Out-of-range input gives an empty string rather than an exception. This is the same
			// value an empty field gives, so the two cases look alike to the caller.
			return string.Empty;
		}
		// Example: colNum 5 of item row 14 (Item15) gives "300", its price. The caller still has
		// to parse the text as a number.
		return columns[colNum - 1];
	}

	/// <summary>
	/// A head gear; without a special face the face serves for both.
	/// </summary>
	private static CharacterCostume _Head( int charIndex, SVGAssetID face, SVGAssetID? specialFace = null )
	{
		// Both faces go into a two-element array, face first, so index 1 is always filled: without
		// a special face it repeats face. The prefab slot gets default(PrefabID), the enum's zero
		// value, because a head row has no prefab.
		return new CharacterCostume( charIndex, CharacterCostume.Types.HEAD,
			new SVGAssetID[] { face, specialFace ?? face }, default( PrefabID ), CharacterCostume.OutfitType.Normal );
	}

	/// <summary>
	/// Builds a BODY row: the outfit prefab, with Normal as the outfit type unless the row passes
	/// ShortTorso, Cape or Apron.
	/// </summary>
	private static CharacterCostume _Body( int charIndex, PrefabID body,
		CharacterCostume.OutfitType outfitType = CharacterCostume.OutfitType.Normal )
	{
		// Body rows carry a null face array, so reading faces from a BODY costume finds null.
		return new CharacterCostume( charIndex, CharacterCostume.Types.BODY, null, body, outfitType );
	}

	/// <summary>
	/// Gives each costume its place among the character's costumes of its type.
	/// </summary>
	private static CharacterCostume[] _NumberCostumes( CharacterCostume[] costumes )
	{
		// Counts the costumes seen so far for each pair of character and type, keyed by text built
		// from the two.
		Dictionary<string, int> counts = new Dictionary<string, int>();
		// Runs in list order, so each number is the costume's position among earlier rows of the
		// same character and type. Reordering or inserting a row renumbers every later row of that
		// pair.
		foreach( CharacterCostume costume in costumes )
		{
			// The "/" joins character index and type into one key, so character 0's head rows
			// share one counter and its body rows another.
			string key = costume.CharacterIndex + "/" + costume.CostumeType;
			int count = 0;
			// TryGetValue leaves count at 0 for a key not seen yet, so each character's first head
			// and first body both get 0.
			counts.TryGetValue( key, out count );
			// Writes the number into the costume object itself. Trace for character 1: its five
			// HEAD rows get 0-4 and its six BODY rows get 0-5, whatever the other characters hold.
			costume.CostumeCharacterIndex = count;
			// Rows need not be grouped. A costume placed elsewhere in the list would still
			// continue its own character's count.
			counts[key] = count + 1;
		}
		// Returns the same array it was given, now numbered, and that array becomes
		// CostumeMasterList.
		return costumes;
	}

	/// <summary>
	/// Called from the CHAR_ANIM initializer, and reads s_characterData. Static initializers run in
	/// textual order, and that field is written above CHAR_ANIM. If CHAR_ANIM were moved above it,
	/// s_characterData would still be null here and the type initializer would fail.
	/// </summary>
	private static Dictionary<int, string>[] _EmptyAnimTables()
	{
		// Makes one table per character row, 28 in all, so CHAR_ANIM[charIndex] exists for every
		// character index and a new character row adds a table automatically.
		Dictionary<int, string>[] tables = new Dictionary<int, string>[s_characterData.Length];
		for( int i = 0; i < tables.Length; ++i )
		{
			// Gives each slot its own dictionary. Sharing one instance would make a clip added for
			// one character show up for all of them.
			tables[i] = new Dictionary<int, string>();
		}
		return tables;
	}
}
