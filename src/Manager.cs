using UnityEngine;

/// <summary>
/// A part of the game's logic that lives under a scene's Root (UtilityLib.CreateManager makes it
/// and initializes it), so it goes away with that scene.
/// </summary>
public class Manager : MonoBehaviour
{
	/// <summary>
	/// Whether the Manager's init is done or still needs more time.
	/// </summary>
	protected virtual bool _HasInitialized()
	{
		return true;
	}

	/// <summary>
	/// Called once, right after the Manager is created.
	/// </summary>
	/// <param name="param">Arguments being passed to the Manager.</param>
	protected virtual void _Initialize( params object[] param )
	{
	}

	/// <summary>
	/// For UtilityLib.CreateManager.
	/// </summary>
	internal void Initialize( params object[] param )
	{
		_Initialize( param );
	}
}
