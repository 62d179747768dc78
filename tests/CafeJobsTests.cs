/*
 * Drives GameScene's cafe through the host as a player would, tapping objects by name or path and
 * then checking tutorial states, the cafe's item and coffee lists, and the text on screen. GameRun
 * starts each test, either in a new data folder or in the cafe after a setup action, and Player
 * reports errors, screen text and the simulated clock. All tests share the xUnit collection
 * "Player", so xUnit runs them one after another. That matters because the engine's state is
 * static.
 */
using UnityEngine;
using PRIRORA.Security;
using Xunit;

/// GameScene's cafe jobs through the host: the first-run tutorial, equipping from the inventory,
/// buying in the shop and the coffee machine popup.
[Collection( "Player" )]
public class CafeJobsTests
{
	/// <summary>
	/// Read through GameManager.Instance on each use, so it follows the current run after
	/// GameRun.Start restarts the game.
	/// </summary>
	private static Cafe _Cafe
	{
		get { return GameManager.Instance.GetCafe; }
	}

	[Fact]
	public void TutorialFromANewFolderRunsToFinalThenStarterPackAndName()
	{
		// A new folder has no saved data, so the tutorial begins at its first state.
		GameRun.Start( GameRun.NewDataDir() );
		Assert.Equal( GameParam.TutorialState.START_ANIMATION, GameParam.CurrentTutorialState );

		GameRun.Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.Equal( GameParam.TutorialState.PART_ANIMATION1, GameParam.CurrentTutorialState ); // the welcome popup
		GameRun.Tap( "ok button" );
		GameRun.Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.Equal( GameParam.TutorialState.WAIT_GO_TO_SHOP, GameParam.CurrentTutorialState );

		GameRun.Tap( "menu button" );
		GameRun.Tap( "shop button" );
		GameRun.Tap( "buy button" );
		Assert.Equal( GameParam.TutorialState.WAIT_GO_TO_INVENTORY, GameParam.CurrentTutorialState );
		// The tutorial purchase adds exactly one of the tutorial item.
		Assert.Equal( 1, _Cafe.ItemList[ShopScene.TUTORIAL_ITEM].Count );
		GameRun.Tap( "ok button" );

		GameRun.Tap( "inventory button" );
		GameRun.Tap( "ok button" );
		GameRun.Tap( "items/6" );
		GameRun.Tap( "equip button" );
		Assert.Equal( GameParam.TutorialState.WAIT_EQUIP_TEA2, GameParam.CurrentTutorialState );
		GameRun.Tap( "ok button" );
		GameRun.Tap( "small1" );
		Assert.Equal( GameParam.TutorialState.EQUIP_COFFEE_TEXT, GameParam.CurrentTutorialState );
		// Assert.Same checks that area 0 holds the very item object from the list, not a copy of
		// it.
		Assert.Same( _Cafe.ItemList[ShopScene.TUTORIAL_ITEM], _Cafe.CurrentAreaArray[0].ItemInArea );

		GameRun.Tap( "ok button" );
		GameRun.Tap( "coffees/0" );
		GameRun.Tap( "equip button" );
		Assert.Equal( GameParam.TutorialState.WAIT_EQUIP_COFFEE, GameParam.CurrentTutorialState );
		GameRun.Tap( "coffee1" );
		Assert.Equal( GameParam.TutorialState.PART_ANIMATION2, GameParam.CurrentTutorialState );
		Assert.Same( _Cafe.CoffeeList[0], _Cafe.CoffeeSet[0] );

		GameRun.Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.Equal( GameParam.TutorialState.FINAL, GameParam.CurrentTutorialState );
		GameRun.Tap( "Main Tutorial Root(Clone)/bg" );
		Assert.True( ( bool )DataManager.Instance.Get( DataManager.DataID.HasDoneTutorial ) );
		// Finishing the tutorial shows the starter-pack popup, which leaves three of coffee 1.
		Assert.Contains( "咖啡入門包", Player.Screen() );
		Assert.Equal( 3, _Cafe.CoffeeList[1].Count );

		GameRun.Tap( "ok button" );
		Assert.Contains( "請輸入你的名字", Player.Screen() );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void EquippingAnItemFromTheInventorySavesItInItsArea()
	{
		// The returned folder is reused at the end to restart the game and read back what was
		// saved.
		string dataDir = GameRun.StartInCafe( () => _Cafe.ItemList[ShopScene.TUTORIAL_ITEM].AddCount( 1 ) );
		// A boat of the background, which each rebuild of the room sets moving.
		GameObject boat = new GameObject( "boat" );
		foreach( Transform trans in GameObject.Find( "BGRoot" ).GetComponentsInChildren<Transform>() )
		{
			if( trans.name == "bg_back" )
			{
				boat.transform.parent = trans;
			}
		}

		GameRun.Tap( "menu button" );
		GameRun.Tap( "inventory button" );
		GameRun.Tap( "items/6" );
		GameRun.Tap( "equip button" );
		Assert.Equal( ShopScene.TUTORIAL_ITEM, GameParam.s_equipItemIndex );
		GameRun.Tap( "small3" );
		Assert.Contains( "InventoryScene", Player.Screen() ); // back at the inventory
		Assert.Equal( -1, GameParam.s_equipItemIndex );
		Player.Back();
		Player.Wait( 1f );
		// Leaving the inventory rebuilds the room. Exactly one AnimationBehavior on the boat shows
		// that the rebuilds do not stack animations on the same object.
		Assert.Single( boat.GetComponents<PRIRORA.Animation.AnimationBehavior>() );

		GameRun.Start( dataDir );
		// small3 is area index 2. Finding the item there after a restart from the same folder
		// proves that the equip was saved.
		Assert.Equal( ShopScene.TUTORIAL_ITEM, _Cafe.CurrentAreaArray[2].ItemInArea.ItemIndex );
	}

	[Fact]
	public void BuyingWithTooFewCoinsIsRefused()
	{
		GameRun.StartInCafe( () => DataManager.Instance.DecreaseCoins( 940 ) );

		GameRun.Tap( "menu button" );
		GameRun.Tap( "shop button" );
		GameRun.Tap( "items/0" );
		GameRun.Tap( "buy button" );
		Assert.Contains( "不足以購買", Player.Screen() );
		// Coins still at 60 after the refused purchase show that the failed buy took nothing.
		Assert.Equal( 60, ( int )( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins ) );
		Assert.Equal( 0, _Cafe.ItemList[0].Count );
	}

	[Fact]
	public void CoffeeRefillLowersTheCountAndAFullMachineRefuses()
	{
		GameRun.StartInCafe( () => _Cafe.CoffeeList[1].AddCount( 2 ) );

		GameRun.Tap( "coffee1" );
		GameRun.Tap( "right arrow" );
		GameRun.Tap( "equip button" );
		Assert.Same( _Cafe.CoffeeList[1], _Cafe.CoffeeSet[0] );
		// Equipping coffee 1 into the machine takes one from its count.
		Assert.Equal( 1, _Cafe.CoffeeList[1].Count );

		GameRun.Tap( "coffee1" );
		GameRun.Tap( "equip button" );
		// With coffee 1 already in the machine, equipping again is refused and the count stays the
		// same.
		Assert.Contains( "咖啡容器已滿", Player.Screen() );
		Assert.Equal( 1, _Cafe.CoffeeList[1].Count );
	}
}
