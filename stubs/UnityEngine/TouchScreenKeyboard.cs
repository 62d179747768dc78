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
		public bool done { get; internal set; }
		public bool wasCanceled { get; internal set; }
		public TouchScreenKeyboardType type { get; private set; }

		public static bool hideInput { get; set; }
		public static bool isSupported { get { return true; } }
		public static bool visible { get { return s_Open != null && s_Open.active; } }
		public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }

		TouchScreenKeyboard(string text, TouchScreenKeyboardType type)
		{
			this.text = text ?? string.Empty;
			this.type = type;
			active = true;
		}

		public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text, keyboardType, true, false, false, false, string.Empty); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text, keyboardType, autocorrection, false, false, false, string.Empty); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return Open(text, keyboardType, autocorrection, multiline, false, false, string.Empty); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return Open(text, keyboardType, autocorrection, multiline, secure, false, string.Empty); }
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text, keyboardType, autocorrection, multiline, secure, alert, string.Empty); }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			if (s_Open != null) s_Open.active = false;
			s_Open = new TouchScreenKeyboard(text, keyboardType);
			return s_Open;
		}

		/// <summary>Player.Type: the user typed text and pressed Done.</summary>
		internal static bool _Type(string typed)
		{
			var k = s_Open;
			if (k == null || !k.active) return false;
			k.text = typed;
			k.done = true;
			k.active = false;
			s_Open = null;
			return true;
		}
	}
}
