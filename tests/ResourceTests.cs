using PRIRORA.Resource;
using UnityEngine;
using Xunit;

/// LocalizationText's tables and ResourceLoader's character pack.
[Collection( "Player" )]
public class ResourceTests
{
	/// Reads CharacterResourceManager's own path table.
	private class CharacterPaths : CharacterResourceManager
	{
		public string PathOf( PrefabID id ) { return GetPrefabPathDictionary()[id]; }
	}

	[Fact]
	public void LocalizationTextGivesTableEntry()
	{
		// THEME2 is a theme's name; the theme screen's message has a key of its own.
		Assert.Equal( "Classic Country", LocalizationText.s_main["THEME2"][0] );
		Assert.Equal( "Buy this theme?", LocalizationText.s_main["THEMESCREEN3"][0] );
	}

	[Fact]
	public void CharacterPrefabComesFromCharacterPathTable()
	{
		Player.Boot( GameRun.NewDataDir(), 1, () => { } );
		ResourceLoader.LoadResourcePack( ResourcePack.Character );

		string path = new CharacterPaths().PathOf( PrefabID.Nerd_Senpai );
		GameObject obj = ResourceLoader.GetResource( PrefabID.Nerd_Senpai, true );

		Assert.StartsWith( path.Substring( path.LastIndexOf( '/' ) + 1 ), obj.name );
	}
}
