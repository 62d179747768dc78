using UnityEngine;
using System.Collections.Generic;

using PRIRORA.UI;

/// <summary>
/// The open scenes as a stack: the top one is current and runs; the ones under it are paused.
/// A paused scene stays shown (popups open over the cafe); a scene that must not show hides its
/// own objects in _PauseScene.
/// </summary>
public class SceneManager : MonoBehaviour
{
	private static SceneManager m_instance = null;
	public static SceneManager Instance
	{
		get { return m_instance; }
	}

	private List<Scene> m_scenes = new List<Scene>();

	/// <summary>
	/// The top scene, or null when none is open.
	/// </summary>
	public Scene CurrentScene
	{
		get { return m_scenes.Count > 0 ? m_scenes[m_scenes.Count - 1] : null; }
	}

	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}

	/// <summary>
	/// Pauses the current scene and opens a new T on top of it. The new scene is current already
	/// while it loads its resources and initializes.
	/// </summary>
	public void SetCurrentSceneChild<T>( params object[] param ) where T : Scene, new()
	{
		Scene parent = CurrentScene;
		if( parent != null )
		{
			parent.Pause();
		}

		Scene scene = new GameObject( typeof( T ).Name ).AddComponent<T>();
		m_scenes.Add( scene );
		scene.Open( parent, param );
	}

	/// <summary>
	/// Closes the current scene (its Root and all under it) and unpauses the one under it, which
	/// is current again at once: a scene opened right after goes on top of it.
	/// </summary>
	public void ExitCurrentScene()
	{
		Scene scene = CurrentScene;
		if( scene == null )
		{
			return;
		}

		scene.Dispose();
		Destroy( scene.gameObject );
		m_scenes.Remove( scene );

		Scene parent = CurrentScene;
		if( parent != null )
		{
			parent.Unpause();
		}
	}

	/// <summary>
	/// Input first (taps to buttons, then the device back button), then the top scene.
	/// </summary>
	void Update()
	{
		UIManager.Update();

		Scene scene = CurrentScene;
		if( scene == null )
		{
			return;
		}

		if( Input.GetKeyDown( KeyCode.Escape ) && UIManager.IsActive && scene.IsReady )
		{
			scene.OnDeviceBackButtonPress();
			if( scene != CurrentScene )
			{
				return;
			}
		}

		scene.Step( Time.deltaTime );
	}
}
