// Stands in for the TextMesh Pro plug-in (namespace TMPro): the TextMeshPro 3D text component.
// Nothing is drawn: it keeps its properties; the host's screen dump prints `text`.
using UnityEngine;

namespace TMPro
{
	/// <summary>3D text component.</summary>
	public class TextMeshPro : Behaviour
	{
		private string m_text = "";
		private Color m_color = Color.white;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? ""; }
		}

		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}
	}
}
