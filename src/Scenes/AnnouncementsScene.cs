using UnityEngine;
using System.Collections;

/// <summary>
/// The news: opens the newest post's address, read from Main.NewsURL (the body of its answer is
/// the address).
/// </summary>
public class AnnouncementsScene : ChildScene
{
	/// <summary>
	/// PlayerPrefs keys: the newest address read, and 1 once it was opened (GameScene's mail icon).
	/// </summary>
	private const string NEWS_URL_KEY = "newsURL";
	private const string HAS_VIEWED_KEY = "hasViewedNews";

	protected override PrefabID RootPrefab
	{
		get { return PrefabID.AnnouncementsRoot; }
	}

	public delegate void OnCheckedURL();

	protected override void _InitializeScene( params object[] param )
	{
		base._InitializeScene( param );

		CheckForNewURL( _OpenNews );
	}

	/// <summary>
	/// Opens the newest address known (offline, the one read last) and marks the news viewed.
	/// </summary>
	private void _OpenNews()
	{
		string url = PlayerPrefs.GetString( NEWS_URL_KEY, string.Empty );
		if( m_rootObj == null || url.Length == 0 )
		{
			return;
		}

		Application.OpenURL( url );
		PlayerPrefs.SetInt( HAS_VIEWED_KEY, 1 );
		PlayerPrefs.Save();
		GameParam.HasNewTumblrURL = false;
	}

	/// <summary>
	/// Reads the newest post's address; when it differs from the one kept, keeps it and marks it
	/// not viewed. GameParam.HasNewTumblrURL tells whether the one kept is still to be viewed.
	/// Then calls back (also when offline).
	/// </summary>
	public static void CheckForNewURL( OnCheckedURL onChecked )
	{
		if( Main.Instance == null )
		{
			onChecked();
			return;
		}
		Main.Instance.StartCoroutine( _CheckForNewURL( Main.Instance.NewsURL, onChecked ) );
	}

	private static IEnumerator _CheckForNewURL( string newsURL, OnCheckedURL onChecked )
	{
		WWW www = new WWW( newsURL );
		yield return www;

		string url = www.text.Trim();
		if( string.IsNullOrEmpty( www.error ) && url.Length > 0 )
		{
			if( url != PlayerPrefs.GetString( NEWS_URL_KEY, string.Empty ) )
			{
				PlayerPrefs.SetString( NEWS_URL_KEY, url );
				PlayerPrefs.SetInt( HAS_VIEWED_KEY, 0 );
				PlayerPrefs.Save();
			}
			GameParam.HasNewTumblrURL = PlayerPrefs.GetInt( HAS_VIEWED_KEY, 0 ) == 0;
		}

		onChecked();
	}
}
