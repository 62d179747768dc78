using UnityEngine;
using System.Collections;

/// <summary>
/// The start of the game, on the first scene's "Main" object: makes the managers, reads the save,
/// checks for a new day and opens GameScene. Kept across loads; Application.LoadLevel(0) makes a
/// new Main, which replaces this one and so starts the game over from the save.
/// </summary>
public class Main : MonoBehaviour
{
	/// <summary>
	/// The screen size the layouts were made for.
	/// </summary>
	private const float DESIGN_WIDTH = 640f;
	private const float DESIGN_HEIGHT = 1136f;

	private static Main m_instance = null;
	public static Main Instance
	{
		get { return m_instance; }
	}

	/// <summary>
	/// Asked by CheckIfInternetAvailable; any answer without an error means online.
	/// </summary>
	public string InternetCheckURL = "http://127.0.0.1:8765/";

	/// <summary>
	/// Where the news (AnnouncementsScene) is read from.
	/// </summary>
	public string NewsURL = "http://127.0.0.1:8765/news";

	/// <summary>
	/// The screen size over the design size (1,1 on a 640x1136 screen).
	/// </summary>
	public Vector3 AspectScale
	{
		get { return new Vector3( Screen.width / DESIGN_WIDTH, Screen.height / DESIGN_HEIGHT, 1f ); }
	}

	void Awake()
	{
		// The old Main goes with the managers on it, so the new one reads the save again.
		if( m_instance != null && m_instance != this )
		{
			DestroyImmediate( m_instance.gameObject );
		}
		m_instance = this;
	}

	void Start()
	{
		DontDestroyOnLoad( gameObject );

		gameObject.AddComponent<DatabaseManager>();
		gameObject.AddComponent<DataManager>();
		gameObject.AddComponent<SceneManager>();

		if( DataManager.Instance.GetPlayerID() == string.Empty )
		{
			DataManager.Instance.CreateNewPlayerID();
		}

		// The daily flags; the visitors are chosen by the cafe when GameScene makes it.
		DataManager.Instance.CheckNewDay();

		StartCoroutine( CheckIfInternetAvailable() );

		SceneManager.Instance.SetCurrentSceneChild<GameScene>();
	}

	void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}

	/// <summary>
	/// Back in the foreground: starts over (new day, new visitors) unless a screen that sends the
	/// app away for a while (keyboard, mail, sign-in) has cleared WillReset.
	/// </summary>
	void OnApplicationPause( bool isPaused )
	{
		if( !isPaused && GameParam.WillReset )
		{
			CallReset();
		}
	}

	/// <summary>
	/// Saves and starts the game over from the first scene, as at launch.
	/// </summary>
	public void CallReset()
	{
		if( DataManager.Instance != null )
		{
			DataManager.Instance.SaveToDevice();
		}

		Application.LoadLevel( 0 );
	}

	/// <summary>
	/// Sets GameParam.IsInternetAvailable from a request to InternetCheckURL;
	/// GameParam.IsCheckingInternet is true while it runs.
	/// </summary>
	public IEnumerator CheckIfInternetAvailable()
	{
		GameParam.IsCheckingInternet = true;

		WWW www = new WWW( InternetCheckURL );
		yield return www;

		GameParam.IsInternetAvailable = string.IsNullOrEmpty( www.error );
		GameParam.IsCheckingInternet = false;
	}
}
