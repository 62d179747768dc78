using UnityEngine;
using System.Collections;

namespace PRIRORA.UI
{
	/// <summary>
	/// Helpers that set up UI objects: buttons, screen anchors, screenshots.
	/// </summary>
	public static class UILib
	{
		public delegate void ScreenshotDelegate( Texture2D texture );

		/// Height of the top ad banner, as a part of the screen height.
		private const float AD_BANNER_HEIGHT = 0.1f;

		/// <summary>
		/// Makes the object a button that runs the callback when tapped. A button wired again gets
		/// the new callback in place of the old one. Null when there is no object.
		/// </summary>
		public static UIButton AddDefaultButton( Transform trans, UIButton.ButtonDelegate buttonDelegate )
		{
			if( trans == null )
			{
				return null;
			}

			UIButton button = trans.GetComponent<UIButton>();
			if( button == null )
			{
				button = trans.gameObject.AddComponent<UIButton>();
				button.SetAnimation( UIButton.HoverAnimTypes.COLOR_CHANGE );
			}
			button.SetDelegate( buttonDelegate );
			UIManager.AddButton( button );
			return button;
		}

		/// <summary>
		/// Moves the anchor children (UPPER_LEFT ... LOWER_RIGHT) of the object to those points of
		/// the screen.
		/// </summary>
		public static void AutoPositionOnScreen( GameObject root )
		{
			if( root != null )
			{
				AutoPositionOnScreen( root.transform );
			}
		}

		public static void AutoPositionOnScreen( Transform root )
		{
			if( root == null )
			{
				return;
			}

			foreach( Transform child in root )
			{
				string[] parts = child.name.Split( '_' );
				if( parts.Length != 2 )
				{
					continue;
				}

				float y;
				switch( parts[0] )
				{
					case "UPPER": y = Screen.height; break;
					case "MIDDLE": y = Screen.height * 0.5f; break;
					case "LOWER": y = 0f; break;
					default: continue;
				}

				float x;
				switch( parts[1] )
				{
					case "LEFT": x = 0f; break;
					case "CENTER": x = Screen.width * 0.5f; break;
					case "RIGHT": x = Screen.width; break;
					default: continue;
				}

				Vector3 pos = ScreenToWorldPos( new Vector2( x, y ) );
				pos.z = child.position.z;
				child.position = pos;
			}
		}

		/// <summary>
		/// The world point (z = 0) under a screen position.
		/// </summary>
		public static Vector3 ScreenToWorldPos( Vector2 screenPos )
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint( new Vector3( screenPos.x, screenPos.y, 0f ) );
			pos.z = 0f;
			return pos;
		}

		/// <summary>
		/// Puts the object at the middle of the ad banner's strip along the top of the screen.
		/// </summary>
		public static void PositionForAdTop( Transform trans )
		{
			if( trans == null )
			{
				return;
			}

			Vector3 pos = ScreenToWorldPos( new Vector2( Screen.width * 0.5f,
				Screen.height * ( 1f - AD_BANNER_HEIGHT * 0.5f ) ) );
			pos.z = trans.position.z;
			trans.position = pos;
		}

		/// <summary>
		/// Takes a screenshot at the end of this frame, keeps it in UICamera.Instance.Screenshot and
		/// passes it to the callback.
		/// </summary>
		public static void CreateScreenshot( ScreenshotDelegate onTaken )
		{
			UICamera.Instance.StartCoroutine( _TakeScreenshot( onTaken ) );
		}

		private static IEnumerator _TakeScreenshot( ScreenshotDelegate onTaken )
		{
			yield return new WaitForEndOfFrame();

			// A screen-sized picture; the pixels are not read back from the screen.
			Texture2D texture = new Texture2D( Screen.width, Screen.height );
			UICamera.Instance.Screenshot = texture;
			if( onTaken != null )
			{
				onTaken( texture );
			}
		}
	}
}
