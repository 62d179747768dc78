// Stands in for UnityEngine.TextMesh (3D text drawn by the object's MeshRenderer) and its enums.
// Nothing is drawn: it keeps its properties; the host's screen dump prints `text`.

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		LowerLeft, LowerCenter, LowerRight
	}

	public enum TextAlignment { Left, Center, Right }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	/// <summary>Text mesh component.</summary>
	public class TextMesh : Component
	{
		private string m_text = "";
		private Color m_color = Color.white;
		private int m_fontSize;
		private float m_characterSize = 1f;
		private float m_lineSpacing = 1f;
		private TextAnchor m_anchor = TextAnchor.UpperLeft;
		private TextAlignment m_alignment = TextAlignment.Left;
		private FontStyle m_fontStyle = FontStyle.Normal;

		public string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		/// <summary>Font size; 0 means the font's default.</summary>
		public int fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public float characterSize
		{
			get { return m_characterSize; }
			set { m_characterSize = value; }
		}

		public float lineSpacing
		{
			get { return m_lineSpacing; }
			set { m_lineSpacing = value; }
		}

		public TextAnchor anchor
		{
			get { return m_anchor; }
			set { m_anchor = value; }
		}

		public TextAlignment alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public FontStyle fontStyle
		{
			get { return m_fontStyle; }
			set { m_fontStyle = value; }
		}
	}
}
