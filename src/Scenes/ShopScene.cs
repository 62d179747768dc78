using UnityEngine;
using PRIRORA.UI;
using PRIRORA.Security;

/// <summary>
/// Sells items and coffees for coins or gems: ([int selectedIndex]). The index counts the items
/// first, then the coffees (coffee 0 is free and not sold). A bought entry can be equipped: the
/// shop sets GameParam.s_shopSelectedIndex, s_equipItemIndex and s_isCoffeeEquip and closes, and
/// GameScene's equip mode places it and comes back here at the same index.
/// In the tutorial the shop sells only the tea set; buying it moves on to WAIT_GO_TO_INVENTORY.
/// </summary>
public class ShopScene : ChildScene
{
	/// <summary>
	/// The tutorial's Cute Tea Set.
	/// </summary>
	public const int TUTORIAL_ITEM = 6;

	private Cafe m_cafe;
	private int m_selectedIndex;
	private Transform m_infoTrans;
	private GameObject m_equipButtonObj;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.ShopRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );
		m_cafe = GameManager.Instance.GetCafe;
		// The shop has been seen: GameScene's shop button loses its "new" ribbon.
		PlayerPrefs.SetInt( "willShowShopNew", 1 );

		Transform rootTrans = m_rootObj.transform;
		UtilityLib.ChangeText( rootTrans.FindChild( "UPPER_CENTER/title" ), _Text( "MENU2" ) );
		UtilityLib.ChangeText( rootTrans.FindChild( "MIDDLE_CENTER/items/title" ), _Text( "SHOP10" ) );
		UtilityLib.ChangeText( rootTrans.FindChild( "MIDDLE_CENTER/coffees/title" ), _Text( "SHOP9" ) );

		for( int i = 0; i < m_cafe.ItemList.Count; ++i )
		{
			Item item = m_cafe.ItemList[i];
			_AddEntry( rootTrans.FindChild( "MIDDLE_CENTER/items/" + i ), i,
				item.ItemName + "  " + _PriceText( item.Price, item.IsPriceInGems ) );
		}

		for( int i = 1; i < m_cafe.CoffeeList.Count; ++i )
		{
			Coffee coffee = m_cafe.CoffeeList[i];
			_AddEntry( rootTrans.FindChild( "MIDDLE_CENTER/coffees/" + i ), m_cafe.ItemList.Count + i,
				coffee.CoffeeName + "  " + _PriceText( coffee.Price, coffee.IsPriceInGems ) );
		}

		m_infoTrans = rootTrans.FindChild( "MIDDLE_CENTER/info/text" );

		Transform buyTrans = rootTrans.FindChild( "MIDDLE_CENTER/buy button" );
		UILib.AddDefaultButton( buyTrans, _OnBuyButtonPress );
		UtilityLib.ChangeText( buyTrans.FindChild( "text" ), _Text( "BUY" ) );

		Transform equipTrans = rootTrans.FindChild( "MIDDLE_CENTER/equip button" );
		UILib.AddDefaultButton( equipTrans, _OnEquipButtonPress );
		UtilityLib.ChangeText( equipTrans.FindChild( "text" ), _Text( "SHOP4" ) );
		m_equipButtonObj = equipTrans.gameObject;

		m_selectedIndex = _IntParam( param, 0, 0 );
		if( _IsTutorial() )
		{
			m_selectedIndex = TUTORIAL_ITEM;
		}
		_UpdateScreen( string.Empty );
	}

	protected override void _UnpauseScene()
	{
		// The tutorial's popup after the tea is bought leads on to the inventory.
		if( _IsTutorial() && GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY )
		{
			_ExitScene();
		}
	}

	public override void OnDeviceBackButtonPress()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
		}
		_Close();
	}

	/// <summary>
	/// Over the cafe the shop fades out; over the coffee machine popup it closes at once, and the
	/// popup shows itself again.
	/// </summary>
	private void _Close()
	{
		if( Parent is GameScene )
		{
			_ExitScene();
		}
		else
		{
			SceneManager.Instance.ExitCurrentScene();
		}
	}

	private void _AddEntry( Transform entryTrans, int shopIndex, string text )
	{
		UtilityLib.ChangeText( entryTrans.FindChild( "text" ), text );
		UILib.AddDefaultButton( entryTrans, () => _OnEntryPress( shopIndex ) );
	}

	private void _OnEntryPress( int shopIndex )
	{
		// The tutorial keeps the tea set selected.
		if( _IsTutorial() )
		{
			return;
		}

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		m_selectedIndex = shopIndex;
		_UpdateScreen( string.Empty );
	}

	private void _OnBuyButtonPress()
	{
		bool isCoffee = _IsCoffee( m_selectedIndex );
		int index = _EntryIndex( m_selectedIndex );
		int price = isCoffee ? m_cafe.CoffeeList[index].Price : m_cafe.ItemList[index].Price;
		bool isInGems = isCoffee ? m_cafe.CoffeeList[index].IsPriceInGems : m_cafe.ItemList[index].IsPriceInGems;
		string name = _EntryName( m_selectedIndex );

		int money = ( int )( SecureInt )DataManager.Instance.Get(
			isInGems ? DataManager.DataID.Gems : DataManager.DataID.Coins );
		if( money < price )
		{
			if( SoundManager.Instance != null )
			{
				SoundManager.Instance.PlaySFX( SoundManager.SfxID.Error );
			}
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
				_Text( "ERROR" ), _Text( "SHOP2" ) + " " + name );
			return;
		}

		if( isInGems )
		{
			DataManager.Instance.DecreaseGems( price );
		}
		else
		{
			DataManager.Instance.DecreaseCoins( price );
		}

		if( isCoffee )
		{
			m_cafe.CoffeeList[index].AddCount( 1 );
		}
		else
		{
			m_cafe.ItemList[index].AddCount( 1 );
		}
		DataManager.Instance.SaveToDevice();

		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Coins );
		}
		_UpdateScreen( _Text( "SHOP3" ) + " " + name );
		if( GameScene.Instance != null )
		{
			GameScene.Instance._UpdateCounts( false );
		}

		if( _IsTutorial() && GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_SHOP )
		{
			GameParam.CurrentTutorialState = GameParam.TutorialState.WAIT_GO_TO_INVENTORY;
			SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
				_Text( "TUTORIAL10" ), _Text( "TUTORIAL12" ) );
		}
	}

	private void _OnEquipButtonPress()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		GameParam.s_shopSelectedIndex = m_selectedIndex;
		GameParam.s_isCoffeeEquip = _IsCoffee( m_selectedIndex );
		GameParam.s_equipItemIndex = _EntryIndex( m_selectedIndex );
		_Close();
	}

	/// <summary>
	/// Shows the selected entry (and the message under it), the money, and the equip button when
	/// one is owned (never in the tutorial, which equips from the inventory).
	/// </summary>
	private void _UpdateScreen( string message )
	{
		bool isCoffee = _IsCoffee( m_selectedIndex );
		int index = _EntryIndex( m_selectedIndex );
		int count = isCoffee ? m_cafe.CoffeeList[index].Count : m_cafe.ItemList[index].Count;
		string price = isCoffee
			? _PriceText( m_cafe.CoffeeList[index].Price, m_cafe.CoffeeList[index].IsPriceInGems )
			: _PriceText( m_cafe.ItemList[index].Price, m_cafe.ItemList[index].IsPriceInGems );

		UtilityLib.ChangeText( m_infoTrans, _EntryName( m_selectedIndex ) + "  " + price + "  x " + count
			+ ( message.Length > 0 ? "\n" + message : string.Empty ) );
		m_equipButtonObj.SetActive( count > 0 && !_IsTutorial() );

		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "LOWER_LEFT/coin/text" ),
			( ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ) ).ToString() );
		UtilityLib.ChangeText( m_rootObj.transform.FindChild( "LOWER_LEFT/gem/text" ),
			( ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Gems ) ).ToString() );
	}

	private bool _IsCoffee( int shopIndex )
	{
		return shopIndex >= m_cafe.ItemList.Count;
	}

	/// <summary>
	/// The item or coffee index of a shop entry.
	/// </summary>
	private int _EntryIndex( int shopIndex )
	{
		return _IsCoffee( shopIndex ) ? shopIndex - m_cafe.ItemList.Count : shopIndex;
	}

	private string _EntryName( int shopIndex )
	{
		return _IsCoffee( shopIndex )
			? m_cafe.CoffeeList[_EntryIndex( shopIndex )].CoffeeName
			: m_cafe.ItemList[shopIndex].ItemName;
	}

	private static bool _IsTutorial()
	{
		return !( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial );
	}

	private static string _PriceText( int price, bool isInGems )
	{
		return price + " " + _Text( isInGems ? "GEMS" : "COINS" );
	}
}
