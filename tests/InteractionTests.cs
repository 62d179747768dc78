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
}
