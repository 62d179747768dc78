using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PRIRORA.Security;
using UnityEngine;
using Xunit;

/// Starts the game as the host does, for the tests: the engine is one per process, so every test
/// class that uses it is in the "Player" collection.
public static class GameRun
{
	/// The game's settable statics as they are before any test changes them (their lists start empty).
	private static readonly Dictionary<FieldInfo, object> s_initialStatics = new Dictionary<FieldInfo, object>();

	static GameRun()
	{
		foreach( Type type in new Type[] { typeof( GameParam ), typeof( PRIRORA.UI.UIManager ) } )
		{
			foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic ) )
			{
				if( !field.IsInitOnly && !field.IsLiteral )
				{
					s_initialStatics[field] = field.GetValue( null );
				}
			}
		}
	}

	public static string NewDataDir()
	{
		return Path.Combine( Path.GetTempPath(), "cafetests-" + Guid.NewGuid().ToString( "N" ) );
	}

	/// <summary>
	/// Boots the engine on the data folder with Main, as the host does, and runs the start.
	/// </summary>
	public static void Start( string dataDir, string checkUrl = null, string newsUrl = null )
	{
		// A new process starts with the game's statics as initialised; so does each start here.
		foreach( KeyValuePair<FieldInfo, object> initial in s_initialStatics )
		{
			object value = initial.Value;
			initial.Key.SetValue( null, value is IList ? Activator.CreateInstance( value.GetType() ) : value );
		}
		Player.Boot( dataDir, 1, () =>
		{
			Main main = new GameObject( "Main" ).AddComponent<Main>();
			main.InternetCheckURL = checkUrl ?? main.InternetCheckURL;
			main.NewsURL = newsUrl ?? main.NewsURL;
		} );
		Player.Wait( 2f );
	}

	/// <summary>
	/// Starts on a save whose tutorial is done (setup, if given, changes the save first) and
	/// waits in the cafe.
	/// </summary>
	public static string StartInCafe( Action setup = null, string dataDir = null )
	{
		dataDir = dataDir ?? NewDataDir();
		Start( dataDir );
		DataManager.Instance.Save( DataManager.DataID.HasDoneTutorial, true );
		DataManager.Instance.Save( DataManager.DataID.PlayerName, "Tester" );
		DataManager.Instance.Save( DataManager.DataID.CafeName, "Corner" );
		if( setup != null )
		{
			setup();
		}
		DataManager.Instance.SaveToDevice();
		Start( dataDir );
		return dataDir;
	}

	public static void Tap( string path )
	{
		Assert.True( Player.Tap( path ), "no object " + path );
		Player.Wait( 1f );
	}

	/// <summary>
	/// The areas where a character sits.
	/// </summary>
	public static List<int> Seated( Cafe cafe )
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

	public static int Coins()
	{
		return ( SecureInt )DataManager.Instance.Get( DataManager.DataID.Coins );
	}

	/// <summary>
	/// The text of the TextMeshPro at the path.
	/// </summary>
	public static string Text( string path )
	{
		GameObject obj = GameObject.Find( path );
		Assert.True( obj != null, "no object " + path );
		return obj.GetComponent<TMPro.TextMeshPro>().text;
	}
}
