using UnityEngine;
using PRIRORA.UI;
using Xunit;

/// Buttons, driven through the host's tap as a player's finger.
[Collection( "Player" )]
public class UiTests
{
	[Fact]
	public void ButtonFiresOnlyWhileUIManagerIsActive()
	{
		int presses = 0;

		// SceneManager passes each frame's input to UIManager, as in the game.
		Player.Boot( GameRun.NewDataDir(), 1, () =>
		{
			new GameObject( "SceneManager" ).AddComponent<SceneManager>();
			GameObject buttonObj = new GameObject( "test button" );
			UILib.AddDefaultButton( buttonObj.transform, () => presses++ );
		} );
		Player.Step( 2 );

		UIManager.IsActive = false;
		Assert.True( Player.Tap( "test button" ) );
		Assert.Equal( 0, presses );

		UIManager.IsActive = true;
		Assert.True( Player.Tap( "test button" ) );
		Assert.Equal( 1, presses );
	}
}
