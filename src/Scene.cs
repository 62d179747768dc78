using UnityEngine;

/// <summary>
/// A screen of the game. SceneManager makes it on a GameObject of its own (Root), opens it on top
/// of the current scene and runs it; everything a scene builds goes under Root, so it goes away
/// with the scene. Subclasses override only the steps they need.
/// </summary>
public class Scene : MonoBehaviour
{
	private Scene m_parent;
	private object[] m_param;
	private bool m_isInitCalled;
	private bool m_isReady;

	/// <summary>
	/// The scene's own GameObject.
	/// </summary>
	public GameObject Root
	{
		get { return gameObject; }
	}

	/// <summary>
	/// The scene under this one (paused while this one is open); null for the first scene.
	/// </summary>
	public Scene Parent
	{
		get { return m_parent; }
	}

	/// <summary>
	/// Called once when the scene opens, before _InitializeScene.
	/// </summary>
	public virtual void LoadResources()
	{
	}

	/// <summary>
	/// _InitializeScene waits until this is true.
	/// </summary>
	public virtual bool HasLoadedResources()
	{
		return true;
	}

	/// <summary>
	/// Called when the scene closes, before its Root is destroyed.
	/// </summary>
	protected virtual void _DisposeScene()
	{
	}

	/// <summary>
	/// Polled each frame after _InitializeScene until it is true; _UpdateScene runs from then on.
	/// </summary>
	protected virtual bool _HasInitializeScene()
	{
		return true;
	}

	/// <param name="param">The arguments given to SetCurrentSceneChild.</param>
	protected virtual void _InitializeScene( params object[] param )
	{
	}

	/// <summary>
	/// Called each frame while the scene is on top and initialized.
	/// </summary>
	protected virtual void _UpdateScene( float dt )
	{
	}

	/// <summary>
	/// Called when the scene on top of this one has closed.
	/// </summary>
	protected virtual void _UnpauseScene()
	{
	}

	/// <summary>
	/// Called when a scene opens on top of this one.
	/// </summary>
	protected virtual void _PauseScene()
	{
	}

	/// <summary>
	/// The device back button, pressed while this scene is on top.
	/// </summary>
	public virtual void OnDeviceBackButtonPress()
	{
	}

	//
	// Called by SceneManager
	//

	internal bool IsReady
	{
		get { return m_isReady; }
	}

	internal void Open( Scene parent, object[] param )
	{
		m_parent = parent;
		m_param = param;
		LoadResources();
		_TryInitialize();
	}

	/// <summary>
	/// One frame on top: initializes once the resources are loaded, polls the init until it is
	/// done, then updates.
	/// </summary>
	internal void Step( float dt )
	{
		if( !m_isReady )
		{
			if( !m_isInitCalled )
			{
				_TryInitialize();
				return;
			}
			if( !_HasInitializeScene() )
			{
				return;
			}
			m_isReady = true;
		}
		_UpdateScene( dt );
	}

	private void _TryInitialize()
	{
		if( HasLoadedResources() )
		{
			m_isInitCalled = true;
			_InitializeScene( m_param );
		}
	}

	internal void Pause()
	{
		_PauseScene();
	}

	internal void Unpause()
	{
		_UnpauseScene();
	}

	internal void Dispose()
	{
		_DisposeScene();
	}
}
