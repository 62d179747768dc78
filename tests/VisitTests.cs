using System;
using UnityEngine;
using Xunit;
using PRIRORA.Security;

/// The visitors and what they leave, through the host API from Main: the senpai page, the start-up
/// popups (clock, CG, note), the sales and the themes.
[Collection( "Player" )]
public class VisitTests
{
	private const string GAME = "GameScene/Game Root(Clone)/";
	private const string THEME = "ThemeScene/Theme Root(Clone)/MIDDLE_CENTER/";

	private static Cafe _Cafe
	{
		get { return GameManager.Instance.GetCafe; }
	}

	private static int _Coins
	{
		get { return ( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ); }
	}

	private static Character _Char( CharacterManager.CharacterID id )
	{
		return CharacterManager.Instance.GetCharacterFromIndex( ( int )id );
	}

	[Fact]
	public void ClockSetBackShowsItsPopupAndSeatsNobody()
	{
		DateTime recorded = DateTime.Now.AddDays( 2 );
		GameRun.StartInCafe( () =>
		{
			_Cafe.SetItemInArea( 0, _Cafe.ItemList[6] );
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
			DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, recorded.ToString() );
		} );

		Assert.Contains( "你的時鐘自最後一場游戲逆轉了。本游戲將不會更新直到：" + recorded.ToString(), Player.Screen() );
		Assert.Equal( ( int )CharacterManager.CharacterID.NONE, _Cafe.CurrentAreaArray[0].CharacterIndexInArea );
		Assert.Empty( _Cafe.SalesListArea );
	}

	[Fact]
	public void CollectingSalesAddsTheirCoinsOnce()
	{
		string dir = GameRun.StartInCafe( () => _Cafe.SalesListArea.AddRange( new int[] { 30, 40 } ) );
		int coins = _Coins;
		GameRun.Tap( GAME + "LOWER_RIGHT/exclamation/sales button" );
		Assert.Contains( "70 金幣", Player.Screen() );

		GameRun.Tap( "SalesScene/Sales Root(Clone)/MIDDLE_CENTER/collect button" );
		Assert.Null( GameObject.Find( "SalesScene" ) );
		Assert.Equal( coins + 70, _Coins );
		Assert.Empty( _Cafe.SalesListArea );
		Assert.Null( GameObject.Find( GAME + "LOWER_RIGHT/exclamation" ) );

		GameRun.Start( dir );
		Assert.Equal( coins + 70, _Coins );
		Assert.Empty( _Cafe.SalesListArea );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void SeatedCharacterTapOpensItsPageAndLevelFourShowsInteraction()
	{
		// The basketball is the Captain's favourite item: he sits there at every start.
		string dir = GameRun.StartInCafe( () =>
		{
			_Cafe.SetItemInArea( 0, _Cafe.ItemList[43] );
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
		} );
		Assert.Equal( ( int )CharacterManager.CharacterID.BASKETBALL, _Cafe.CurrentAreaArray[0].CharacterIndexInArea );
		Assert.Null( GameObject.Find( GAME + "UPPER_LEFT/interaction button" ) );

		GameRun.Tap( "small1" );
		string screen = Player.Screen();
		Assert.Contains( "title \"籃球隊長學長\"", screen );
		Assert.Contains( "name \"真琴\"", screen );
		Assert.Contains( "探訪次數: 1", screen );
		Assert.Contains( "興趣指數: 2", screen );

		// Back to the cafe, menu closed.
		Player.Back();
		Player.Wait( 1f );
		Assert.Null( GameObject.Find( "SenpaiScene" ) );
		Assert.Null( GameObject.Find( GAME + "menu popup" ) );

		for( int i = 0; i < 3; ++i )
		{
			GameRun.Start( dir );
		}
		Assert.Equal( 4, _Char( CharacterManager.CharacterID.BASKETBALL ).InterestLevel );
		Assert.NotNull( GameObject.Find( GAME + "UPPER_LEFT/interaction button" ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void NewCGAtStartOpensCGEventThenTheNoteAndClearsTheFlags()
	{
		string dir = GameRun.StartInCafe( () =>
		{
			_Char( CharacterManager.CharacterID.NERD ).IsCGNew = true;
			_Char( CharacterManager.CharacterID.SCIENCE ).IsNoteNew = true;
		} );
		string cg = "CGEventScene/CG Event Root(Clone)/MIDDLE_CENTER/";
		Assert.Contains( "有人留了美麗手寫的紙條給你。", Player.Screen() );
		Assert.Null( GameObject.Find( cg + "cg" ) );

		// The CG shows at "<start cg>"; "@" is the senpai's name, "_" the player's.
		GameRun.Tap( cg + "next button" );
		GameRun.Tap( cg + "next button" );
		Assert.Null( GameObject.Find( cg + "cg" ) );
		GameRun.Tap( cg + "next button" );
		Assert.NotNull( GameObject.Find( cg + "cg" ) );
		Assert.Contains( "站在屋頂欄杆前，你看到了泉。", Player.Screen() );
		GameRun.Tap( cg + "next button" );
		Assert.Contains( "Tester. 我一直等著你呢。", Player.Screen() );

		for( int i = 0; i < 20 && GameObject.Find( "CGEventScene" ) != null; ++i )
		{
			GameRun.Tap( cg + "next button" );
		}
		Assert.Null( GameObject.Find( "CGEventScene" ) );
		Assert.False( _Char( CharacterManager.CharacterID.NERD ).IsCGNew );

		// The note follows.
		Assert.Contains( "謝謝你濃鬱的咖啡。", Player.Screen() );
		GameRun.Tap( "NoteEventScene/Note Event Root(Clone)/MIDDLE_CENTER/ok button" );
		Assert.Null( GameObject.Find( "NoteEventScene" ) );

		GameRun.Start( dir );
		Assert.False( _Char( CharacterManager.CharacterID.NERD ).IsCGNew );
		Assert.False( _Char( CharacterManager.CharacterID.SCIENCE ).IsNoteNew );
		Assert.Null( GameObject.Find( "CGEventScene" ) );
		Assert.Null( GameObject.Find( "NoteEventScene" ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void NewSecondCGOfATwoCGCharacterShowsItsOwnLines()
	{
		GameRun.StartInCafe( () => _Char( CharacterManager.CharacterID.CRAMMER ).IsCGNew2 = true );
		Assert.Contains( "一個梳著油頭的帥氣的男孩走進了咖啡廳。", Player.Screen() );
		Player.Back();
		Player.Wait( 1f );
		Assert.Null( GameObject.Find( "CGEventScene" ) );
		Assert.False( _Char( CharacterManager.CharacterID.CRAMMER ).IsCGNew2 );
	}

	[Fact]
	public void ThemeEquipRebuildsTheRoom()
	{
		string dir = GameRun.StartInCafe( () => DataManager.Instance.Save( DataManager.DataID.HasUpgradedCafe, true ) );
		GameRun.Tap( GAME + "UPPER_RIGHT/menu button" );
		GameRun.Tap( "theme button" );

		// Too few coins: refused.
		GameRun.Tap( THEME + "list/5" );
		GameRun.Tap( THEME + "confirm/ok button" );
		Assert.Contains( "不足以購買主題", Player.Screen() );
		Assert.Equal( 0, _Cafe.CafeTheme );
		GameRun.Tap( "GenericScene/Generic Root(Clone)/MIDDLE_CENTER/ok button" );

		DataManager.Instance.IncreaseCoins( 10000 );
		int coins = _Coins;
		GameRun.Tap( THEME + "list/5" );
		GameRun.Tap( THEME + "confirm/ok button" );
		Assert.Null( GameObject.Find( "ThemeScene" ) );
		Assert.Equal( 5, _Cafe.CafeTheme );
		Assert.Equal( coins - GameDatabase.THEME_PRICES[5], _Coins );
		Assert.NotNull( GameObject.Find( "BGRoot" ).transform.FindChild( "Elegant White Day(Clone)" ) );

		// Saved; the cafe's own theme is equipped again without paying.
		GameRun.Start( dir );
		Assert.Equal( 5, _Cafe.CafeTheme );
		GameRun.Tap( GAME + "UPPER_RIGHT/menu button" );
		GameRun.Tap( "theme button" );
		GameRun.Tap( THEME + "list/0" );
		Assert.Equal( 0, _Cafe.CafeTheme );
		Assert.Equal( coins - GameDatabase.THEME_PRICES[5], _Coins );
		Assert.NotNull( GameObject.Find( "BGRoot" ).transform.FindChild( "Cafe Square(Clone)" ) );
		Assert.Empty( Player.Errors );
	}
}
