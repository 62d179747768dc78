// Stands in for UnityEngine.TextMesh (3D text drawn by the object's MeshRenderer).
// Nothing is drawn: it keeps its properties; the host's screen dump prints `text`.

namespace UnityEngine
{
	/// <summary>Text mesh component.</summary>
	public class TextMesh : Component
	{
		private string m_text = "";
		private int m_fontSize;

		public string text
		{
			get { return m_text; }
			set { m_text = value; }
		}

		/// <summary>Font size; 0 means the font's default.</summary>
		public int fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}
	}
}
