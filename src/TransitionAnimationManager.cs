using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// Fades between screens and shows the loading screen.
/// BLACK_FADE_IN covers the screen with black and then runs its callback (scenes change behind
/// the black); BLACK_FADE_OUT uncovers it and gives input back (UIManager.IsActive).
/// PreviousAnimation is the last transition started, and NONE again once the screen is
/// uncovered. A scene opened behind a fade-in sees BLACK_FADE_IN and may start the fade-out
/// itself; when the fade-in's callback starts none, the fade-out follows by itself, so the
/// screen never stays black.
/// </summary>
public static class TransitionAnimationManager
{
	public enum TransitionTypes
	{
		NONE,
		BLACK_FADE_IN,
		BLACK_FADE_OUT
	}

	public delegate void OnFinishTransitionAnim();

	/// Length of a fade in seconds.
	private const float TRANSITION_TIME = 0.25f;

	private static TransitionRunner s_runner = null;
	private static TransitionTypes s_previous = TransitionTypes.NONE;
	private static TransitionTypes s_current = TransitionTypes.NONE;
	private static bool s_isRunning = false;
	private static float s_time = 0f;
	private static int s_startCount = 0;
	private static OnFinishTransitionAnim s_onFinish = null;

	private static GameObject s_loadingScreen = null;

	public static TransitionTypes PreviousAnimation
	{
		get
		{
			_CheckRunner();
			return s_previous;
		}
	}

	public static bool HasFinishedAnimation
	{
		get
		{
			_CheckRunner();
			return !s_isRunning;
		}
	}

	/// <summary>
	/// Whether the loading screen shows its progress bar.
	/// </summary>
	public static bool IsBarActive
	{
		set
		{
			if( s_loadingScreen != null )
			{
				s_loadingScreen.transform.FindChild( "bar" ).gameObject.SetActive( value );
			}
		}
	}

	/// <summary>
	/// Starts a fade; onFinish runs when it ends. Starting the fade that is already running only
	/// adds the callback. Starting another one ends the running one at once (its callback runs).
	/// </summary>
	public static void StartTransition( TransitionTypes type, OnFinishTransitionAnim onFinish = null )
	{
		_CheckRunner();

		if( s_isRunning && s_current == type )
		{
			s_onFinish += onFinish;
			return;
		}

		if( s_runner == null )
		{
			GameObject obj = new GameObject( "TransitionAnimationManager" );
			Object.DontDestroyOnLoad( obj );
			s_runner = obj.AddComponent<TransitionRunner>();
		}

		OnFinishTransitionAnim interrupted = s_isRunning ? s_onFinish : null;

		s_current = type;
		s_previous = type;
		s_time = 0f;
		s_isRunning = true;
		s_onFinish = onFinish;
		s_startCount++;

		if( interrupted != null )
		{
			interrupted();
		}
	}

	/// <summary>
	/// Shows the loading screen with the text, kept across scenes (every caller gives no parent).
	/// </summary>
	public static void CreateLoadingScreen( Transform parent = null, bool isBarActive = true, string text = null )
	{
		if( s_loadingScreen == null )
		{
			s_loadingScreen = new GameObject( "loading screen" );
			Object.DontDestroyOnLoad( s_loadingScreen );

			GameObject textObj = new GameObject( "text" );
			textObj.transform.parent = s_loadingScreen.transform;
			textObj.AddComponent<TextMesh>();

			GameObject barObj = new GameObject( "bar" );
			barObj.transform.parent = s_loadingScreen.transform;
		}

		s_loadingScreen.SetActive( true );
		UtilityLib.ChangeText( s_loadingScreen.transform.FindChild( "text" ).GetComponent<TextMesh>(),
			text ?? string.Empty );
		IsBarActive = isBarActive;
	}

	/// <summary>
	/// Hides the loading screen; nothing happens when none shows.
	/// </summary>
	public static void CloseLoadingScreen()
	{
		if( s_loadingScreen != null )
		{
			s_loadingScreen.SetActive( false );
		}
	}

	/// <summary>
	/// The engine was reset (its objects destroyed): nothing runs any more.
	/// </summary>
	private static void _CheckRunner()
	{
		if( s_runner == null && ( s_isRunning || s_previous != TransitionTypes.NONE ) )
		{
			s_isRunning = false;
			s_previous = TransitionTypes.NONE;
			s_current = TransitionTypes.NONE;
			s_onFinish = null;
		}
	}

	private static void _Step( float dt )
	{
		if( !s_isRunning )
		{
			return;
		}

		s_time += dt;
		if( s_time >= TRANSITION_TIME )
		{
			_Finish();
		}
	}

	private static void _Finish()
	{
		TransitionTypes type = s_current;
		OnFinishTransitionAnim onFinish = s_onFinish;
		s_onFinish = null;
		s_isRunning = false;

		if( type != TransitionTypes.BLACK_FADE_IN )
		{
			s_previous = TransitionTypes.NONE;
			UIManager.IsActive = true;
		}

		int startCount = s_startCount;
		if( onFinish != null )
		{
			onFinish();
		}

		// Nobody uncovered the new screen: do it now.
		if( type == TransitionTypes.BLACK_FADE_IN && startCount == s_startCount )
		{
			StartTransition( TransitionTypes.BLACK_FADE_OUT );
		}
	}

	/// <summary>
	/// Runs the fade frame by frame.
	/// </summary>
	private class TransitionRunner : MonoBehaviour
	{
		void Update()
		{
			_Step( Time.deltaTime );
		}
	}
}
