using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// The cafe and the characters, joined as the game joins them: Main loads the save, GameScene makes
/// the GameManager (which makes the CharacterManager and chooses the visitors), the save keeps them.
[Collection( "Player" )]
public class CafeTests
{
	[Fact]
	public void CharacterManagerBuildsTwentyEightCharactersWithCostumes()
	{
		GameRun.Start( GameRun.NewDataDir() );
		List<Character> characters = CharacterManager.Instance.CharacterList;

		Assert.Equal( 28, characters.Count );
		for( int i = 0; i < characters.Count; ++i )
		{
			Character c = characters[i];
			Assert.Equal( i, c.CharacterIndex );
			Assert.Equal( c.GetCharacterPrefabID(), c.CharacterOutfitList[0] );
			Assert.True( c.CharacterOutfitList.Count >= 2 );
			Assert.Equal( c.GetAvailableHeadgear, c.CharacterHeadGearList.Count );
		}
		Assert.Equal( PrefabID.Tea_Senpai, characters[( int )CharacterManager.CharacterID.IVY].GetCharacterPrefabID() );
		Assert.Equal( PrefabID.Archery_Senpai, characters[( int )CharacterManager.CharacterID.PEYTON].GetCharacterPrefabID() );
		Assert.Equal( PrefabID.Young_Senpai_Bunny, characters[1].CharacterOutfitList[1] );
		Assert.Equal( SVGAssetID.SwimClub_Senpai_BunnyEars,
			characters[27].CharacterHeadGearList[( int )CharacterHeadGear.HeadID.WORKER][0] );
	}

	[Fact]
	public void RestartSeatsVisitorsAtItemsOnlyWithCoffeeUsingItAndLeavingSales()
	{
		// Cute Tea Set in area 0, a basketball in area 1, no coffee yet.
		string dir = GameRun.StartInCafe( () =>
		{
			GameManager.Instance.GetCafe.SetItemInArea( 0, GameManager.Instance.GetCafe.ItemList[6] );
			GameManager.Instance.GetCafe.SetItemInArea( 1, GameManager.Instance.GetCafe.ItemList[43] );
		} );
		Cafe cafe = GameManager.Instance.GetCafe;
		Assert.Empty( GameRun.Seated( cafe ) );
		Assert.Empty( cafe.SalesListArea );

		cafe.SetCoffee( cafe.CoffeeList[0], 0 );
		float full = cafe.CoffeeSet[0].GetVolume( 0 );
		DataManager.Instance.SaveToDevice();
		GameRun.Start( dir );

		cafe = GameManager.Instance.GetCafe;
		Assert.Equal( new List<int> { 0, 1 }, GameRun.Seated( cafe ) );
		// The Basketball Captain's favourite item is the basketball: he sits there first.
		Assert.Equal( ( int )CharacterManager.CharacterID.BASKETBALL, cafe.CurrentAreaArray[1].CharacterIndexInArea );
		Assert.Equal( full - 2f, cafe.CoffeeSet[0].GetVolume( 0 ) );
		Assert.Equal( 2 * cafe.CoffeeList[0].SalePrice, cafe.SalesListArea[0] + cafe.SalesListArea[1] );
		Assert.Equal( 1, CharacterManager.Instance.GetCharacterFromIndex( ( int )CharacterManager.CharacterID.BASKETBALL ).VisitCount );
		Assert.Empty( Player.Errors );
	}
}
