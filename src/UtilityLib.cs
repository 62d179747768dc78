using UnityEngine;
using TMPro;

/// <summary>
/// Small null-safe helpers used all over the scenes.
/// </summary>
public static class UtilityLib
{
	/// <summary>
	/// Makes a T on a new object under the scene's Root (so it goes away with the scene) and
	/// initializes it.
	/// </summary>
	public static T CreateManager<T>( Scene owner ) where T : Manager
	{
		GameObject obj = new GameObject( typeof( T ).Name );
		if( owner != null )
		{
			obj.transform.parent = owner.Root.transform;
		}

		T manager = obj.AddComponent<T>();
		manager.Initialize();
		return manager;
	}

	public static void SafeSetActive( GameObject obj, bool isActive )
	{
		if( obj != null )
		{
			obj.SetActive( isActive );
		}
	}

	public static void SafeSetActive( Transform trans, bool isActive )
	{
		if( trans != null )
		{
			trans.gameObject.SetActive( isActive );
		}
	}

	/// <summary>
	/// Writes the text into the TextMesh on the object, or else its TextMeshPro.
	/// </summary>
	public static void ChangeText( Transform trans, string text )
	{
		if( trans == null )
		{
			return;
		}

		TextMesh[] textMeshes = trans.GetComponents<TextMesh>();
		if( textMeshes.Length > 0 )
		{
			ChangeText( textMeshes[0], text );
			return;
		}
		ChangeText( trans.GetComponent<TextMeshPro>(), text );
	}

	public static void ChangeText( TextMesh textMesh, string text )
	{
		if( textMesh != null )
		{
			textMesh.text = text;
		}
	}

	public static void ChangeText( TextMeshPro textPro, string text )
	{
		if( textPro != null )
		{
			textPro.text = text;
		}
	}

	/// <summary>
	/// Scales the object so that its size in the world is the given one, whatever its parents'
	/// scale.
	/// </summary>
	public static void SetLossyScale( Transform trans, Vector3 scale )
	{
		if( trans == null )
		{
			return;
		}

		Vector3 parentScale = trans.parent != null ? trans.parent.lossyScale : Vector3.one;
		trans.localScale = new Vector3( _Divide( scale.x, parentScale.x ),
			_Divide( scale.y, parentScale.y ), _Divide( scale.z, parentScale.z ) );
	}

	/// <summary>
	/// True when any of the objects is null or destroyed.
	/// </summary>
	public static bool CheckIfOneIsNull( params object[] objs )
	{
		if( objs == null )
		{
			return true;
		}

		foreach( object obj in objs )
		{
			if( obj == null || ( obj is Object && ( Object )obj == null ) )
			{
				return true;
			}
		}
		return false;
	}

	public static void SafeDestroy( GameObject obj )
	{
		if( obj != null )
		{
			Object.Destroy( obj );
		}
	}

	private static float _Divide( float a, float b )
	{
		return b != 0f ? a / b : a;
	}
}
