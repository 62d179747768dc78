// Stands in for Unity's IMGUI helpers that the game uses outside OnGUI: GUIUtility.systemCopyBuffer
// (the clipboard), TextEditor (select and copy text to it) and GUIContent.

namespace UnityEngine
{
	/// <summary>IMGUI utilities: the system clipboard.</summary>
	public class GUIUtility
	{
		private static string s_copyBuffer = "";

		/// <summary>The clipboard's text (kept for the life of the process, as the OS keeps it).</summary>
		public static string systemCopyBuffer
		{
			get { return s_copyBuffer; }
			set { s_copyBuffer = value ?? ""; }
		}
	}

	/// <summary>Text, image and tooltip of an IMGUI element.</summary>
	public class GUIContent
	{
		private string m_text = "";

		public GUIContent() { }
		public GUIContent(string text) { m_text = text ?? ""; }

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}
	}

	/// <summary>The editing state of an IMGUI text field: text, cursor and selection.</summary>
	public class TextEditor
	{
		public GUIContent content = new GUIContent();
		/// <summary>Cursor position; the selection runs from selectIndex to cursorIndex.</summary>
		public int cursorIndex;
		public int selectIndex;
		public bool isPasswordField;

		public string text
		{
			get { return content.text; }
			set { content.text = value; _ClampIndices(); }
		}

		public bool hasSelection { get { return cursorIndex != selectIndex; } }

		public string SelectedText
		{
			get
			{
				_ClampIndices();
				int start = System.Math.Min(cursorIndex, selectIndex);
				return text.Substring(start, System.Math.Abs(cursorIndex - selectIndex));
			}
		}

		public void SelectAll()
		{
			cursorIndex = 0;
			selectIndex = text.Length;
		}

		/// <summary>Puts the selected text on the clipboard (nothing when there is no selection).</summary>
		public void Copy()
		{
			if (!hasSelection || isPasswordField) return;
			GUIUtility.systemCopyBuffer = SelectedText;
		}

		private void _ClampIndices()
		{
			int len = text.Length;
			if (cursorIndex > len) cursorIndex = len;
			if (selectIndex > len) selectIndex = len;
			if (cursorIndex < 0) cursorIndex = 0;
			if (selectIndex < 0) selectIndex = 0;
		}
	}
}
