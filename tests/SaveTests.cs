using System;
using System.IO;
using UnityEngine;
using Xunit;
using PRIRORA.Security;

/// The save, the restart and the date rules, through Main as the game starts them.
[Collection( "Player" )]
public class SaveTests
{
	private static string _NewDataDir()
	{
		return Path.Combine( Path.GetTempPath(), "savetests-" + Guid.NewGuid().ToString( "N" ) );
	}

	private static void _Start( string dataDir )
	{
		Player.Boot( dataDir, 1, () => { new GameObject( "Main" ).AddComponent<Main>(); } );
		Player.Step( 10 );
		Assert.NotNull( DataManager.Instance );
		Assert.NotNull( DatabaseManager.Instance );
	}

	[Fact]
	public void SaveIsReadBackAfterRestart()
	{
		string dir = _NewDataDir();
		_Start( dir );
		DataManager.Instance.Save( DataManager.DataID.PlayerName, "Tester" );
		DataManager.Instance.Save( DataManager.DataID.CafeName, "Corner" );
		DataManager.Instance.IncreaseGems( 7 );
		int gems = ( SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems );
		DataManager.Instance.SaveToDevice();
		Assert.True( File.Exists( DataManager.Instance.SaveFilePath ) );

		_Start( dir );
		Assert.Equal( "Tester", ( string )DataManager.Instance.Get( DataManager.DataID.PlayerName ) );
		Assert.Equal( "Corner", DataManager.Instance.Get( DataManager.DataID.CafeName ).ToString() );
		Assert.Equal( gems, ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) );
	}

	[Fact]
	public void ClockSetBackIsTimeNegative()
	{
		_Start( _NewDataDir() );
		DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME,
			DateTime.Now.AddDays( 1 ).ToString() );

		Assert.True( DataManager.Instance.IsTimeNegative() );
		Assert.False( DataManager.Instance.CheckNewDay() );
	}

	[Fact]
	public void YesterdayStartsNewDay()
	{
		string dir = _NewDataDir();
		_Start( dir );
		DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY, true );
		DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME,
			( DateTime.Now - new TimeSpan( 1, 0, 0, 0 ) ).ToString() );
		GameParam.IsNewDayRewards = false;
		GameParam.IsNewDayNews = false;

		_Start( dir );
		Assert.Equal( 0, DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) );
		Assert.True( GameParam.IsNewDayRewards );
		Assert.True( GameParam.IsNewDayNews );
		Assert.Equal( DateTime.Now.Date, DataManager.Instance.GetRecordedTime().Date );
		Assert.False( DataManager.Instance.IsTimeNegative() );
	}

	[Fact]
	public void PromoCodesAreRefused()
	{
		_Start( _NewDataDir() );
		Assert.Equal( -1, DataManager.Instance.ReedemCode( "ABCD1234" ) );
		Assert.Equal( -1, DataManager.Instance.ReedemCode( "00000000" ) );
		Assert.Equal( -1, DataManager.Instance.ReedemCode( string.Empty ) );
	}
}
