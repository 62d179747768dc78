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

		foreach( Item item in m_cafe.ItemList )
		{
			if( item.Count > 0 )
			{
				_AddEntry( rootTrans.FindChild( "MIDDLE_CENTER/items/" + item.ItemIndex ), false, item.ItemIndex,
					item.ItemName + "  x " + item.Count );
			}
		}

		foreach( Coffee coffee in m_cafe.CoffeeList )
		{
			// Coffee 0 is free and never runs out.
			if( coffee.CoffeeIndex == 0 || coffee.Count > 0 )
			{
				_AddEntry( rootTrans.FindChild( "MIDDLE_CENTER/coffees/" + coffee.CoffeeIndex ), true,
					coffee.CoffeeIndex, coffee.CoffeeName + ( coffee.CoffeeIndex == 0 ? string.Empty : "  x " + coffee.Count ) );
			}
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

	protected override void _UnpauseScene()
	{
		// Back from a popup (it turned the input off as it closed).
		UIManager.IsActive = true;
	}

	private void _AddEntry( Transform entryTrans, bool isCoffee, int index, string text )
	{
		UtilityLib.ChangeText( entryTrans.FindChild( "text" ), text );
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
		bool canEquip = false;
		string text = string.Empty;
		if( m_selectedIndex != -1 )
		{
			if( m_isCoffeeSelected )
			{
				Coffee coffee = m_cafe.CoffeeList[m_selectedIndex];
				canEquip = coffee.CoffeeIndex == 0 || coffee.Count > 0;
				text = coffee.CoffeeName + ( coffee.CoffeeIndex == 0 ? string.Empty : "  x " + coffee.Count );
			}
			else
			{
				Item item = m_cafe.ItemList[m_selectedIndex];
				canEquip = item.Count > 0;
				text = item.ItemName + "  x " + item.Count;
			}
		}

		if( !( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) )
		{
			canEquip &= m_isCoffeeSelected
				? GameParam.CurrentTutorialState == GameParam.TutorialState.EQUIP_COFFEE_TEXT
				: GameParam.CurrentTutorialState == GameParam.TutorialState.WAIT_GO_TO_INVENTORY;
		}

		UtilityLib.ChangeText( m_infoTrans, text );
		m_equipButtonObj.SetActive( canEquip );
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

	private static string _Text( string key )
	{
		return LocalizationText.s_main[key][1];
	}
}
