/*
 * Opens popups and the birthday card over a cafe started by GameRun.StartInCafe, then checks the
 * scene they lead to, the flag they save and the text they show.
 */
using UnityEngine;
using Xunit;

/// The popups (GenericScene) and the birthday card, opened over the cafe as their callers open them.
[Collection( "Player" )]
public class PopupTests
{
	private const string BIRTHDAY = "BirthdayScene/Birthday Root(Clone)/MIDDLE_CENTER/";

	[Fact]
	public void QuitAsksOnBackAndCancelReturnsToTheCafe()
	{
		GameRun.StartInCafe();
		Player.Back();
		Player.Wait( 1f );
		Assert.IsType<GenericScene>( SceneManager.Instance.CurrentScene );

		GameRun.Tap( "GenericScene/Generic Root(Clone)/MIDDLE_CENTER/cancel button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		// Cancel must close the quit popup without quitting the player.
		Assert.False( Player.HasQuit );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void BirthdayOkSavesTheCGAsSeenAndOpensIt()
	{
		GameRun.StartInCafe();
		// The character index passed here, 2, is the same number that ends the saved flag's key.
		SceneManager.Instance.SetCurrentSceneChild<BirthdayScene>( 2 );
		Player.Wait( 1f );

		GameRun.Tap( BIRTHDAY + "ok button" );
		Assert.Equal( 1, PlayerPrefs.GetInt( "BDAY_CG_2" ) );
		Assert.IsType<CGEventScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void CountdownShowsTheDaysLeft()
	{
		GameRun.StartInCafe();
		int days = CharacterManager.Instance.GetCharacterFromIndex( 7 ).DaysBeforeBday;
		SceneManager.Instance.SetCurrentSceneChild<BirthdayScene>( 7, true );
		Player.Wait( 1f );

		// With zero days left the card shows a ribbon instead of the number.
		Assert.Contains( days == 0 ? "ribbon2" : "text \"" + days + "\"", Player.Screen() );
		Assert.Empty( Player.Errors );
	}
}
