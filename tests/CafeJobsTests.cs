using System;
using UnityEngine;
using PRIRORA.Security;
using Xunit;

/// GameScene's cafe jobs through the host: the first-run tutorial, equipping from the inventory,
/// buying in the shop and the coffee machine popup.
[Collection( "Player" )]
public class CafeJobsTests
{
	private static Cafe _Cafe
	{
		get { return GameManager.Instance.GetCafe; }
	}

	private static void _Tap( string path )
	{
		GameRun.Tap( path );
	}

	[Fact]
	public void TutorialFromANewFolderRunsToFinalThenStarterPackAndName()
	{
		Player.Errors.Clear();
		string dataDir = GameRun.NewDataDir();
		GameRun.Start( dataDir );
		Assert.Equal( GameParam.TutorialState.START_ANIMATION, GameParam.CurrentTutorialState );

		_Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.Equal( GameParam.TutorialState.PART_ANIMATION1, GameParam.CurrentTutorialState ); // the welcome popup
		_Tap( "ok button" );
		_Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.Equal( GameParam.TutorialState.WAIT_GO_TO_SHOP, GameParam.CurrentTutorialState );

		_Tap( "menu button" );
		_Tap( "shop button" );
		_Tap( "buy button" );
		Assert.Equal( GameParam.TutorialState.WAIT_GO_TO_INVENTORY, GameParam.CurrentTutorialState );
		Assert.Equal( 1, _Cafe.ItemList[ShopScene.TUTORIAL_ITEM].Count );
		_Tap( "ok button" );

		_Tap( "inventory button" );
		_Tap( "ok button" );
		_Tap( "items/6" );
		_Tap( "equip button" );
		Assert.Equal( GameParam.TutorialState.WAIT_EQUIP_TEA2, GameParam.CurrentTutorialState );
		_Tap( "ok button" );
		_Tap( "small1" );
		Assert.Equal( GameParam.TutorialState.EQUIP_COFFEE_TEXT, GameParam.CurrentTutorialState );
		Assert.Same( _Cafe.ItemList[ShopScene.TUTORIAL_ITEM], _Cafe.CurrentAreaArray[0].ItemInArea );

		_Tap( "ok button" );
		_Tap( "coffees/0" );
		_Tap( "equip button" );
		Assert.Equal( GameParam.TutorialState.WAIT_EQUIP_COFFEE, GameParam.CurrentTutorialState );
		_Tap( "coffee1" );
		Assert.Equal( GameParam.TutorialState.PART_ANIMATION2, GameParam.CurrentTutorialState );
		Assert.Same( _Cafe.CoffeeList[0], _Cafe.CoffeeSet[0] );

		_Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.Equal( GameParam.TutorialState.FINAL, GameParam.CurrentTutorialState );
		_Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.True( ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) );
		Assert.Contains( "咖啡入門包", Player.Screen() );
		Assert.Equal( 3, _Cafe.CoffeeList[1].Count );

		_Tap( "ok button" );
		Assert.Contains( "請輸入你的名字", Player.Screen() );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void EquippingAnItemFromTheInventorySavesItInItsArea()
	{
		string dataDir = GameRun.StartInCafe( () => _Cafe.ItemList[ShopScene.TUTORIAL_ITEM].AddCount( 1 ) );

		_Tap( "menu button" );
		_Tap( "inventory button" );
		_Tap( "items/6" );
		_Tap( "equip button" );
		Assert.Equal( ShopScene.TUTORIAL_ITEM, GameParam.s_equipItemIndex );
		_Tap( "small3" );
		Assert.Contains( "InventoryScene", Player.Screen() ); // back at the inventory
		Assert.Equal( -1, GameParam.s_equipItemIndex );

		GameRun.Start( dataDir );
		Assert.Equal( ShopScene.TUTORIAL_ITEM, _Cafe.CurrentAreaArray[2].ItemInArea.ItemIndex );
	}

	[Fact]
	public void BuyingWithTooFewCoinsIsRefused()
	{
		GameRun.StartInCafe( () => DataManager.Instance.DecreaseCoins( 940 ) );

		_Tap( "menu button" );
		_Tap( "shop button" );
		_Tap( "items/0" );
		_Tap( "buy button" );
		Assert.Contains( "不足以購買", Player.Screen() );
		Assert.Equal( 60, ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ) );
		Assert.Equal( 0, _Cafe.ItemList[0].Count );

		_Tap( "ok button" );
		_Tap( "coffees/1" ); // 50 coins
		_Tap( "buy button" );
		Assert.Equal( 1, _Cafe.CoffeeList[1].Count );
		_Tap( "back button" );
		TMPro.TextMeshPro coinText = GameScene.Instance.Root.transform
			.FindChild( "Game Root(Clone)/LOWER_LEFT/coin/text" ).GetComponent<TMPro.TextMeshPro>();
		Assert.Equal( "10", coinText.text ); // the cafe's counter
	}

	[Fact]
	public void CoffeeRefillLowersTheCountAndAFullMachineRefuses()
	{
		GameRun.StartInCafe( () => _Cafe.CoffeeList[1].AddCount( 2 ) );

		_Tap( "coffee1" );
		_Tap( "right arrow" );
		_Tap( "equip button" );
		Assert.Same( _Cafe.CoffeeList[1], _Cafe.CoffeeSet[0] );
		Assert.Equal( 1, _Cafe.CoffeeList[1].Count );

		_Tap( "coffee1" );
		_Tap( "equip button" );
		Assert.Contains( "咖啡容器已滿", Player.Screen() );
		Assert.Equal( 1, _Cafe.CoffeeList[1].Count );
	}
}
