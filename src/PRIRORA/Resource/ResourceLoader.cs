using System.Collections.Generic;
using PRIRORA.Resource;
using SVGImporter;
using UnityEngine;

/// <summary>
/// The one way the scenes get assets: LoadResourcePack makes a pack's IDs loadable, GetResource
/// looks an ID up in the loaded packs. Packs stay loaded for the whole run.
/// </summary>
public static class ResourceLoader
{
	private static Dictionary<ResourcePack, ResourceManager> s_packs = new Dictionary<ResourcePack, ResourceManager>();

	/// <summary>
	/// Assets load on first use with Resources.Load, which returns at once, so nothing is ever
	/// pending.
	/// </summary>
	public static bool HasFinishedLoading
	{
		get { return true; }
	}

	/// <summary>
	/// Loading a pack that is already loaded does nothing.
	/// </summary>
	public static void LoadResourcePack( ResourcePack pack )
	{
		if( s_packs.ContainsKey( pack ) )
		{
			return;
		}

		ResourceManager manager = null;
		switch( pack )
		{
		case ResourcePack.Main:			manager = new MainResourceManager(); break;
		case ResourcePack.Title:		manager = new TitleResourceManager(); break;
		case ResourcePack.Game:			manager = new GameResourceManager(); break;
		case ResourcePack.Options:		manager = new OptionsResourceManager(); break;
		case ResourcePack.Character:	manager = new CharacterResourceManager(); break;
		case ResourcePack.Item:			manager = new ItemResourceManager(); break;
		}
		s_packs.Add( manager.GetResourcePack(), manager );
	}

	/// <summary>
	/// A fresh instance of the prefab, put under the root of the scene that is open (so it goes
	/// away with that scene). With instantiate false, the shared prefab asset itself. Null when
	/// no loaded pack has the ID.
	/// </summary>
	public static GameObject GetResource( PrefabID id, bool instantiate = true )
	{
		GameObject prefab = _Find( manager => manager.GetPrefab( id ) );
		if( prefab == null || !instantiate )
		{
			return prefab;
		}

		GameObject obj = Object.Instantiate( prefab ) as GameObject;
		if( SceneManager.Instance != null && SceneManager.Instance.CurrentScene != null )
		{
			obj.transform.parent = SceneManager.Instance.CurrentScene.Root.transform;
		}
		return obj;
	}

	public static Sprite GetResource( SpriteID id )
	{
		return _Find( manager => manager.GetSprite( id ) );
	}

	public static SVGAsset GetResource( SVGAssetID id )
	{
		return _Find( manager => manager.GetSVGAsset( id ) );
	}

	/// <summary>
	/// The asset of the first loaded pack that has the ID.
	/// </summary>
	private static T _Find<T>( System.Func<ResourceManager, T> get ) where T : Object
	{
		foreach( ResourceManager manager in s_packs.Values )
		{
			T asset = get( manager );
			if( asset != null )
			{
				return asset;
			}
		}
		return null;
	}
}
