using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// The items and coffees the cafe owns: ([int selectedIndex]), an item index, or a coffee index
/// when GameParam.s_isCoffeeEquip (GameScene comes back here with the one it has just placed).
/// Equipping the selected one sets GameParam.s_equipItemIndex and s_isCoffeeEquip and closes;
/// GameScene's equip mode then places it.
/// In the tutorial the tea set is equipped first (WAIT_GO_TO_INVENTORY to WAIT_EQUIP_TEA), then a
/// coffee (EQUIP_COFFEE_TEXT to WAIT_EQUIP_COFFEE).
/// </summary>
public class InventoryScene : ChildScene
{
	private Cafe m_cafe;
	private bool m_isCoffeeSelected;
	private int m_selectedIndex = -1;
	private Transform m_infoTrans;
	private GameObject m_equipButtonObj;

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.InventoryRoot; }
	}

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );
		m_cafe = GameManager.Instance.GetCafe;

		Transform rootTrans = m_rootObj.transform;
		UtilityLib.ChangeText( rootTrans.FindChild( "UPPER_CENTER/title" ), _Text( "MENU3" ) );
		UtilityLib.ChangeText( rootTrans.FindChild( "MIDDLE_CENTER/items/title" ), _Text( "SHOP10" ) );
		UtilityLib.ChangeText( rootTrans.FindChild( "MIDDLE_CENTER/coffees/title" ), _Text( "SHOP9" ) );

		for( int i = 0; i < m_cafe.ItemList.Count; ++i )
		{
			_AddEntry( rootTrans, "MIDDLE_CENTER/items/" + i, false, i );
		}
		for( int i = 0; i < m_cafe.CoffeeList.Count; ++i )
		{
			_AddEntry( rootTrans, "MIDDLE_CENTER/coffees/" + i, true, i );
		}

		m_infoTrans = rootTrans.FindChild( "MIDDLE_CENTER/info/text" );

		Transform equipTrans = rootTrans.FindChild( "MIDDLE_CENTER/equip button" );
		UILib.AddDefaultButton( equipTrans, _OnEquipButtonPress );
		UtilityLib.ChangeText( equipTrans.FindChild( "text" ), _Text( "EQUIP4" ) );
		m_equipButtonObj = equipTrans.gameObject;

		int index = _IntParam( param, 0, -1 );
		if( index != -1 )
		{
			_Select( GameParam.s_isCoffeeEquip, index );
		}
		_UpdateScreen();

		if( !( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) )
		{
			if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY )
			{
				SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
					_Text( "TUTORIAL10" ), _Text( "TUTORIAL13" ) );
			}
			else if( GameParam.CurrentTutorialState == GameParam.TutorialState.EQUIP_COFFEE_TEXT )
			{
				SceneManager.Instance.SetCurrentSceneChild<GenericScene>( GenericScene.SetupType.GENERIC_ONE,
					_Text( "TUTORIAL15" ), _Text( "TUTORIAL16" ) + "\n" + _Text( "TUTORIAL17" ) );
			}
		}
	}

	/// <summary>
	/// The entry of an owned item or coffee; one not owned gets none.
	/// </summary>
	private void _AddEntry( Transform rootTrans, string path, bool isCoffee, int index )
	{
		if( !_IsOwned( isCoffee, index ) )
		{
			return;
		}
		Transform entryTrans = rootTrans.FindChild( path );
		UtilityLib.ChangeText( entryTrans.FindChild( "text" ), _EntryText( isCoffee, index ) );
		UILib.AddDefaultButton( entryTrans, () =>
		{
			if( SoundManager.Instance != null )
			{
				SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
			}
			_Select( isCoffee, index );
			_UpdateScreen();
		} );
	}

	private void _Select( bool isCoffee, int index )
	{
		m_isCoffeeSelected = isCoffee;
		m_selectedIndex = index;
	}

	/// <summary>
	/// Shows the selected one; it can be equipped while one is owned, and in the tutorial only when
	/// it is of the kind the step asks for.
	/// </summary>
	private void _UpdateScreen()
	{
		bool canEquip = m_selectedIndex != -1 && _IsOwned( m_isCoffeeSelected, m_selectedIndex );

		if( !( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) )
		{
			canEquip &= m_isCoffeeSelected
				? GameParam.CurrentTutorialState == GameParam.TutorialState.EQUIP_COFFEE_TEXT
				: GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY;
		}

		UtilityLib.ChangeText( m_infoTrans,
			m_selectedIndex != -1 ? _EntryText( m_isCoffeeSelected, m_selectedIndex ) : string.Empty );
		m_equipButtonObj.SetActive( canEquip );
	}

	/// <summary>
	/// Coffee 0 is free and never runs out.
	/// </summary>
	private bool _IsOwned( bool isCoffee, int index )
	{
		return isCoffee ? index == 0 || m_cafe.CoffeeList[index].Count > 0 : m_cafe.ItemList[index].Count > 0;
	}

	private string _EntryText( bool isCoffee, int index )
	{
		if( isCoffee )
		{
			return m_cafe.CoffeeList[index].CoffeeName + ( index == 0 ? string.Empty : "  x " + m_cafe.CoffeeList[index].Count );
		}
		return m_cafe.ItemList[index].ItemName + "  x " + m_cafe.ItemList[index].Count;
	}

	private void _OnEquipButtonPress()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}

		if( GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY )
		{
			GameParam.CurrentTutorialState = GameParam.TutorialState.WAIT_EQUIP_TEA;
		}
		else if( GameParam.CurrentTutorialState == GameParam.TutorialState.EQUIP_COFFEE_TEXT )
		{
			GameParam.CurrentTutorialState = GameParam.TutorialState.WAIT_EQUIP_COFFEE;
		}

		GameParam.s_shopSelectedIndex = -1;
		GameParam.s_isCoffeeEquip = m_isCoffeeSelected;
		GameParam.s_equipItemIndex = m_selectedIndex;
		_ExitScene();
	}
}
