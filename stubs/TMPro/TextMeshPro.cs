// Stands in for the TextMesh Pro plug-in (namespace TMPro): the TextMeshPro 3D text component.
// Nothing is drawn: it keeps its properties; the host's screen dump prints `text`. Its sorting
// goes to the object's Renderer, as the real component's does.
using UnityEngine;

namespace TMPro
{
	/// <summary>Horizontal and vertical alignment of the text.</summary>
	public enum TextAlignmentOptions
	{
		TopLeft = 257, Top = 258, TopRight = 260, TopJustified = 264,
		Left = 513, Center = 514, Right = 516, Justified = 520,
		BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, BottomJustified = 1032,
		BaselineLeft = 2049, Baseline = 2050, BaselineRight = 2052,
		MidlineLeft = 4097, Midline = 4098, MidlineRight = 4100,
		CaplineLeft = 8193, Capline = 8194, CaplineRight = 8196,
	}

	/// <summary>3D text component.</summary>
	public class TextMeshPro : Behaviour
	{
		private string m_text = "";
		private Color m_color = Color.white;
		private float m_fontSize = 36f;
		private TextAlignmentOptions m_alignment = TextAlignmentOptions.TopLeft;
		private bool m_enableWordWrapping = true;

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

		/// <summary>The colour's alpha.</summary>
		public float alpha
		{
			get { return m_color.a; }
			set { m_color.a = value; }
		}

		public float fontSize
		{
			get { return m_fontSize; }
			set { m_fontSize = value; }
		}

		public TextAlignmentOptions alignment
		{
			get { return m_alignment; }
			set { m_alignment = value; }
		}

		public bool enableWordWrapping
		{
			get { return m_enableWordWrapping; }
			set { m_enableWordWrapping = value; }
		}

		/// <summary>The renderer that draws the text (the object's Renderer).</summary>
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public int sortingOrder
		{
			get { Renderer r = renderer; return r != null ? r.sortingOrder : 0; }
			set { Renderer r = renderer; if (r != null) r.sortingOrder = value; }
		}

		public string sortingLayerName
		{
			get { Renderer r = renderer; return r != null ? r.sortingLayerName : "Default"; }
			set { Renderer r = renderer; if (r != null) r.sortingLayerName = value; }
		}

		public void SetText(string text) { this.text = text; }
	}
}
