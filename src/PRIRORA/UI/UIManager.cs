using UnityEngine;
using System.Collections.Generic;

namespace PRIRORA.UI
{
	/// <summary>
	/// Sends the finger to the buttons. A touch that begins on a registered, enabled button presses
	/// it; the button runs its callback when the touch ends on it. Nothing is pressed while
	/// IsActive is false (scenes turn it off around fades). SceneManager calls Update each frame.
	/// </summary>
	public static class UIManager
	{
		private static List<UIButton> s_buttons = new List<UIButton>();
		private static UIButton s_pressedButton = null;
		private static int s_lastFrame = -1;
		private static Scene s_lastScene = null;
		private static Scene s_lastParent = null;

		/// <summary>
		/// Whether buttons take input.
		/// </summary>
		public static bool IsActive = true;

		/// <summary>
		/// Makes the button tappable (a button registers itself when made).
		/// </summary>
		public static void AddButton( UIButton button )
		{
			if( button != null && !s_buttons.Contains( button ) )
			{
				s_buttons.Add( button );
			}
		}

		/// <summary>
		/// Takes the button out of input.
		/// </summary>
		public static void RemoveButton( UIButton button )
		{
			s_buttons.Remove( button );
			if( ReferenceEquals( s_pressedButton, button ) )
			{
				s_pressedButton = null;
			}
		}

		/// <summary>
		/// Reads this frame's touch and presses/releases buttons. Runs once a frame however often
		/// it is called.
		/// </summary>
		public static void Update()
		{
			if( s_lastFrame == Time.frameCount )
			{
				return;
			}
			s_lastFrame = Time.frameCount;

			s_buttons.RemoveAll( b => b == null );
			_CheckSceneClosed();

			if( TapHandler.TouchCount < 1 )
			{
				return;
			}

			TapHandler.Touch touch = TapHandler.GetTouch( 0 );
			switch( touch.phase )
			{
				case TouchPhase.Began:
					_Release();
					if( IsActive )
					{
						s_pressedButton = _GetButtonAt( touch.position );
						if( s_pressedButton != null )
						{
							s_pressedButton.NotifyButtonDownIsHovering( true );
						}
					}
					break;
				case TouchPhase.Moved:
				case TouchPhase.Stationary:
					if( s_pressedButton != null )
					{
						s_pressedButton.NotifyButtonDownIsHovering( _GetButtonAt( touch.position ) == s_pressedButton );
					}
					break;
				case TouchPhase.Ended:
					if( s_pressedButton != null )
					{
						UIButton button = s_pressedButton;
						bool isOver = _GetButtonAt( touch.position ) == button;
						_Release();
						if( isOver && IsActive )
						{
							button.Press();
						}
					}
					break;
				default:
					_Release();
					break;
			}
		}

		private static void _Release()
		{
			if( s_pressedButton != null )
			{
				s_pressedButton.NotifyButtonDownIsHovering( false );
			}
			s_pressedButton = null;
		}

		/// <summary>
		/// The registered, enabled and shown button under the screen position, or null.
		/// </summary>
		private static UIButton _GetButtonAt( Vector2 screenPos )
		{
			RaycastHit hit;
			if( !Physics.Raycast( Camera.main.ScreenPointToRay( screenPos ), out hit ) || hit.collider == null )
			{
				return null;
			}

			UIButton button = hit.collider.GetComponent<UIButton>();
			if( button == null || !s_buttons.Contains( button ) || !button.IsEnabled
				|| !button.enabled || !button.gameObject.activeInHierarchy )
			{
				return null;
			}
			return button;
		}

		/// <summary>
		/// A scene that closes without a fade (a popup over a screen other than the cafe) leaves
		/// IsActive off; the screen under it takes input again once no transition runs.
		/// </summary>
		private static void _CheckSceneClosed()
		{
			Scene current = SceneManager.Instance != null ? SceneManager.Instance.CurrentScene : null;
			if( ReferenceEquals( current, s_lastScene ) )
			{
				return;
			}

			if( current != null && ReferenceEquals( current, s_lastParent )
				&& TransitionAnimationManager.HasFinishedAnimation )
			{
				IsActive = true;
			}

			s_lastScene = current;
			s_lastParent = current != null ? current.Parent : null;
		}
	}
}
