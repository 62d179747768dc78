using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The daily connection gift: each day the game is online counts; the 15th day's special gift
/// upgrades the cafe, after which the daily gacha runs (see GameScene._OnDailyButtonPress).
/// </summary>
public class DailyScene : ChildScene
{
	/// <summary>
	/// PlayerPrefs key of the days counted since the last special gift.
	/// </summary>
	private const string GIFT_DAYS_KEY = "dailyGiftDays";
	private const int SPECIAL_GIFT_DAY = 15;

	private GameObject m_errorObj;
	private GameObject m_receivedObj;
	private bool m_isWaitingForInternet;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.DailyRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		UtilityLib.ChangeText( middleTrans.FindChild( "title" ), _Text( "DAILY1" ) + _Text( "DAILY2" ) );
		UtilityLib.ChangeText( middleTrans.FindChild( "text" ), _Text( "DAILY3" ) );
		UtilityLib.ChangeText( middleTrans.FindChild( "text2" ), _Text( "DAILY4" ) );
		_ShowDays( PlayerPrefs.GetInt( GIFT_DAYS_KEY, 0 ) );

		m_receivedObj = middleTrans.FindChild( "received" ).gameObject;
		UtilityLib.ChangeText( m_receivedObj.transform, _Text( "DAILY8" ) );
		m_receivedObj.SetActive( false );

		Transform errorTrans = middleTrans.FindChild( "no internet" );
		m_errorObj = errorTrans.gameObject;
		UtilityLib.ChangeText( errorTrans.FindChild( "text" ), _Text( "DAILY5" ) );
		Transform tryAgainTrans = errorTrans.FindChild( "try again button" );
		UtilityLib.ChangeText( tryAgainTrans.FindChild( "text" ), _Text( "DAILY7" ) );
		UILib.AddDefaultButton( tryAgainTrans, _OnTryAgainButtonPress );
		Transform laterTrans = errorTrans.FindChild( "later button" );
		UtilityLib.ChangeText( laterTrans.FindChild( "text" ), _Text( "DAILY6" ) );
		UILib.AddDefaultButton( laterTrans, OnDeviceBackButtonPress );
		m_errorObj.SetActive( false );

		// GameScene has started the internet check when the game was offline.
		_WaitForInternet();
	}

	protected override void _UpdateScene( float dt )
	{
		if( !m_isWaitingForInternet || GameParam.IsCheckingInternet )
		{
			return;
		}

		m_isWaitingForInternet = false;
		TransitionAnimationManager.CloseLoadingScreen();
		if( GameParam.IsInternetAvailable )
		{
			_GiveGift();
		}
		else
		{
			m_errorObj.SetActive( true );
		}
	}

	protected override void _DisposeScene()
	{
		// Left while the check still runs.
		TransitionAnimationManager.CloseLoadingScreen();
	}

	/// <summary>
	/// Counts the day once; the 15th day upgrades the cafe and completes the daily gifts.
	/// </summary>
	private void _GiveGift()
	{
		if( !GameParam.IsNewDayRewards
			&& DatabaseManager.Instance.GetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY ) != 0 )
		{
			return;
		}

		int days = PlayerPrefs.GetInt( GIFT_DAYS_KEY, 0 ) + 1;
		_ShowDays( days );
		if( days >= SPECIAL_GIFT_DAY )
		{
			DataManager.Instance.Save( DataManager.DataID.HasUpgradedCafe, true );
			DataManager.Instance.CompleteDailyRewards();
			// GameScene scrolls to the new part of the cafe when it shows again.
			GameParam.WillCenterToExpansion = true;
			days = 0;
		}
		PlayerPrefs.SetInt( GIFT_DAYS_KEY, days );

		DatabaseManager.Instance.SetIntegerValue( DatabaseManager.IntBoolID.HAS_RECEIVED_DAILY, true );
		GameParam.IsNewDayRewards = false;
		DataManager.Instance.SaveToDevice();

		m_receivedObj.SetActive( true );
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Sparkle );
		}
	}

	private void _OnTryAgainButtonPress()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		m_errorObj.SetActive( false );
		if( Main.Instance != null && !GameParam.IsCheckingInternet )
		{
			Main.Instance.StartCoroutine( Main.Instance.CheckIfInternetAvailable() );
		}
		_WaitForInternet();
	}

	private void _WaitForInternet()
	{
		m_isWaitingForInternet = true;
		if( GameParam.IsCheckingInternet )
		{
			TransitionAnimationManager.CreateLoadingScreen( null, false );
		}
	}

	private void _ShowDays( int days )
	{
		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "MIDDLE_CENTER/days" ),
			days + " / " + SPECIAL_GIFT_DAY );
	}
}
