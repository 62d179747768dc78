using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// The cafe and the characters, joined as the game joins them: Main loads the save, GameScene makes
/// the GameManager (which makes the CharacterManager and chooses the visitors), the save keeps them.
[Collection( "Player" )]
public class CafeTests
{
	private static string _NewDataDir()
	{
		return Path.Combine( Path.GetTempPath(), "cafetests-" + Guid.NewGuid().ToString( "N" ) );
	}

	/// Starts the game from Main, which opens GameScene, which makes the GameManager.
	private static Cafe _Start( string dataDir )
	{
		Player.Boot( dataDir, 1, () => { new GameObject( "Main" ).AddComponent<Main>(); } );
		Player.Step( 5 );
		Assert.NotNull( DataManager.Instance );
		Assert.NotNull( GameManager.Instance );
		Assert.NotNull( CharacterManager.Instance );
		return GameManager.Instance.GetCafe;
	}

	private static List<int> _Seated( Cafe cafe )
	{
		List<int> areas = new List<int>();
		foreach( Area area in cafe.CurrentAreaArray )
		{
			if( area.CharacterIndexInArea != ( int )CharacterManager.CharacterID.NONE )
			{
				areas.Add( area.AreaIndex );
			}
		}
		return areas;
	}

	[Fact]
	public void CharacterManagerBuildsTwentyEightCharactersWithCostumes()
	{
		_Start( _NewDataDir() );
		List<Character> characters = CharacterManager.Instance.CharacterList;

		Assert.Equal( 28, characters.Count );
		Assert.Equal( CharacterManager.m_characterIdleAnimation.Length, characters.Count );
		for( int i = 0; i < characters.Count; ++i )
		{
			Character c = characters[i];
			Assert.Equal( i, c.CharacterIndex );
			Assert.Equal( c.GetCharacterPrefabID(), c.CharacterOutfitList[0] );
			Assert.True( c.CharacterOutfitList.Count >= 2 );
			Assert.Equal( c.GetAvailableHeadgear, c.CharacterHeadGearList.Count );
			Assert.Equal( 2, c.CharacterHeadGearList[0].Length );
			Assert.Equal( 4, c.CharacterNames.Length );
			Assert.NotNull( c.CurrentBody );
			Assert.Equal( 0, c.CurrentBody.CostumeCharacterIndex );
			Assert.Equal( 0, c.VisitCount );
			Assert.Equal( 0, c.InterestLevel );
		}

		Assert.Equal( PrefabID.Tea_Senpai, characters[( int )CharacterManager.CharacterID.IVY].GetCharacterPrefabID() );
		Assert.Equal( PrefabID.Archery_Senpai, characters[( int )CharacterManager.CharacterID.PEYTON].GetCharacterPrefabID() );
		Assert.Equal( PrefabID.Swimmer_Senpai, characters[27].GetCharacterPrefabID() );
		Assert.Equal( "泉", characters[0].CharacterName );
		// Special faces of Delinquent, Goat and Crammer (InteractionsScene reads [0][1]).
		Assert.Equal( SVGAssetID.Goat_Senpai_SPECIALFACE, characters[11].CharacterHeadGearList[0][1] );
		// Young's bunny body carries its own head (GameScene skips the head swap for outfit 1).
		Assert.Equal( PrefabID.Young_Senpai_Bunny, characters[1].CharacterOutfitList[1] );
		// Easter bunny ears: EYE for most, WORKER for the two beach characters.
		Assert.Equal( SVGAssetID.Nerd_Senpai_FACE_BunnyEars,
			characters[0].CharacterHeadGearList[( int )CharacterHeadGear.HeadID.EYE][0] );
		Assert.Equal( SVGAssetID.SwimClub_Senpai_BunnyEars,
			characters[27].CharacterHeadGearList[( int )CharacterHeadGear.HeadID.WORKER][0] );

		// The cafe's data: 70 items, 7 coffees, their sprites from the item pack.
		Cafe cafe = GameManager.Instance.GetCafe;
		ResourceLoader.LoadResourcePack( ResourcePack.Character );
		ResourceLoader.LoadResourcePack( ResourcePack.Item );
		Player.Step( 1 );
		Assert.Equal( 70, cafe.ItemList.Count );
		Assert.Equal( 7, cafe.CoffeeList.Count );
		Assert.Equal( 14, cafe.CurrentAreaArray.Length );
		Assert.NotNull( cafe.ItemList[69].GetSprite );
		Assert.NotNull( cafe.CoffeeList[0].GetSprite );
		Assert.NotNull( characters[8].GetCharacterFaceSVG() );
	}

