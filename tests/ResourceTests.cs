/*
 * Loads the character pack and checks that a prefab fetched by ID is named after the last segment
 * of that ID's path in CharacterResourceManager's own path table.
 */
using PRIRORA.Resource;
using UnityEngine;
using Xunit;

/// ResourceLoader's character pack.
[Collection( "Player" )]
public class ResourceTests
{
	/// Reads CharacterResourceManager's own path table.
	private class CharacterPaths : CharacterResourceManager
	{
		public string PathOf( PrefabID id ) { return GetPrefabPathDictionary()[id]; }
	}

	[Fact]
	public void CharacterPrefabComesFromCharacterPathTable()
	{
		Player.Boot( GameRun.NewDataDir(), 1, () => { } );
		ResourceLoader.LoadResourcePack( ResourcePack.Character );

		string path = new CharacterPaths().PathOf( PrefabID.Nerd_Senpai );
		GameObject obj = ResourceLoader.GetResource( PrefabID.Nerd_Senpai, true );

		// For a path "x/y/Name" the prefix checked is "Name"; StartsWith allows any suffix on the
		// object's name.
		Assert.StartsWith( path.Substring( path.LastIndexOf( '/' ) + 1 ), obj.name );
	}
}
