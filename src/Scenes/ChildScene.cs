using UnityEngine;
using PRIRORA.UI;

/// <summary>
/// A screen opened over another one: builds its root from its own prefab, and the back button or the
/// device back button fades to black and closes it. The shop, inventory, daily, notes and the other
/// smaller screens derive from it.
/// </summary>
public abstract class ChildScene : Scene
{
	protected GameObject m_rootObj;

	/// <summary>
	/// The prefab this screen is built from.
	/// </summary>
	protected abstract PrefabID RootPrefab { get; }

	protected override void _InitializeScene( params object[] param )
	{
		m_rootObj = ResourceLoader.GetResource( RootPrefab, true );
		UILib.AutoPositionOnScreen( m_rootObj );
		UILib.AddDefaultButton( m_rootObj.transform.FindChild( "UPPER_LEFT/back button" ), OnDeviceBackButtonPress );
	}

	protected override bool _HasInitializeScene()
	{
		return !UtilityLib.CheckIfOneIsNull( m_rootObj );
	}

	public override void OnDeviceBackButtonPress()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Cancel );
		}
		_ExitScene();
	}

	/// <summary>
	/// Closes the screen behind a fade to black; the screen under it fades back in.
	/// </summary>
	protected void _ExitScene()
	{
		UIManager.IsActive = false;
		TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
		{
			if( SceneManager.Instance != null )
			{
				SceneManager.Instance.ExitCurrentScene();
			}
		} );
	}

	/// <summary>
	/// Plays the confirm sound and opens the screen T over this one behind a fade to black.
	/// </summary>
	protected void _OpenScene<T>( params object[] param ) where T : Scene, new()
	{
		if( SoundManager.Instance != null )
		{
			SoundManager.Instance.PlaySFX( SoundManager.SfxID.Confirm );
		}
		UIManager.IsActive = false;
		TransitionAnimationManager.StartTransition( TransitionAnimationManager.TransitionTypes.BLACK_FADE_IN, () =>
		{
			SceneManager.Instance.SetCurrentSceneChild<T>( param );
		} );
	}

	/// <summary>
	/// The Chinese text of a LocalizationText.s_main key.
	/// </summary>
	protected static string _Text( string key )
	{
		return LocalizationText.s_main[key][1];
	}

	/// <summary>
	/// The int at param[index], or the fallback when the caller passed fewer parameters.
	/// </summary>
	protected static int _IntParam( object[] param, int index, int fallback )
	{
		return param != null && param.Length > index ? ( int )param[index] : fallback;
	}
}
