using UnityEngine;

namespace PRIRORA.UI
{
	/// <summary>
	/// The camera that draws the UI; keeps the last screenshot (UILib.CreateScreenshot) for sharing.
	/// </summary>
	public class UICamera : MonoBehaviour
	{
		private static UICamera m_instance = null;

		/// <summary>
		/// Made on first use and kept across scenes.
		/// </summary>
		public static UICamera Instance
		{
			get
			{
				if( m_instance == null )
				{
					GameObject obj = new GameObject( "UICamera" );
					DontDestroyOnLoad( obj );
					m_instance = obj.AddComponent<UICamera>();
				}
				return m_instance;
			}
		}

		/// <summary>
		/// The last screenshot taken.
		/// </summary>
		public Texture2D Screenshot { get; set; }
	}
}