	[Fact]
	public void RestartWithItemsAndCoffeeSeatsVisitorsUsesCoffeeAndLeavesSales()
	{
		string dir = _NewDataDir();
		Cafe cafe = _Start( dir );
		Assert.Empty( _Seated( cafe ) );
		Assert.Empty( cafe.SalesListArea );

		// Cute Tea Set in area 0, a basketball in area 1, free coffee in machine 0.
		cafe.SetItemInArea( 0, cafe.ItemList[6] );
		cafe.SetItemInArea( 1, cafe.ItemList[43] );
		cafe.SetCoffee( cafe.CoffeeList[0], 0 );
		float full = cafe.CoffeeSet[0].GetVolume( 0 );
		Assert.Equal( cafe.CoffeeSet[0].FullVolume, ( int )full );
		DataManager.Instance.SaveToDevice();

		cafe = _Start( dir );
		Assert.Equal( new List<int> { 0, 1 }, _Seated( cafe ) );
		// The Basketball Captain's favourite item is the basketball: he sits there first.
		Assert.Equal( ( int )CharacterManager.CharacterID.BASKETBALL, cafe.CurrentAreaArray[1].CharacterIndexInArea );
		Assert.Equal( 6, cafe.CurrentAreaArray[0].ItemInArea.ItemIndex );
		Assert.Equal( full - 2f, cafe.CoffeeSet[0].GetVolume( 0 ) );
		Assert.Equal( 2, cafe.SalesListArea.Count );
		Assert.Equal( 2 * cafe.CoffeeList[0].SalePrice, cafe.SalesListArea[0] + cafe.SalesListArea[1] );
		Character guest = CharacterManager.Instance.GetCharacterFromIndex( cafe.CurrentAreaArray[0].CharacterIndexInArea );
		Character captain = CharacterManager.Instance.GetCharacterFromIndex( ( int )CharacterManager.CharacterID.BASKETBALL );
		Assert.Equal( 1, guest.VisitCount );
		Assert.Equal( 1, captain.VisitCount );
		Assert.Equal( 1, captain.InterestLevel );

		// The next start reads the visits back and adds the new ones.
		cafe = _Start( dir );
		captain = CharacterManager.Instance.GetCharacterFromIndex( ( int )CharacterManager.CharacterID.BASKETBALL );
		Assert.Equal( 2, captain.VisitCount );
		Assert.Equal( 2, captain.InterestLevel );
		Assert.True( captain.IsNoteNew );
		Assert.Equal( 4, cafe.SalesListArea.Count );
		Assert.Equal( full - 4f, cafe.CoffeeSet[0].GetVolume( 0 ) );
		Assert.Empty( Player.Errors );
	}

	[Fact]
	public void RestartWithItemsButNoCoffeeSeatsNobody()
	{
		string dir = _NewDataDir();
		Cafe cafe = _Start( dir );
		cafe.SetItemInArea( 0, cafe.ItemList[6] );
		cafe.SetItemInArea( 10, cafe.ItemList[14] );
		DataManager.Instance.SaveToDevice();

		cafe = _Start( dir );
		Assert.Equal( 6, cafe.CurrentAreaArray[0].ItemInArea.ItemIndex );
		Assert.Equal( 14, cafe.CurrentAreaArray[12].ItemInArea.ItemIndex );
		Assert.Equal( 0f, cafe.CoffeeSet[0].GetVolume( 0 ) );
		Assert.Empty( _Seated( cafe ) );
		Assert.Empty( cafe.SalesListArea );
		foreach( Character c in CharacterManager.Instance.CharacterList )
		{
			Assert.Equal( 0, c.VisitCount );
		}
	}
}
