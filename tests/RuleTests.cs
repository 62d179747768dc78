using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using PRIRORA.Security;

/// The rules the jobs rest on, each where a plausible fault would show: the save's limits and days,
/// the visitors and the coffee machines, a button wired again, and the scene stack.
[Collection( "Player" )]
public class RuleTests
{
	/// The childhood friend: two CGs and a second-visit CG; his favourite item is the pet dog (31).
	private const int FRIEND = 19;

	private static Cafe _Cafe
	{
		get { return GameManager.Instance.GetCafe; }
	}

	private static int _Get( DataManager.DataID id )
	{
		return ( SecureInt )DataManager.Instance.Get( id );
	}

	// ---- Save ----

	[Fact]
	public void DataCoinsAndGemsStayBetweenZeroAndTheirMaximum()
	{
		GameRun.StartInCafe();
		DataManager.Instance.IncreaseCoins( GameParam.MAX_COINS );
		DataManager.Instance.DecreaseGems( 5 );

		Assert.Equal( GameParam.MAX_COINS, _Get( DataManager.DataID.Coins ) );
		Assert.Equal( 0, _Get( DataManager.DataID.Gems ) );
	}

	[Fact]
	public void DataStartOnTheSameDayOrWithTheClockBackIsNoNewDay()
	{
		string dir = GameRun.StartInCafe( () =>
			DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY, true ) );
		int days = DataManager.Instance.GetDaysPlaying();

