using UnityEngine;

namespace PRIRORA.UI
{
	/// <summary>
	/// The camera that draws the UI; keeps the last screenshot (UILib.CreateScreenshot) for sharing.
	/// </summary>
	public class UICamera : MonoBehaviour
	{
		private static UICamera s_instance = null;

		/// <summary>
		/// Made on first use and kept across scenes.
		/// </summary>
		public static UICamera Instance
		{
			get
			{
				if( s_instance == null )
				{
					GameObject obj = new GameObject( "UICamera" );
					DontDestroyOnLoad( obj );
					s_instance = obj.AddComponent<UICamera>();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// The last screenshot taken.
		/// </summary>
		public Texture2D Screenshot { get; set; }

		void Awake()
		{
			s_instance = this;
		}
	}
}
