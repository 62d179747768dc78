// Stands in for the SVG importer plug-in (namespace SVGImporter): SVGAsset (an imported vector
// graphic; blank here, as no art ships) and SVGRenderer, the component that draws one. Nothing is
// drawn: the renderer keeps its properties.
using UnityEngine;

namespace SVGImporter
{
	/// <summary>An imported vector graphic (blank; its name is its resource path).</summary>
	public class SVGAsset : Object
	{
	}

	/// <summary>Draws an SVGAsset, tinted by color, in the sorting order given.</summary>
	public class SVGRenderer : Behaviour
	{
		private SVGAsset m_vectorGraphics;
		private Color m_color = Color.white;
		private int m_sortingOrder;

		public SVGAsset vectorGraphics
		{
			get { return m_vectorGraphics; }
			set { m_vectorGraphics = value; }
		}

		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}

		public int sortingOrder
		{
			get { return m_sortingOrder; }
			set { m_sortingOrder = value; }
		}
	}
}
