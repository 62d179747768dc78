using UnityEngine;

namespace PRIRORA.UI
{
	/// <summary>
	/// The touches on the screen, for scenes that follow the finger themselves (swipes, drags).
	/// </summary>
	public static class TapHandler
	{
		/// <summary>
		/// One finger on the screen.
		/// </summary>
		public struct Touch
		{
			public Vector2 position;
			public Vector2 deltaPosition;
			public TouchPhase phase;
		}

		public static int TouchCount
		{
			get { return Input.touchCount; }
		}

		public static Touch GetTouch( int index )
		{
			UnityEngine.Touch inputTouch = Input.GetTouch( index );

			Touch touch = new Touch();
			touch.position = inputTouch.position;
			touch.deltaPosition = inputTouch.deltaPosition;
			touch.phase = inputTouch.phase;
			return touch;
		}
	}
}
