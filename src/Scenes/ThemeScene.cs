/*
 * Shows the twelve theme slots and decides per slot, from whether the cafe is expanded, which
 * themes are for sale, locked or equipped. A press on a theme that is for sale opens a confirm
 * panel and remembers the theme in m_buyIndex. Buy pays the price from GameDatabase.THEME_PRICES,
 * unlocks and equips the theme. A press on a theme that is not for sale equips it directly, or
 * shows the expansion message before the expansion. Equipping asks GameScene to reset the theme,
 * saves, and closes the screen.
 */
using UnityEngine;
using PRIRORA.UI;
using PRIRORA.Security;

/// <summary>
/// The 12 cafe themes (THEME1-12). Before the cafe is expanded only the expansion (theme 0) can be
/// bought; after it an owned theme is equipped, another one bought for coins and equipped.
/// GameScene rebuilds the room with ResetTheme.
/// </summary>
public class ThemeScene : ChildScene
{
	private const int THEME_COUNT = 12;

	private Cafe m_cafe;
	private Transform m_listTrans;
	private GameObject m_confirmObj;
	/// <summary>
	/// Theme waiting in the confirm panel; -1 means no purchase is pending.
	/// </summary>
	private int m_buyIndex = -1;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.ThemeRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		Transform middleTrans = m_rootObj.transform.FindChild( "MIDDLE_CENTER" );
		m_cafe = GameManager.Instance.GetCafe;

		Transform lockedTrans = middleTrans.FindChild( "locked" );
		UtilityLib.ChangeText( lockedTrans.FindChild( "text" ), _Text( "THEMESCREEN1" ) );
		lockedTrans.gameObject.SetActive( !m_cafe.IsCafeExpanded );

		m_listTrans = middleTrans.FindChild( "list" );
		for( int i = 0; i < THEME_COUNT; ++i )
		{
			Transform entryTrans = m_listTrans.FindChild( i.ToString() );
			UtilityLib.ChangeText( entryTrans.FindChild( "name" ), _Text( "THEME" + ( i + 1 ) ) );
			// A copy per pass, because a for loop's variable is shared by all the closures and
			// would read 12 by the time a button is pressed.
			int index = i;
			UILib.AddDefaultButton( entryTrans, () => _OnThemePress( index ) );
		}
		// Must come after m_listTrans is set, since _UpdateList reads it.
		_UpdateList();

		m_confirmObj = middleTrans.FindChild( "confirm" ).gameObject;
		UtilityLib.ChangeText( m_confirmObj.transform.FindChild( "ok button/text" ), _Text( "BUY" ) );
		UtilityLib.ChangeText( m_confirmObj.transform.FindChild( "cancel button/text" ), _Text( "CANCEL" ) );
		UILib.AddDefaultButton( m_confirmObj.transform.FindChild( "ok button" ), _OnBuyPress );
		UILib.AddDefaultButton( m_confirmObj.transform.FindChild( "cancel button" ), _OnCancelPress );
		m_confirmObj.SetActive( false );
	}

	public override void OnDeviceBackButtonPress()
	{
		// With the confirm panel open, back only cancels the purchase and stays on this screen.
		if( m_confirmObj != null && m_confirmObj.activeSelf )
		{
			_OnCancelPress();
			return;
		}
		base.OnDeviceBackButtonPress();
	}

	/// <summary>
	/// Owned themes show a mark on the one equipped; the others their price (before the expansion,
	/// only theme 0 has one).
	/// </summary>
	private void _UpdateList()
	{
		for( int i = 0; i < THEME_COUNT; ++i )
		{
			Transform entryTrans = m_listTrans.FindChild( i.ToString() );
			bool isForSale = _IsForSale( i );
			UtilityLib.ChangeText( entryTrans.FindChild( "price" ), isForSale
				? _Text( "THEMESCREEN2" ) + " " + GameDatabase.THEME_PRICES[i] + " " + _Text( "COINS" ) : string.Empty );
			// Before the expansion themes 1 to 11 show a lock and none shows as equipped.
			UtilityLib.SafeSetActive( entryTrans.FindChild( "lock" ), !m_cafe.IsCafeExpanded && i != 0 );
			UtilityLib.SafeSetActive( entryTrans.FindChild( "equipped" ), m_cafe.IsCafeExpanded && i == m_cafe.CafeTheme );
		}
	}

	private bool _IsForSale( int theme )
	{
		// Unexpanded: only theme 0 (the expansion) is sold. Expanded: every theme not yet owned is
		// sold.
		return m_cafe.IsCafeExpanded ? !m_cafe.IsThemeOwned( theme ) : theme == 0;
	}

	private void _OnThemePress( int theme )
	{
		// Ignores theme presses while a purchase waits for an answer.
		if( m_confirmObj.activeSelf )
		{
			return;
		}

		if( _IsForSale( theme ) )
		{
			m_buyIndex = theme;
			UtilityLib.ChangeText( m_confirmObj.transform.FindChild( "text" ), _Text( "THEMESCREEN3" ) + "\n"
				+ _Text( "THEME" + ( theme + 1 ) ) + ": " + GameDatabase.THEME_PRICES[theme] + " " + _Text( "COINS" ) );
			m_confirmObj.SetActive( true );
		}
		else if( !m_cafe.IsCafeExpanded )
		{
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
				_Text( "CAFE" ), _Text( "THEMESCREEN1" ) );
		}
		else
		{
			_Equip( theme );
		}
	}

	private void _OnCancelPress()
	{
		m_buyIndex = -1;
		m_confirmObj.SetActive( false );
	}

	/// <summary>
	/// Pays for the theme (theme 0 before the expansion is the expansion) and equips it, or says
	/// there are not enough coins.
	/// </summary>
	private void _OnBuyPress()
	{
		int theme = m_buyIndex;
		// Hides the panel and resets m_buyIndex to -1, which is why the theme is copied first.
		_OnCancelPress();
		// Guards a Buy press when no theme is pending.
		if( theme < 0 )
		{
			return;
		}

		int price = GameDatabase.THEME_PRICES[theme];
		if( ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ) < price )
		{
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
				_Text( "ERROR" ), _Text( "THEMESCREEN4" ) );
			return;
		}

		DataManager.Instance.DecreaseCoins( price );
		// Buying before the expansion is the expansion itself, so the upgrade is saved as well.
		if( !m_cafe.IsCafeExpanded )
		{
			DataManager.Instance.Save( DataManager.DataID.HasUpgradedCafe, true );
			GameParam.WillCenterToExpansion = true;
		}
		m_cafe.UnlockTheme( theme );
		_Equip( theme );
	}

	private void _Equip( int theme )
	{
		if( GameScene.Instance != null )
		{
			GameScene.Instance.ResetTheme( theme );
		}
		// Saves whether or not GameScene exists, keeping the coins, unlock and equipped theme on
		// the device.
		DataManager.Instance.SaveToDevice();

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		_ExitScene();
	}
}
