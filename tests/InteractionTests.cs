using System;
using System.IO;
using UnityEngine;
using Xunit;

/// The interactions, from the cafe as a player reaches them: the Basketball Captain (his favourite item
/// seated, one visit a start) at interest level 4, the interaction button, the list, his scene.
[Collection( "Player" )]
public class InteractionTests
{
	private const int CAPTAIN = ( int )CharacterManager.CharacterID.BASKETBALL;
	private static string s_template;

	/// <summary>
	/// Starts on a copy of a save whose captain is at interest level 4, seated (each start is a new
	/// visit), with the interaction tutorial done, and waits in the cafe.
	/// </summary>
	private static string _StartInCafe()
	{
		if( s_template == null )
		{
			string template = GameRun.NewDataDir();
			GameRun.StartInCafe( () =>
			{
				Cafe cafe = GameManager.Instance.GetCafe;
				cafe.SetItemInArea( 1, cafe.ItemList[43] );
				cafe.SetCoffee( cafe.CoffeeList[0], 0 );
				DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_DONE_INTERACTION_TUTORIAL, true );
			}, template );
			GameRun.Start( template );
			GameRun.Start( template );
			s_template = template;
		}
		string dir = GameRun.NewDataDir();
		Directory.CreateDirectory( dir );
		foreach( string file in Directory.GetFiles( s_template ) )
		{
			File.Copy( file, Path.Combine( dir, Path.GetFileName( file ) ) );
		}
		GameRun.Start( dir );
		// The new CGs of the visits show first.
		for( int i = 0; i < 10 && !( SceneManager.Instance.CurrentScene is GameScene ); ++i )
		{
			Player.Back();
			Player.Wait( 1f );
		}
		Assert.Equal( 4, CharacterManager.Instance.GetCharacterFromIndex( CAPTAIN ).InterestLevel );
		return dir;
	}

	private static void _OpenInteraction()
	{
		GameRun.Tap( "interaction button" );
		GameRun.Tap( "Interaction HUD Root(Clone)/MIDDLE_CENTER/list/0" );
		Assert.NotNull( InteractionsScene.Instance );
		Assert.Same( InteractionsScene.Instance, SceneManager.Instance.CurrentScene );
	}

	/// <summary>
	/// The path of the heart to rub, or null when none shows.
	/// </summary>
	private static string _ActiveHeart()
	{
		foreach( Transform heart in InteractionsScene.Instance.Root.transform.FindChild( "Interaction Root(Clone)/MIDDLE_CENTER/hearts_root" ) )
		{
			if( heart.gameObject.activeSelf )
			{
				return "hearts_root/" + heart.name;
			}
		}
		return null;
	}

	private static void _RubSegment()
	{
		string heart = _ActiveHeart();
		Assert.NotNull( heart );
		// 25 charge at 2 a second while the finger moves over the heart.
		Assert.True( Player.Drag( heart, 17f ) );
		Player.Wait( 3f );
	}

	[Fact]
	public void NewVisitFillsOneSegmentAndSavesItWithoutVisitNothing()
	{
		string dir = _StartInCafe();
		int visits = CharacterManager.Instance.GetCharacterFromIndex( CAPTAIN ).VisitCount;
		_OpenInteraction();
		_RubSegment();
		Assert.Equal( 1, DataManager.Instance.GetSenpaiHeartSegments( CAPTAIN ) );
		Assert.Equal( visits, DataManager.Instance.GetSenpaiLastVisitNum( CAPTAIN ) );
		GameRun.Tap( "Interaction Root(Clone)/UPPER_LEFT/back button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );

		// Again in the same visit: no heart to rub, nothing fills.
		_OpenInteraction();
		Assert.Null( _ActiveHeart() );
		Assert.True( Player.Drag( "Interaction Root(Clone)/MIDDLE_CENTER/hearts_root", 17f ) );
		Assert.Equal( 1, DataManager.Instance.GetSenpaiHeartSegments( CAPTAIN ) );
		GameRun.Tap( "Interaction Root(Clone)/UPPER_LEFT/back button" );

		GameRun.Start( dir );
		Assert.Equal( 1, DataManager.Instance.GetSenpaiHeartSegments( CAPTAIN ) );
		Assert.Equal( visits, DataManager.Instance.GetSenpaiLastVisitNum( CAPTAIN ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void CakeCostsEightyGemsAndGivesALevelRefusedWithSeventyNine()
	{
		_StartInCafe();
		DataManager.Instance.IncreaseGems( 79 );
		_OpenInteraction();
		GameRun.Tap( "UPPER_RIGHT/buttons/buy button" );
		Assert.Contains( "不足以購買", Player.Screen() );
		GameRun.Tap( "Popup/buy button" );
		Assert.Equal( 79, ( int )( PRIRORA.Security.SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) );
		Assert.False( DataManager.Instance.HasSenpaiInteractionCafe( CAPTAIN ) );
		GameRun.Tap( "cancel button" );
		GameRun.Tap( "Interaction Root(Clone)/UPPER_LEFT/back button" );

		DataManager.Instance.IncreaseGems( 1 );
		_OpenInteraction();
		GameRun.Tap( "UPPER_RIGHT/buttons/buy button" );
		GameRun.Tap( "Popup/buy button" );
		Assert.Equal( 0, ( int )( PRIRORA.Security.SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) );
		Assert.True( DataManager.Instance.HasSenpaiInteractionCafe( CAPTAIN ) );

		// The cake goes to his mouth; eaten, it gives a whole level.
		Assert.True( Player.Drag( "cake/cake", 4f, "senpai_spot/glow" ) );
		Assert.Equal( 3, DataManager.Instance.GetSenpaiHeartSegments( CAPTAIN ) );
		Assert.Contains( "Level 2 of 8", Player.Screen() );

		// His head nods with one animation while he eats; the cake is bought once: its button stays hidden.
		Transform spot = InteractionsScene.Instance.Root.transform.FindChild( "Interaction Root(Clone)/LOWER_CENTER/senpai_spot" );
		Assert.Single( spot.GetComponentsInChildren<PRIRORA.Animation.AnimationBehavior>(), anim => anim.name == "head" );
		Player.Wait( 4f );
		Assert.Null( GameObject.Find( "InteractionsScene/Interaction Root(Clone)/UPPER_RIGHT/buttons/buy button" ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void LevelUpLineIsTheCharactersOwn()
	{
		_StartInCafe();
		DataManager.Instance.SetSenpaiHeartSegments( CAPTAIN, 2 );
		_OpenInteraction();
		_RubSegment();

		// The third segment makes one level: 3 segments, and a short line of his.
		Assert.Equal( 3, DataManager.Instance.GetSenpaiHeartSegments( CAPTAIN ) );
		string screen = Player.Screen();
		Assert.True( screen.Contains( "欸！待會兒在球賽上見？" ) || screen.Contains( "Yo！在幹嘛？？？" )
			|| screen.Contains( "欸！我最喜歡的啦啦隊員最近如何？" ), screen );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void SuperLoveModeAtSevenLevelsRubbingShowsALongLineFirstTimeSaved()
	{
		_StartInCafe();
		DataManager.Instance.SetSenpaiHeartSegments( CAPTAIN, 20 );
		_OpenInteraction();
		_RubSegment();
		Assert.Equal( 21, DataManager.Instance.GetSenpaiHeartSegments( CAPTAIN ) );
		Player.Wait( 5f );

		// 75 love charge at 15 a second while the finger moves over his CG; the release shows a long line of his.
		Assert.True( Player.Drag( "LOWER_CENTER/cg_spot", 7f ) );
		string screen = Player.Screen();
		Assert.True( screen.Contains( "謝謝你參加我每一場球賽。" ) || screen.Contains( "每當我聽見你在場外爲我加油的聲音" )
			|| screen.Contains( "你真的很支持我和我的籃球夢想。" ), screen );
		Assert.False( PlayerPrefs.HasKey( "FirstSLM" + CAPTAIN ) );

		Player.Wait( 2f );
		GameRun.Tap( "LOWER_CENTER/cg_spot" );
		Assert.Contains( "SuperLoveModeTMP", Player.Screen() );
		Assert.Equal( 1, PlayerPrefs.GetInt( "FirstSLM" + CAPTAIN ) );
		GameRun.Tap( "LOWER_CENTER/cg_spot" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );

		// The next time, a tap after his line leaves.
		_OpenInteraction();
		Assert.True( Player.Drag( "LOWER_CENTER/cg_spot", 7f ) );
		Player.Wait( 2f );
		GameRun.Tap( "LOWER_CENTER/cg_spot" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void FirstInteractionRunsTheTutorialToHisPageThenTheCafeAndIsSaved()
	{
		string dir = _StartInCafe();
		DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_DONE_INTERACTION_TUTORIAL, false );
		_OpenInteraction();
		_RubSegment();
		GameRun.Tap( "buttons/ok_pressed" );
		GameRun.Tap( "buttons/ok_pressed" );
		GameRun.Tap( "buttons/ok_pressed" );
		GameRun.Tap( "UPPER_RIGHT/buttons/buy button" );
		GameRun.Tap( "Popup/buy button" );
		Assert.True( Player.Drag( "cake/cake", 4f, "senpai_spot/glow" ) );
		Player.Wait( 4f );

		GameRun.Tap( "Complete/continue button" );
		Player.Wait( 1f );
		Assert.IsType<SenpaiScene>( SceneManager.Instance.CurrentScene );
		Assert.Contains( "name \"真琴\"", Player.Screen() );
		Player.Back();
		Player.Wait( 1f );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );

		GameRun.Start( dir );
		Assert.Equal( 1, DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_DONE_INTERACTION_TUTORIAL ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void InfoPopupShowsTwoPagesThenHisPage()
	{
		const string INFO = "InteractionsScene/Interaction Root(Clone)/MIDDLE_CENTER/SenpaiInteractionInfo/";
		_StartInCafe();
		_OpenInteraction();
		GameRun.Tap( "header/bar/infoButton" );
		Assert.NotNull( GameObject.Find( INFO + "popup/page1" ) );
		GameRun.Tap( INFO + "ok button" );
		Assert.Null( GameObject.Find( INFO + "popup/page1" ) );
		GameRun.Tap( INFO + "popup/page2/labelButton" );
		Player.Wait( 1f );

		Assert.IsType<SenpaiScene>( SceneManager.Instance.CurrentScene );
		Assert.Contains( "name \"真琴\"", Player.Screen() );
		Assert.Empty( Player.Errors );
	}
}
