/*
 * Restarts the game through GameRun on one data directory. It checks that saved values survive a
 * restart, and that a recorded date of yesterday clears the daily flag and raises both new-day
 * flags.
 */
using System;
using Xunit;
using PRIRORA.Security;

/// The save, the restart and the date rules, through Main as the game starts them.
[Collection( "Player" )]
public class SaveTests
{
	[Fact]
	public void SaveIsReadBackAfterRestart()
	{
		string dir = GameRun.NewDataDir();
		GameRun.Start( dir );
		DataManager.Instance.Save( DataManager.DataID.PlayerName, "Tester" );
		DataManager.Instance.IncreaseGems( 7 );
		int gems = ( SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems );
		// The values are written to the device here, so the second Start on the same directory can
		// read them back.
		DataManager.Instance.SaveToDevice();

		GameRun.Start( dir );
		Assert.Equal( "Tester", ( string )DataManager.Instance.Get( DataManager.DataID.PlayerName ) );
		Assert.Equal( gems, ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) );
	}

	[Fact]
	public void YesterdayStartsNewDay()
	{
		string dir = GameRun.NewDataDir();
		GameRun.Start( dir );
		DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY, true );
		DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME,
			DateTime.Now.AddDays( -1 ).ToString() );

		GameRun.Start( dir );
		Assert.Equal( 0, DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) );
		Assert.True( GameParam.IsNewDayRewards );
		Assert.True( GameParam.IsNewDayNews );
		// The comparison is by day only, so time passing during the run cannot fail it.
		Assert.Equal( DateTime.Now.Date, DataManager.Instance.GetRecordedTime().Date );
	}
}
