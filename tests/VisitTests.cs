using System;
using UnityEngine;
using Xunit;
using PRIRORA.Security;

/// What the visits leave and the start-up popups, through the host API from Main.
[Collection( "Player" )]
public class VisitTests
{
	private static Cafe _Cafe
	{
		get { return GameManager.Instance.GetCafe; }
	}

	private static int _Coins
	{
		get { return ( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ); }
	}

	[Fact]
	public void ClockSetBackShowsItsPopup()
	{
		DateTime recorded = DateTime.Now.AddDays( 2 );
		GameRun.StartInCafe( () =>
			DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.DATE_TIME, recorded.ToString() ) );

		Assert.Contains( "你的時鐘自最後一場游戲逆轉了。本游戲將不會更新直到：" + recorded.ToString(), Player.Screen() );
	}

	[Fact]
	public void CollectingSalesAddsTheirCoinsOnce()
	{
		string dir = GameRun.StartInCafe( () => _Cafe.SalesListArea.AddRange( new int[] { 30, 40 } ) );
		int coins = _Coins;
		GameRun.Tap( "GameScene/Game Root(Clone)/LOWER_RIGHT/exclamation/sales button" );
		Assert.Contains( "70 金幣", Player.Screen() );

		GameRun.Tap( "SalesScene/Sales Root(Clone)/MIDDLE_CENTER/collect button" );
		Assert.Null( GameObject.Find( "SalesScene" ) );
		Assert.Equal( coins + 70, _Coins );
		Assert.Empty( _Cafe.SalesListArea );

		GameRun.Start( dir );
		Assert.Equal( coins + 70, _Coins );
		Assert.Empty( _Cafe.SalesListArea );
	}
}
