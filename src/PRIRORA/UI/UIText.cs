using UnityEngine;

namespace PRIRORA.UI
{
	/// <summary>
	/// A text on the screen (a TextMesh or TextMeshPro on the target).
	/// </summary>
	public class UIText
	{
		/// How a new text appears.
		public enum AnimType
		{
			NONE	// at once
		}

		private Transform m_target;

		public UIText( Transform target, AnimType animType )
		{
			m_target = target;
		}

		public void SetText( string text )
		{
			UtilityLib.ChangeText( m_target, text );
		}
	}
}
