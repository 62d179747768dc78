/*
 * Starts a fresh cafe in each test and drives it with taps and the back key. It reads
 * Player.Screen's text dump to check the cafe's coin text, the full menu, the options round trip
 * and the photo's saved file.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// The cafe, its menu and the screens reached from it, tried as a player would.
[Collection( "Player" )]
public class ScreenTests
{
	/// <summary>
	/// Each name must appear as "&lt;name&gt; button [button]" in the opened menu's dump.
	/// </summary>
	private static readonly string[] MENU_BUTTONS = { "shop", "inventory", "senpai", "theme", "progress", "redeem",
		"save", "options", "faq", "photo", "daily", "news" };

	[Fact]
	public void StartShowsTheCafeAndTheMenuButtonOpensTheMenu()
	{
		GameRun.StartInCafe();
		string cafe = Player.Screen();
		// A new game is expected to show 1000 coins.
		Assert.Contains( "text \"1000\"", cafe );
		Assert.Contains( "gem", cafe );
		Assert.Contains( "menu button [button]", cafe );

		GameRun.Tap( "menu button" );
		string menu = Player.Screen();
		foreach( string name in MENU_BUTTONS )
		{
			Assert.Contains( name + " button [button]", menu );
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void OptionsOpensFromTheMenuAndBackReturnsToTheCafe()
	{
		GameRun.StartInCafe();
		GameRun.Tap( "menu button" );
		GameRun.Tap( "options button" );
		Assert.IsType<OptionsScene>( SceneManager.Instance.CurrentScene );

		Player.Back();
		Player.Wait( 1f );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void PhotoSavesAPictureOfTheCafeAndTheHUDReturns()
	{
		string dir = GameRun.StartInCafe();
		GameRun.Tap( "menu button" );
		GameRun.Tap( "photo button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		// Assert.Single fails unless the photo left exactly one .png in the data directory; the
		// first four bytes are then checked against the PNG signature.
		byte[] png = File.ReadAllBytes( Assert.Single( Directory.GetFiles( dir, "*.png" ) ) );
		Assert.Equal( new byte[] { 0x89, ( byte )'P', ( byte )'N', ( byte )'G' }, png[0..4] );

		Player.Back(); // closes the menu that came back
		Assert.Contains( "text \"1000\"", Player.Screen() );
		Assert.Empty( Player.Errors );
	}
}
