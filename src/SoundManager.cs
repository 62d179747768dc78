using UnityEngine;

/// <summary>
/// Plays the sound effects. Made on first use and kept across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	public enum SfxID
	{
		Confirm,
		Cancel,
		Swipe,
		Coins,
		Error,
		Coffee,
		Buy,
		Knob,
		Shake,
		Swish,
		Sparkle,
		Bite
	}

	private static SoundManager m_instance = null;
	public static SoundManager Instance
	{
		get
		{
			if( m_instance == null )
			{
				GameObject obj = new GameObject( "SoundManager" );
				DontDestroyOnLoad( obj );
				m_instance = obj.AddComponent<SoundManager>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// The engine here has no audio output, so playing an effect only logs it.
	/// </summary>
	public void PlaySFX( SfxID id )
	{
		Debug.Log( "sfx: " + id );
	}
}
