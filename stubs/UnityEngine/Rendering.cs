// Stands in for Unity's rendering types (UnityEngine.Renderer, SpriteRenderer, MeshRenderer, Material,
// Sprite, Texture2D). Nothing is drawn: renderers only keep their properties. A Texture2D is blank
// (clear pixels) and EncodeToPNG writes a real PNG of it.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	/// <summary>Base of the components that draw something. Keeps its properties.</summary>
	public class Renderer : Component
	{
		private bool m_enabled = true;
		private int m_sortingOrder;
		private string m_sortingLayerName = "Default";

		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public int sortingOrder
		{
			get { return m_sortingOrder; }
			set { m_sortingOrder = value; }
		}

		public string sortingLayerName
		{
			get { return m_sortingLayerName; }
			set { m_sortingLayerName = value ?? "Default"; }
		}
	}

	/// <summary>Draws a mesh (and the text of a TextMesh).</summary>
	public class MeshRenderer : Renderer
	{
	}

	/// <summary>Draws a Sprite, tinted by color.</summary>
	public class SpriteRenderer : Renderer
	{
		private Sprite m_sprite;
		private Color m_color = Color.white;

		public Sprite sprite
		{
			get { return m_sprite; }
			set { m_sprite = value; }
		}

		public Color color
		{
			get { return m_color; }
			set { m_color = value; }
		}
	}

	/// <summary>A material (the game only names the type).</summary>
	public class Material : Object
	{
	}

	/// <summary>A picture drawn by a SpriteRenderer (blank; its name is its resource path).</summary>
	public class Sprite : Object
	{
	}

	/// <summary>A texture of clear pixels.</summary>
	public class Texture2D : Object
	{
		private readonly int m_width;
		private readonly int m_height;

		public Texture2D(int width, int height)
		{
			if (width < 1 || height < 1) throw new ArgumentException("Texture2D size must be at least 1x1");
			m_width = width;
			m_height = height;
		}

		/// <summary>The pixels as a PNG file (8-bit RGBA, all clear).</summary>
		public byte[] EncodeToPNG()
		{
			// each row: filter byte 0 (none), then RGBA 0,0,0,0 per pixel
			byte[] raw = new byte[m_height * (1 + m_width * 4)];

			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);

			byte[] header = new byte[13];
			_PutBigEndian(header, 0, (uint)m_width);
			_PutBigEndian(header, 4, (uint)m_height);
			header[8] = 8;  // bit depth
			header[9] = 6;  // colour type: RGBA
			header[10] = 0; // compression
			header[11] = 0; // filter
			header[12] = 0; // no interlace
			_WriteChunk(png, "IHDR", header);

			MemoryStream compressed = new MemoryStream();
			using (ZLibStream z = new ZLibStream(compressed, CompressionLevel.Optimal, true))
				z.Write(raw, 0, raw.Length);
			_WriteChunk(png, "IDAT", compressed.ToArray());
			_WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void _WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] typeAndData = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) typeAndData[i] = (byte)type[i];
			Buffer.BlockCopy(data, 0, typeAndData, 4, data.Length);

			byte[] word = new byte[4];
			_PutBigEndian(word, 0, (uint)data.Length);
			s.Write(word, 0, 4);
			s.Write(typeAndData, 0, typeAndData.Length);
			_PutBigEndian(word, 0, System.IO.Hashing.Crc32.HashToUInt32(typeAndData));
			s.Write(word, 0, 4);
		}

		private static void _PutBigEndian(byte[] buffer, int offset, uint value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
