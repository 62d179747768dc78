/*
 * Drives the collection screen through taps on a started game and checks its counts, the saved
 * names and what the share services write. _OpenCollection starts in the cafe. It can rewrite the
 * saved character states inside savedata.json and restart. Then it taps through the cafe menu to
 * the collection. The other helpers work on the generic popup that the screen's buttons open.
 * Every test checks Player.Errors at the end, and the wrong-PIN test expects exactly one error.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// The collection screen (CollectionScene), opened from the cafe menu's progress button.
[Collection( "Player" )]
public class CollectionTests
{
	private const string COLLECTION = "CollectionScene/Collection Root(Clone)/";
	/// <summary>
	/// The name and share popups live under the GenericScene root, not under the collection's root,
	/// so their paths start here.
	/// </summary>
	private const string GENERIC = "GenericScene/Generic Root(Clone)/MIDDLE_CENTER/";
	/// <summary>
	/// Compared with the first four bytes of each screenshot that a share writes.
	/// </summary>
	private static readonly byte[] PNG_SIGNATURE = { 0x89, ( byte )'P', ( byte )'N', ( byte )'G' };

	/// <summary>
	/// Starts in the cafe on a save whose characters are changed by edit (the character states
	/// as saved), and opens the collection.
	/// </summary>
	private static string _OpenCollection( System.Action<JsonArray> edit = null )
	{
		string dir = GameRun.StartInCafe();
		if( edit != null )
		{
			string path = Path.Combine( dir, "savedata.json" );
			JsonNode save = JsonNode.Parse( File.ReadAllText( path ) );
			// CharacterStates is stored as a JSON string inside the save object. It is parsed a
			// second time to get the array and turned back into a string before the file is
			// written.
			JsonArray states = JsonNode.Parse( ( string )save["CharacterStates"] ).AsArray();
			edit( states );
			save["CharacterStates"] = states.ToJsonString();
			File.WriteAllText( path, save.ToJsonString() );
			// The restart makes the game read the edited file; without it the running game keeps
			// the states it had already loaded.
			GameRun.Start( dir );
		}
		GameRun.Tap( "menu button" );
		// The progress button is inside the menu that the menu button opens, so these taps must
		// come in this order.
		GameRun.Tap( "progress button" );
		Assert.IsType<CollectionScene>( SceneManager.Instance.CurrentScene );
		return dir;
	}

	private static string _Popup()
	{
		return GameRun.Text( GENERIC + "popup/textTMP" );
	}

	[Fact]
	public void ProgressCountsTheSavedVisitsNotesAndCGsWithinTheirMaximum()
	{
		_OpenCollection( delegate( JsonArray states ) {
			for( int i = 0; i < states.Count; ++i )
			{
				// 0-12 met, and the part-timer and swimmer (26, 27), who are not collected.
				states[i]["VisitCount"] = i < 13 || i >= 26 ? 1 : 0;
				states[i]["InterestLevel"] = i < 5 || i >= 26 ? 2 : 0;
				// Every CG, the second-visit ones included.
				int cgNum = GameDatabase.CG_SPRITES[i].Length;
				states[i]["CGUnlocked"] = new JsonArray( cgNum >= 1, cgNum >= 2 );
				states[i]["IsSecondCGUnlocked"] = GameDatabase.SECOND_CG_SPRITES.ContainsKey( i );
			}
		} );

		// States for all 28 characters are edited, yet the counts are out of 26. The two
		// uncollected ones add nothing, which gives 13 visited and 5 notes.
		Assert.Equal( "13/26", GameRun.Text( COLLECTION + "MIDDLE_CENTER/senpai/count" ) );
		Assert.Equal( "5/26", GameRun.Text( COLLECTION + "MIDDLE_CENTER/notes/count" ) );
		Assert.Equal( "39/39", GameRun.Text( COLLECTION + "MIDDLE_CENTER/cg/count" ) );
		// With every CG unlocked, the bar's clip sits at x 324, compared to three decimal places.
		Assert.Equal( 324f, GameObject.Find( COLLECTION + "MIDDLE_CENTER/cg/clip" ).transform.localPosition.x, 3 );
		// (6 at level 2 + 22 at level 0) -> 40 / 26 -> 2 stars.
		Assert.NotNull( GameObject.Find( COLLECTION + "MIDDLE_CENTER/star root/1" ) );
		// Star 1 present and star 2 absent pin the result at exactly two stars.
		Assert.Null( GameObject.Find( COLLECTION + "MIDDLE_CENTER/star root/2" ) );
		// Shows the cafe name saved by GameRun.StartInCafe with a fixed suffix after it.
		Assert.Equal( "Corner 咖啡廳", GameRun.Text( COLLECTION + "MIDDLE_CENTER/cafe name textMesh" ) );
		Assert.Empty( Player.Errors );
	}

	private static void _TypeName( string name )
	{
		// Tapping the input first gives it focus so Player.Type reaches it; the ok button then
		// confirms the popup.
		GameRun.Tap( GENERIC + "input root/input" );
		Assert.True( Player.Type( name ) );
		GameRun.Tap( GENERIC + "ok button" );
	}

	[Fact]
	public void NameChangeCutsLongNamesSavesBothAndShowsThemOnReturn()
	{
		_OpenCollection();
		GameRun.Tap( COLLECTION + "MIDDLE_CENTER/change button" );
		// The first popup takes the player name. This 16-character name is saved cut to 12, as
		// "Alice Margar".
		_TypeName( "Alice Margaretta" );
		Assert.Equal( "咖啡廳名稱", GameRun.Text( GENERIC + "popup/titleTMP" ) );
		// The cafe name, 17 characters, is also cut to 12, giving "Lotus Garden". One more ok tap
		// is needed before the collection returns.
		_TypeName( "Lotus Garden Cafe" );
		GameRun.Tap( GENERIC + "ok button" );

		Assert.IsType<CollectionScene>( SceneManager.Instance.CurrentScene );
		Assert.Equal( "Lotus Garden 咖啡廳", GameRun.Text( COLLECTION + "MIDDLE_CENTER/cafe name textMesh" ) );
		// Reloading from the device shows that both names reached the save, not only the screen.
		DataManager.Instance.Load();
		Assert.Equal( "Alice Margar", DataManager.Instance.Get( DataManager.DataID.PlayerName ) );
		Assert.Equal( "Lotus Garden", DataManager.Instance.Get( DataManager.DataID.CafeName ) );
		Assert.Empty( Player.Errors );
	}

	/// <summary>
	/// Presses the Twitter button, reads the PIN the service prints and types pinFor(PIN) in the
	/// login popup.
	/// </summary>
	private static void _ShareToTwitter( System.Func<string, string> pinFor )
	{
		List<string> output = new List<string>();
		System.Action<string> oldOutput = Player.Output;
		Player.Output = output.Add;
		try
		{
			GameRun.Tap( COLLECTION + "LOWER_CENTER/twitter button" );
		}
		finally
		{
			// Output is swapped only around the tap and restored in finally, so a failing tap does
			// not leave later code writing into this list.
			Player.Output = oldOutput;
		}
		// The text after the prefix is the PIN that is handed to pinFor.
		string pin = output.Find( line => line.StartsWith( "twitter PIN: " ) ).Substring( "twitter PIN: ".Length );
		Assert.Contains( output, line => line.StartsWith( "open URL: https://api.twitter.com/oauth/authorize?oauth_token=" ) );

		GameRun.Tap( GENERIC + "input root/input" );
		Assert.True( Player.Type( pinFor( pin ) ) );
		GameRun.Tap( GENERIC + "ok button" );
		// The wait lets the login and post finish before the caller reads the popup or the files.
		Player.Wait( 1f );
	}

	[Fact]
	public void TwitterShareWithAWrongPinIsRefusedAndWithThePinStoredWithItsPNG()
	{
		string dir = _OpenCollection();
		// The sent PIN always differs from the printed one: 7654321 if the real PIN is 1234567,
		// otherwise 1234567.
		_ShareToTwitter( pin => pin == "1234567" ? "7654321" : "1234567" );
		Assert.Equal( "錯誤", GameRun.Text( GENERIC + "popup/titleTMP" ) );
		Assert.False( File.Exists( Path.Combine( dir, "twitter", "tweet_1.txt" ) ) );
		GameRun.Tap( GENERIC + "ok button" );

		_ShareToTwitter( pin => pin );
		Assert.Equal( "Tweet 成功!", _Popup() );
		string tweet = File.ReadAllText( Path.Combine( dir, "twitter", "tweet_1.txt" ) );
		Assert.StartsWith( "@player\nmedia_id_string: 1\nLook at my progress!", tweet );
		byte[] png = File.ReadAllBytes( Path.Combine( dir, "twitter", "media_1.png" ) );
		Assert.Equal( PNG_SIGNATURE, png[0..4] );
		Assert.Single( Player.Errors ); // the wrong PIN's
	}

	[Fact]
	public void FacebookShareLogsInAndPostsTheScreenshot()
	{
		string dir = _OpenCollection();
		GameRun.Tap( COLLECTION + "LOWER_CENTER/fb button" );
		// With no login yet, the share stops at a popup whose own fb button logs in and then
		// posts.
		Assert.Equal( "你沒登入臉書", _Popup() );
		GameRun.Tap( GENERIC + "fb button" );
		Player.Wait( 1f );

		Assert.Equal( "照片貼！", _Popup() );
		byte[] png = File.ReadAllBytes( Path.Combine( dir, "facebook", "photo_1.png" ) );
		Assert.Equal( PNG_SIGNATURE, png[0..4] );
		Assert.Empty( Player.Errors );
	}

	private static void _Back()
	{
		Player.Back();
		// The wait lets the scene change that follows the back press settle before the next check.
		Player.Wait( 1f );
	}

	[Fact]
	public void UnlockedCGOpensFromItsListBackReopensTheMenuAndTheNotesShowTheText()
	{
		// 0 is the nerd, with CG 1; 5 the science senpai, his note shown at interest level 2.
		_OpenCollection( delegate( JsonArray states ) {
			states[0]["CGUnlocked"] = new JsonArray( true, false );
			states[5]["InterestLevel"] = 2;
		} );
		GameRun.Tap( COLLECTION + "MIDDLE_CENTER/cg/info button" );
		string list = "CGScene/CG Root(Clone)/MIDDLE_CENTER/list/";
		Assert.Equal( CharacterManager.Instance.GetCharacterFromIndex( 0 ).CharacterName, GameRun.Text( list + "0/name" ) );
		// Only the one unlocked CG is listed, so no second entry exists.
		Assert.Null( GameObject.Find( list + "1/name" ) );
		GameRun.Tap( list + "0" );
		Assert.IsType<CGEventScene>( SceneManager.Instance.CurrentScene );
		Assert.Contains( "有人留了美麗手寫的紙條給你。", Player.Screen() );

		_Back();
		Assert.IsType<CGScene>( SceneManager.Instance.CurrentScene );
		_Back();
		// These two back presses end in the cafe with the menu popup still open, so the progress
		// button is tapped without the menu button.
		_Back();
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.NotNull( GameObject.Find( "GameScene/Game Root(Clone)/menu popup" ) );

		GameRun.Tap( "progress button" );
		GameRun.Tap( COLLECTION + "MIDDLE_CENTER/notes/info button" );
		Assert.Contains( "謝謝你濃鬱的咖啡。", GameRun.Text( "NotesScene/Notes Root(Clone)/MIDDLE_CENTER/list/0/text" ) );
		Assert.Empty( Player.Errors );
	}
}
