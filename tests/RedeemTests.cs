using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The redeem screen (ReferralScene), opened from the cafe menu as a player does. Every code tried is one the
/// player could not know: the job is that the game refuses it with its popup.
[Collection( "Player" )]
public class RedeemTests
{
	private const string ROOT = "ReferralScene/Redeem Root(Clone)/";

	/// Opens the redeem screen from the cafe menu (page 0).
	private static void _OpenRedeem()
	{
		GameRun.Tap( "menu button" );
		GameRun.Tap( "redeem button" );
		Assert.IsType<ReferralScene>( SceneManager.Instance.CurrentScene );
	}

	/// Taps the page's input space and types into the on-screen keyboard.
	private static void _Enter( int page, string text )
	{
		GameRun.Tap( ROOT + "MIDDLE_CENTER/" + page + "/input" );
		Assert.True( Player.Type( text ) );
	}

	/// The game's popup is up with that title and text; closes it with its ok button.
	private static void _AssertPopup( string title, string text )
	{
		Assert.IsType<GenericScene>( SceneManager.Instance.CurrentScene );
		string screen = Player.Screen();
		Assert.Contains( "titleTMP \"" + title + "\"", screen );
		Assert.Contains( "textTMP \"" + text + "\"", screen );
		GameRun.Tap( "Generic Root(Clone)/MIDDLE_CENTER/ok button" );
		Assert.IsType<ReferralScene>( SceneManager.Instance.CurrentScene );
	}

	[Fact]
	public void PlayerIdMadeAtStartIsValidShownAndCopied()
	{
		GameRun.StartInCafe();
		string id = DataManager.Instance.GetPlayerID();
		Assert.True( ReferralScene.IsValidPlayerID( id ) );
		Assert.Equal( ReferralScene.GetLengthFiveIdentifier( SystemInfo.deviceUniqueIdentifier ), id );

		_OpenRedeem();
		Assert.Contains( "playerid \"" + id + "\"", Player.Screen() );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void UnknownPromoBirthdayAndFriendCodesAreRefused()
	{
		GameRun.StartInCafe();
		_OpenRedeem();
		int gems = ( int )( PRIRORA.Security.SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems );

		GameRun.Tap( ROOT + "MIDDLE_CENTER/0/promo button" );
		// a promo-style entry and a birthday-style entry (8 hex digits)
		foreach( string code in new string[] { "SPRING99", "0badf00d" } )
		{
			_Enter( 3, code );
			GameRun.Tap( ROOT + "MIDDLE_CENTER/3/ok button" );
			_AssertPopup( "失敗", "該代碼無法識別。" );
		}

		Player.Back();
		GameRun.Tap( ROOT + "MIDDLE_CENTER/0/redeem button" );
		// its signature half is not lowercase hex, so no player's friend code can be it
		_Enter( 1, "1a2bZZZZ" );
		GameRun.Tap( ROOT + "MIDDLE_CENTER/1/ok button" );
		_AssertPopup( "失敗", "該代碼無法識別。" );

		Assert.Equal( gems, ( int )( PRIRORA.Security.SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) );
		Assert.Equal( string.Empty, DatabaseManager.Instance.GetStringValue( DatabaseManager.StringID.FRIEND_CODES ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void BarShowsTheMilestoneOfTheSavedFriendCodes()
	{
		// five codes redeemed before (only their count matters to the bar)
		GameRun.StartInCafe( () => DatabaseManager.Instance.SetStringValue( DatabaseManager.StringID.FRIEND_CODES, new string( '-', 5 * 8 ) ) );
		_OpenRedeem();
		GameRun.Tap( ROOT + "MIDDLE_CENTER/0/redeem button" );

		Assert.Contains( "\"5 下一獎勵\"", Player.Screen() );
		Assert.NotNull( GameObject.Find( ROOT + "MIDDLE_CENTER/bar/0/check" ) );
		Assert.NotNull( GameObject.Find( ROOT + "MIDDLE_CENTER/bar/1/check" ) );
		Assert.Null( GameObject.Find( ROOT + "MIDDLE_CENTER/bar/2/check" ) );
		Assert.Equal( 0.5f * -621f, GameObject.Find( ROOT + "MIDDLE_CENTER/bar/fill" ).transform.localScale.x, 3 );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void ValidFriendIdOpensTheRequestMailAndAnInvalidOneIsRefused()
	{
		// the friend's ID, made by the game at the first start on another device
		GameRun.Start( GameRun.NewDataDir() );
		string friendId = DataManager.Instance.GetPlayerID();
		GameRun.StartInCafe();
		string myId = DataManager.Instance.GetPlayerID();
		Assert.NotEqual( myId, friendId );

		List<string> urls = new List<string>();
		System.Action<string> output = Player.Output;
		Player.Output = urls.Add;
		try
		{
			_OpenRedeem();
			GameRun.Tap( ROOT + "MIDDLE_CENTER/0/refer button" );

			_Enter( 2, "zzzzz" );
			GameRun.Tap( ROOT + "MIDDLE_CENTER/2/ok button" );
			_AssertPopup( "錯誤", "朋友的玩家ID是無效的。" );
			Assert.Empty( urls );

			_Enter( 2, friendId );
			GameRun.Tap( ROOT + "MIDDLE_CENTER/2/ok button" );
			string mail = "open URL: mailto:promo%40studio.example?subject=Referral%20Code%20Request&body=My%20Player%20ID%3A%20%3C"
				+ myId + "%3E%0AMy%20Friend%27s%20Player%20ID%3A%20%3C" + friendId + "%3E%0A";
			Assert.Single( urls );
			Assert.StartsWith( mail, urls[0] );
		}
		finally
		{
			Player.Output = output;
		}
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void InfoPopupsShowTheirPagesOneThenTwoAndTheRequestOne()
	{
		const string POPUP = "GenericScene/Generic Root(Clone)/MIDDLE_CENTER/popup/";
		GameRun.StartInCafe();
		_OpenRedeem();
		GameRun.Tap( ROOT + "MIDDLE_CENTER/0/redeem button" );
		GameRun.Tap( ROOT + "UPPER_CENTER/1/info button" );
		Assert.Contains( "titleTMP \"朋友推薦碼\"", Player.Screen() );
		Assert.NotNull( GameObject.Find( POPUP + "referral info" ) );
		GameRun.Tap( "Generic Root(Clone)/MIDDLE_CENTER/ok button" );
		// its ok opens the second page
		Assert.Null( GameObject.Find( POPUP + "referral info" ) );
		Assert.NotNull( GameObject.Find( POPUP + "referral info 2" ) );
		_AssertPopup( "朋友推薦碼", string.Empty );

		Player.Back();
		GameRun.Tap( ROOT + "MIDDLE_CENTER/0/refer button" );
		GameRun.Tap( ROOT + "UPPER_CENTER/2/info button" );
		Assert.NotNull( GameObject.Find( POPUP + "referral info" ) );
		_AssertPopup( "關於朋友引薦", string.Empty );
		Assert.Empty( Player.Errors );
	}
}
