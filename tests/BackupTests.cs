/*
 * Drives the save backup screen by tapping the game's UI paths, then checks the screen text and
 * the save after each backup or restore. Each test starts in a fresh data folder with a drive
 * folder beside it, named after the data folder plus "-drive". GameRun.StartInCafe seeds a save
 * with the tutorial done and the name "Tester", and the screen is then opened from the cafe menu.
 * _Confirm taps a back-up or recover button, taps ok on the confirm popup, presses device back,
 * and waits two seconds before anything is read.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// The save backup screen (SaveDataScene, opened by the menu's save button) with the Drive stand-in,
/// whose drive is a folder of each test's own.
[Collection( "Player" )]
public class BackupTests
{
	/// <summary>
	/// Returns the data folder so a test can restart on the same save. The drive folder is set
	/// before the game starts.
	/// </summary>
	private static string _StartWithDrive()
	{
		string dir = GameRun.NewDataDir();
		GoogleDrive.DriveFolder = dir + "-drive";
		GameRun.StartInCafe( null, dir );
		_OpenSaveScreen();
		return dir;
	}

	private static void _OpenSaveScreen()
	{
		GameRun.Tap( "menu button" );
		GameRun.Tap( "save button" );
	}

	/// Device back while the request runs does not leave the scene (it would leave a restore half done).
	private static void _Confirm( string button )
	{
		GameRun.Tap( button );
		// The "3/ok button" is the confirm popup's ok; if nothing matches, Tap returns false and
		// the test fails.
		Assert.True( Player.Tap( "3/ok button" ) );
		Player.Back();
		Player.Wait( 2f );
	}

	[Fact]
	public void RestoreAfterRestartGivesTheBackedUpSave()
	{
		_StartWithDrive();
		// One unit of item 6 is saved into the backup, so the restored count can be checked
		// against 1.
		GameManager.Instance.GetCafe.ItemList[6].AddCount( 1 );
		int coins = GameRun.Coins();

		_Confirm( "0/back up/buy button" );
		Assert.Contains( "保存資料備份成功!", Player.Screen() );
		GameRun.Tap( "2/ok button" );

		// Everything changed after the backup (name, 100 fewer coins, item 6 raised to 3) is
		// written to the device. Only a restore can then bring back "Tester", the old coins and a
		// count of 1.
		DataManager.Instance.Save( DataManager.DataID.PlayerName, "Other" );
		DataManager.Instance.DecreaseCoins( 100 );
		GameManager.Instance.GetCafe.ItemList[6].AddCount( 2 );
		DataManager.Instance.SaveToDevice();

		_OpenSaveScreen();
		_Confirm( "0/recover/buy button" );
		Assert.Contains( "保存資料恢復成功!", Player.Screen() );
		// Leaving the app while the panel waits for OK saves the old progress: not over the restored file.
		Player.Pause( true );
		Player.Pause( false );
		GameRun.Tap( "2/ok button" );
		Player.Wait( 2f );

		Assert.Equal( "Tester", DataManager.Instance.Get( DataManager.DataID.PlayerName ).ToString() );
		Assert.Equal( coins, GameRun.Coins() );
		Assert.Equal( 1, GameManager.Instance.GetCafe.ItemList[6].Count );
		Assert.Contains( "\"" + coins + "\"", Player.Screen() );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void RefusedBackUpAndEmptyDriveFailAndKeepTheSave()
	{
		string dir = _StartWithDrive();
		// The drive's file slot is taken by a folder: the write is refused.
		string slot = Directory.CreateDirectory( Path.Combine( GoogleDrive.DriveFolder, "savedata.json" ) ).FullName;

		_Confirm( "0/back up/buy button" );
		Assert.Contains( "保存資料備份失敗，請再試一次。", Player.Screen() );
		GameRun.Tap( "1/ok button" );

		_Confirm( "0/recover/buy button" );
		Assert.Contains( "找不到備份的保存資料。", Player.Screen() );
		GameRun.Tap( "1/ok button" );

		// Deleting the folder frees the slot, so the next backup can write a file at that path.
		Directory.Delete( slot );
		_Confirm( "0/back up/buy button" );
		Assert.Contains( "保存資料備份成功!", Player.Screen() );
		Assert.True( File.Exists( slot ) );
		GameRun.Tap( "2/ok button" );

		// Restarting on the same folder shows that the failed attempts left the local save as it
		// was.
		GameRun.Start( dir );
		Assert.Equal( "Tester", DataManager.Instance.Get( DataManager.DataID.PlayerName ).ToString() );
	}

	[Fact]
	public void RemoveSignsOutAndTheNextBackUpSignsInAgain()
	{
		List<string> output = new List<string>();
		System.Action<string> oldOutput = Player.Output;
		// Collects the Player's output lines; the finally block puts the old output back for other
		// tests.
		Player.Output = output.Add;
		try
		{
			_StartWithDrive();
			_Confirm( "0/back up/buy button" );
			GameRun.Tap( "2/ok button" );
			_OpenSaveScreen();
			_Confirm( "0/back up/buy button" );
			GameRun.Tap( "2/ok button" );
			// Two backups in a row give only one sign-in line.
			Assert.Single( output, "google drive: signed in" );

			_OpenSaveScreen();
			GameRun.Tap( "0/UPPER_RIGHT/remove button" );
			Player.Wait( 3f );
			_Confirm( "0/back up/buy button" );
			Assert.Contains( "保存資料備份成功!", Player.Screen() );
			Assert.Equal( 2, output.FindAll( line => line == "google drive: signed in" ).Count );
		}
		finally
		{
			Player.Output = oldOutput;
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void BackButtonAndDeviceBackLeaveTheScene()
	{
		_StartWithDrive();
		// The scene's own back button returns to GameScene; device back below must do the same.
		GameRun.Tap( "SaveDataScene/Options Save Data(Clone)/UPPER_LEFT/back button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );

		_OpenSaveScreen();
		Assert.IsType<SaveDataScene>( SceneManager.Instance.CurrentScene );
		Player.Back();
		Player.Wait( 1f );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}
}