		GameRun.Start( dir );
		Assert.Equal( 1, DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) );
		Assert.Equal( days, DataManager.Instance.GetDaysPlaying() );

		string tomorrow = DateTime.Now.AddDays( 1 ).ToString();
		DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, tomorrow );
		GameRun.Start( dir );
		Assert.Equal( 1, DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) );
		Assert.Equal( tomorrow, DatabaseManager.Instance.GetStringValue( DatabaseManager.StringID.DATE_TIME ) );
		Assert.Equal( days, DataManager.Instance.GetDaysPlaying() );
	}

	// ---- Cafe ----

	[Fact]
	public void CafeMachineOneServesAfterMachineZeroAndNobodySitsWithoutACup()
	{
		// Seven seats in the upgraded cafe; both machines hold 10 cups.
		string dir = GameRun.StartInCafe( () =>
		{
			DataManager.Instance.Save( DataManager.DataID.HasUpgradedCafe, true );
			for( int i = 0; i < 7; ++i )
			{
				_Cafe.SetItemInArea( i, _Cafe.ItemList[i] );
			}
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
			_Cafe.SetCoffee( _Cafe.CoffeeList[1], 1 );
		} );
		Assert.Equal( 7, GameRun.Seated( _Cafe ).Count );
		Assert.Equal( new float[] { 3f, 10f }, new float[] { _Cafe.CoffeeSet[0].GetVolume( 0 ), _Cafe.CoffeeSet[1].GetVolume( 1 ) } );

		GameRun.Start( dir );
		Assert.Equal( 7, GameRun.Seated( _Cafe ).Count );
		Assert.Equal( new float[] { 0f, 6f }, new float[] { _Cafe.CoffeeSet[0].GetVolume( 0 ), _Cafe.CoffeeSet[1].GetVolume( 1 ) } );

		// Six cups left for seven seats.
		GameRun.Start( dir );
		Assert.Equal( 6, GameRun.Seated( _Cafe ).Count );
		Assert.Equal( 0f, _Cafe.CoffeeSet[1].GetVolume( 1 ) );
		int sales = 0;
		_Cafe.SalesListArea.ForEach( coins => sales += coins );
		Assert.Equal( 10 * 10 + 10 * 20, sales );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void CafeLargeItemSeatsTwoInPlaceOfTwoSmallAndGivesWayToASmallOne()
	{
		// Small items in areas 3 and 4, then the L-shaped sofa in large area 10, which covers them.
		GameRun.StartInCafe( () =>
		{
			_Cafe.SetItemInArea( 3, _Cafe.ItemList[0] );
			_Cafe.SetItemInArea( 4, _Cafe.ItemList[1] );
			_Cafe.SetItemInArea( 10, _Cafe.ItemList[14] );
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
		} );
		Assert.Equal( new List<int> { 10, 12 }, GameRun.Seated( _Cafe ) );
		Assert.Null( _Cafe.CurrentAreaArray[3].ItemInArea );

		// As GameScene's equip does: a small item in area 3 takes the sofa's place, and its visitors go.
		_Cafe.SetItemInArea( 3, _Cafe.ItemList[0] );
		Assert.Null( _Cafe.CurrentAreaArray[10].ItemInArea );
		Assert.Null( _Cafe.CurrentAreaArray[12].ItemInArea );
		Assert.Empty( GameRun.Seated( _Cafe ) );
		Assert.Empty( Player.Errors );
	}

	/// Marks the friend's new CG as shown and saved (as CGEventScene does), then starts again.
	private static Character _SeeCGAndRestart( string dir )
	{
		CharacterManager.Instance.GetCharacterFromIndex( FRIEND ).IsCGNew2 = false;
		DataManager.Instance.SaveToDevice();
		GameRun.Start( dir );
		return CharacterManager.Instance.GetCharacterFromIndex( FRIEND );
	}

	[Fact]
	public void CafeSecondVisitCGComesOnceAtLevelFourAfterCGTwoIsSeen()
	{
		// The dog seats him at every start.
		string dir = GameRun.StartInCafe( () =>
		{
			_Cafe.SetItemInArea( 0, _Cafe.ItemList[31] );
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
		} );
		for( int i = 0; i < 4; ++i )
		{
			GameRun.Start( dir );
		}
		Character friend = CharacterManager.Instance.GetCharacterFromIndex( FRIEND );
		Assert.Equal( 4, friend.InterestLevel );
		// CG 2, from the fourth visit, is not shown yet: the fifth gave nothing more.
		Assert.False( friend.IsSecondCGUnlocked( 0 ) );

		friend = _SeeCGAndRestart( dir );
		Assert.True( friend.IsSecondCGUnlocked( 0 ) );
		Assert.True( friend.IsCGNew2 );

		friend = _SeeCGAndRestart( dir );
		Assert.False( friend.IsCGNew2 );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void CoffeeTeaBagRefillFillsTheMachineAndSpendsNoBag()
	{
		// One visit has drunk a cup of the free coffee.
		GameRun.StartInCafe( () =>
		{
			_Cafe.SetItemInArea( 0, _Cafe.ItemList[6] );
			_Cafe.SetCoffee( _Cafe.CoffeeList[0], 0 );
		} );
		Assert.Equal( 9f, _Cafe.CoffeeSet[0].GetVolume( 0 ) );

		GameRun.Tap( "coffee1" );
		GameRun.Tap( "equip button" );
		Assert.Equal( 10f, _Cafe.CoffeeSet[0].GetVolume( 0 ) );
		Assert.Equal( 0, _Cafe.CoffeeList[0].Count );
		Assert.Empty( Player.Errors );
	}

	// ---- UI ----

	[Fact]
	public void UiConfirmWiredForRestoreThenForBackUpRunsOnlyTheBackUp()
	{
		string dir = GameRun.NewDataDir();
		GoogleDrive.DriveFolder = dir + "-drive";
		GameRun.StartInCafe( null, dir );
		GameRun.Tap( "menu button" );
		GameRun.Tap( "save button" );

		GameRun.Tap( "0/recover/buy button" );
		GameRun.Tap( "3/cancel button" );
		GameRun.Tap( "0/back up/buy button" );
		Assert.True( Player.Tap( "3/ok button" ) );
		Player.Wait( 2f );

		string screen = Player.Screen();
		Assert.Contains( "保存資料備份成功!", screen );
		Assert.DoesNotContain( "找不到備份的保存資料。", screen );
		Assert.Empty( Player.Errors );
	}

	// ---- Scenes ----

	[Fact]
	public void SceneOpenedRightAfterAnExitGoesOverTheParent()
	{
		// Character 0 has no birthday CG: the card's OK exits it and opens the "update needed" popup.
		GameRun.StartInCafe();
		SceneManager.Instance.SetCurrentSceneChild<BirthdayScene>( 0 );
		Player.Wait( 1f );

		GameRun.Tap( "BirthdayScene/Birthday Root(Clone)/MIDDLE_CENTER/ok button" );
		Assert.IsType<GenericScene>( SceneManager.Instance.CurrentScene );
		Assert.Same( GameScene.Instance, SceneManager.Instance.CurrentScene.Parent );
		GameRun.Tap( "Generic Root(Clone)/MIDDLE_CENTER/ok button" );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void SceneDeviceBackAgainDuringTheExitFadeClosesOnlyOneScene()
	{
		GameRun.StartInCafe();
		GameRun.Tap( "menu button" );
		GameRun.Tap( "options button" );

		Player.Back();
		Player.Back();
		Player.Wait( 1f );
		Assert.IsType<GameScene>( SceneManager.Instance.CurrentScene );
		Assert.Empty( Player.Errors );
	}
}
