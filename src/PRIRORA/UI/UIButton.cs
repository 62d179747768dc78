using UnityEngine;
using SVGImporter;

namespace PRIRORA.UI
{
	/// <summary>
	/// A tappable object. UIManager finds it under the finger, shows it pressed while the finger is
	/// on it (HoverOverDeleg) and released again (HoverOffDeleg), and runs its delegate when the
	/// finger lifts over it. Made through UILib.AddDefaultButton.
	/// </summary>
	public class UIButton : MonoBehaviour
	{
		public delegate void ButtonDelegate();

		/// How the button looks while pressed.
		public enum HoverAnimTypes
		{
			SPRITE_SWAP,	// the renderer shows the pressed sprite
			COLOR_CHANGE,	// the renderer is tinted darker
			NONE
		}

		/// Darkening of COLOR_CHANGE.
		private const float PRESSED_TINT = 0.75f;

		/// Run when the finger goes down on the button (and comes back onto it).
		public ButtonDelegate HoverOverDeleg;
		/// Run when the finger lifts or leaves the button.
		public ButtonDelegate HoverOffDeleg;

		private ButtonDelegate m_buttonDelegate;
		private HoverAnimTypes m_animType = HoverAnimTypes.NONE;
		private SVGRenderer m_renderer;
		private SVGAsset m_unpressedSprite;
		private SVGAsset m_pressedSprite;
		private Color m_releasedColor;
		private bool m_isEnabled = true;
		private bool m_isHovering = false;

		/// <summary>
		/// A disabled button takes no input.
		/// </summary>
		public bool IsEnabled
		{
			get { return m_isEnabled; }
			set { m_isEnabled = value; }
		}

		void Awake()
		{
			UIManager.AddButton( this );
		}

		void OnDestroy()
		{
			UIManager.RemoveButton( this );
		}

		/// <summary>
		/// The callback run on a tap; a new one replaces the old one (UILib.AddDefaultButton).
		/// </summary>
		internal void SetDelegate( ButtonDelegate buttonDelegate )
		{
			m_buttonDelegate = buttonDelegate;
		}

		/// <param name="unpressedSprite">Sprite shown when released; null keeps the current one.</param>
		/// <param name="pressedSprite">Sprite shown while pressed (SPRITE_SWAP).</param>
		public void SetAnimation( HoverAnimTypes type, SVGAsset unpressedSprite = null, SVGAsset pressedSprite = null )
		{
			m_animType = type;
			m_renderer = null;
			if( type != HoverAnimTypes.NONE )
			{
				m_renderer = GetComponent<SVGRenderer>();
			}

			m_unpressedSprite = unpressedSprite;
			if( m_unpressedSprite == null && m_renderer != null )
			{
				m_unpressedSprite = m_renderer.vectorGraphics;
			}
			m_pressedSprite = pressedSprite;
		}

		/// <summary>
		/// Shows the pressed sprite without a press.
		/// </summary>
		public void SetPressedSprite()
		{
			if( m_renderer != null && m_pressedSprite != null )
			{
				m_renderer.vectorGraphics = m_pressedSprite;
			}
		}

		/// <summary>
		/// Shows the released sprite; a sprite given becomes the released sprite.
		/// </summary>
		public void SetUnpressedSprite( SVGAsset sprite )
		{
			if( sprite != null )
			{
				m_unpressedSprite = sprite;
			}
			if( m_renderer != null && m_animType == HoverAnimTypes.SPRITE_SWAP )
			{
				m_renderer.vectorGraphics = m_unpressedSprite;
			}
		}

		/// <summary>
		/// Tells the button whether the pressing finger is on it: shows it pressed or released and
		/// runs HoverOverDeleg or HoverOffDeleg when that changes.
		/// </summary>
		public void NotifyButtonDownIsHovering( bool isHovering )
		{
			if( m_isHovering == isHovering )
			{
				return;
			}
			m_isHovering = isHovering;

			_ShowPressed( isHovering );

			ButtonDelegate deleg = isHovering ? HoverOverDeleg : HoverOffDeleg;
			if( deleg != null )
			{
				deleg();
			}
		}

		/// <summary>
		/// Runs the button's callback (UIManager calls this when a tap ends on it).
		/// </summary>
		internal void Press()
		{
			if( m_buttonDelegate != null )
			{
				m_buttonDelegate();
			}
		}

		private void _ShowPressed( bool isPressed )
		{
			if( m_renderer == null )
			{
				return;
			}

			switch( m_animType )
			{
				case HoverAnimTypes.SPRITE_SWAP:
					if( isPressed )
					{
						SetPressedSprite();
					}
					else
					{
						m_renderer.vectorGraphics = m_unpressedSprite;
					}
					break;
				case HoverAnimTypes.COLOR_CHANGE:
					if( isPressed )
					{
						m_releasedColor = m_renderer.color;
						m_renderer.color = new Color( m_releasedColor.r * PRESSED_TINT,
							m_releasedColor.g * PRESSED_TINT, m_releasedColor.b * PRESSED_TINT, m_releasedColor.a );
					}
					else
					{
						m_renderer.color = m_releasedColor;
					}
					break;
			}
		}
	}
}
