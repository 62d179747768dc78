// Stands in for Unity's engine: UnityEngine.TouchScreenKeyboard (the on-screen keyboard; Player.Type answers it).
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4,
		PhonePad = 5, NamePhonePad = 6, EmailAddress = 7, Social = 8, Search = 9
	}

	public class TouchScreenKeyboard
	{
		/// <summary>The keyboard on screen, if any (only one at a time).</summary>
		internal static TouchScreenKeyboard s_Open;

		public string text { get; set; }
		public bool active { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert)
		{
			if (s_Open != null) s_Open.active = false;
			s_Open = new TouchScreenKeyboard { text = text ?? string.Empty, active = true };
			return s_Open;
		}

		/// <summary>Player.Type: the user typed text and pressed Done.</summary>
		internal static bool _Type(string typed)
		{
			var k = s_Open;
			if (k == null || !k.active) return false;
			k.text = typed;
			k.active = false;
			s_Open = null;
			return true;
		}
	}
}
