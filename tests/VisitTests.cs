/*
 * Starts the game through GameRun with set-up actions on the save, then checks what a start and
 * the player's taps produce: the clock-back popup, collecting sales once, a seated visitor's page
 * and interest level, the CG-then-note chain, and a bought theme. Several tests restart on the
 * same directory to check that the result was saved.
 */
using System;
using UnityEngine;
using Xunit;

/// What the visits leave, through the host API from Main: the senpai page, the
/// start-up popups (clock, CG, note), the sales and the themes.
[Collection( "Player" )]
public class VisitTests
{
	/// <summary>
	/// Prefix of the cafe scene's object paths passed to GameObject.Find.
	/// </summary>
	private const string GAME = "GameScene/Game Root(Clone)/";

	private static Cafe _Cafe
	{
		get { return GameManager.Instance.GetCafe; }
	}

	private static Character _Char( int index )
	{
		return CharacterManager.Instance.GetCharacterFromIndex( index );
	}

	[Fact]
	public void ClockSetBackShowsItsPopup()
	{
		// A recorded date two days ahead of now reads as a clock turned back; the expected popup
		// ends with that date in the same ToString format.
		DateTime recorded = DateTime.Now.AddDays( 2 );
		GameRun.StartInCafe( () =>
			DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, recorded.ToString() ) );

		Assert.Contains( "你的時鐘自最後一場游戲逆轉了。本游戲將不會更新直到：" + recorded.ToString(), Player.Screen() );
	}

	[Fact]
	public void CollectingSalesAddsTheirCoinsOnce()
	{
		// Two pending sales of 30 and 40 coins, so collecting should add 30 + 40 = 70.
		string dir = GameRun.StartInCafe( () => _Cafe.SalesListArea.AddRange( new int[] { 30, 40 } ) );
		int coins = GameRun.Coins();
		GameRun.Tap( "GameScene/Game Root(Clone)/LOWER_RIGHT/exclamation/sales button" );
		Assert.Contains( "70 金幣", Player.Screen() );

		GameRun.Tap( "SalesScene/Sales Root(Clone)/MIDDLE_CENTER/collect button" );
		// The restart below checks that the added coins and the emptied list were saved, and that
		// nothing is paid a second time.
		Assert.Null( GameObject.Find( "SalesScene" ) );
		Assert.Equal( coins + 70, GameRun.Coins() );
		Assert.Empty( _Cafe.SalesListArea );

		GameRun.Start( dir );
		Assert.Equal( coins + 70, GameRun.Coins() );
		Assert.Empty( _Cafe.SalesListArea );
	}

	[Fact]
	public void SeatedCharacterTapOpensItsPageAndLevelFourShowsInteraction()
	{
		// The basketball is the Captain's favourite item: he sits there at every start.
		string dir = GameRun.StartInCafe( () =>
		{
			// Item 43 with a cup in machine 0 seats the Captain; tapping "small1" opens his page
			// at interest 2 after this first start.
			_Cafe.SetItemInArea( 0, _Cafe.ItemList[43] );
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
		} );
		Assert.Null( GameObject.Find( GAME + "UPPER_LEFT/interaction button" ) );
		GameRun.Tap( "small1" );
		Assert.IsType<SenpaiScene>( SceneManager.Instance.CurrentScene );
		string screen = Player.Screen();
		Assert.Contains( "title \"籃球隊長學長\"", screen );
		Assert.Contains( "name \"真琴\"", screen );
		Assert.Contains( "興趣指數: 2", screen );

		// Three more starts take him from 2 to 4, and the interaction button, absent at 2, is then
		// present.
		for( int i = 0; i < 3; ++i )
		{
			GameRun.Start( dir );
		}
		Assert.Equal( 4, _Char( ( int )CharacterManager.CharacterID.BASKETBALL ).InterestLevel );
		Assert.NotNull( GameObject.Find( GAME + "UPPER_LEFT/interaction button" ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void NewCGAtStartOpensCGEventThenTheNoteAndClearsTheFlags()
	{
		// 0 is the nerd, 5 the science senpai.
		string dir = GameRun.StartInCafe( () =>
		{
			_Char( 0 ).IsCGNew = true;
			_Char( 5 ).IsNoteNew = true;
		} );
		Assert.IsType<CGEventScene>( SceneManager.Instance.CurrentScene );
		Assert.Contains( "有人留了美麗手寫的紙條給你。", Player.Screen() );
		// At most 20 taps, so a scene that never closes fails the assertions below instead of
		// looping forever.
		for( int i = 0; i < 20 && GameObject.Find( "CGEventScene" ) != null; ++i )
		{
			GameRun.Tap( "CGEventScene/CG Event Root(Clone)/MIDDLE_CENTER/next button" );
		}

		Assert.IsType<NoteEventScene>( SceneManager.Instance.CurrentScene );
		Assert.Contains( "謝謝你濃鬱的咖啡。", Player.Screen() );
		GameRun.Tap( "NoteEventScene/Note Event Root(Clone)/MIDDLE_CENTER/ok button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );

		// After the restart, neither flag is set and no event opens again.
		GameRun.Start( dir );
		Assert.False( _Char( 0 ).IsCGNew );
		Assert.False( _Char( 5 ).IsNoteNew );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void ThemeEquipRebuildsTheRoom()
	{
		string dir = GameRun.StartInCafe( () =>
		{
			DataManager.Instance.Save( DataManager.DataID.HasUpgradedCafe, true );
			DataManager.Instance.IncreaseCoins( 10000 );
		} );
		int coins = GameRun.Coins();
		GameRun.Tap( "menu button" );
		GameRun.Tap( "theme button" );
		// List entry 5 is the theme bought; its cost is checked against THEME_PRICES[5] below.
		GameRun.Tap( "ThemeScene/Theme Root(Clone)/MIDDLE_CENTER/list/5" );
		GameRun.Tap( "ThemeScene/Theme Root(Clone)/MIDDLE_CENTER/confirm/ok button" );

		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Equal( coins - GameDatabase.THEME_PRICES[5], GameRun.Coins() );
		Assert.NotNull( GameObject.Find( "BGRoot" ).transform.FindChild( "Elegant White Day(Clone)" ) );
		GameRun.Start( dir );
		Assert.Equal( 5, _Cafe.CafeTheme );
		Assert.Empty( Player.Errors );
	}
}
