using System;
using UnityEngine;
using Xunit;

/// The popups (GenericScene) and the birthday card, opened over the cafe as their callers open them.
[Collection( "Player" )]
public class PopupTests
{
	private const string GENERIC = "GenericScene/Generic Root(Clone)/MIDDLE_CENTER/";
	private const string BIRTHDAY = "BirthdayScene/Birthday Root(Clone)/MIDDLE_CENTER/";

	private static void _TypeName( string name )
	{
		GameRun.Tap( GENERIC + "input root/input" );
		Assert.True( Player.Type( name ) );
		GameRun.Tap( GENERIC + "ok button" );
	}

	[Fact]
	public void NameWizardSavesBothNamesAndRefusesAnEmptyOne()
	{
		GameRun.StartInCafe();
		SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.NAME_CHANGE, "角色名稱", "請輸入你的名字：", null );
		Player.Wait( 1f );

		_TypeName( "  " );
		Assert.Contains( "textTMP \"請輸入你的名字：\"", Player.Screen() );

		_TypeName( "Bob" );
		Assert.Contains( "titleTMP \"咖啡廳名稱\"", Player.Screen() );
		_TypeName( "" );
		Assert.Contains( "titleTMP \"咖啡廳名稱\"", Player.Screen() );
		_TypeName( "Bean" );
		Assert.Contains( "Bob", Player.Screen() );
		GameRun.Tap( GENERIC + "ok button" );

		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Equal( "Bob", DataManager.Instance.Get( DataManager.DataID.PlayerName ) );
		Assert.Equal( "Bean", DataManager.Instance.Get( DataManager.DataID.CafeName ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void QuitAsksOnBackCancelReturnsToTheCafeOkQuits()
	{
		GameRun.StartInCafe();
		Player.Back();
		Player.Wait( 1f );
		Assert.IsType<GenericScene>( SceneManager.Instance.CurrentScene );

		GameRun.Tap( GENERIC + "cancel button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.False( Player.HasQuit );

		Player.Back();
		Player.Wait( 1f );
		GameRun.Tap( GENERIC + "ok button" );
		Assert.True( Player.HasQuit );
		Assert.Empty( Player.Errors );
		// The app would end here; the next test's start must not find the quit's flag.
		GameParam.WillCloseMenu = false;
	}

	[Theory]
	[InlineData( 2, typeof( CGEventScene ) )]
	[InlineData( 0, typeof( GenericScene ) )]
	public void BirthdayOkSavesTheCGAsSeenAndOpensIt( int charIndex, Type opened )
	{
		GameRun.StartInCafe();
		SceneManager.Instance.SetCurrentSceneChild<BirthdayScene>( charIndex );
		Player.Wait( 1f );
		Assert.Contains( "ribbon3", Player.Screen() );

		GameRun.Tap( BIRTHDAY + "ok button" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "BDAY_CG_" + charIndex ) );
		Assert.IsType( opened, SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void CountdownShowsTheDaysLeft()
	{
		GameRun.StartInCafe();
		int days = CharacterManager.Instance.GetCharacterFromIndex( 7 ).DaysBeforeBday;
		SceneManager.Instance.SetCurrentSceneChild<BirthdayScene>( 7, true );
		Player.Wait( 1f );

		string screen = Player.Screen();
		Assert.DoesNotContain( "cake", screen );
		Assert.Contains( days == 0 ? "ribbon2" : "text \"" + days + "\"", screen );

		GameRun.Tap( BIRTHDAY + "ok button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Equal( 0, PlayerPrefs.GetInt( "BDAY_CG_7" ) );
		Assert.Empty( Player.Errors );
	}
}
