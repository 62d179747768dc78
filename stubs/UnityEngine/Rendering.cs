// Stands in for Unity's rendering types (UnityEngine.Renderer, SpriteRenderer, MeshRenderer, Material,
// Shader, Sprite, Texture, Texture2D, TextureFormat). Nothing is drawn: renderers only keep their
// properties. Texture2D keeps real pixels and EncodeToPNG writes a real PNG of them.
using System;
using System.Collections.Generic;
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
		private Material m_material;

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

		/// <summary>The shared material; a blank one is made on first use.</summary>
		public Material sharedMaterial
		{
			get { if (m_material == null) m_material = new Material(); return m_material; }
			set { m_material = value; }
		}

		/// <summary>This renderer's own material: copied from the shared one on first use, as in Unity.</summary>
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if (!shared.m_isInstance)
				{
					m_material = new Material(shared);
					m_material.name = shared.name + " (Instance)";
					m_material.m_isInstance = true;
				}
				return m_material;
			}
			set { m_material = value; }
		}

		public Material[] sharedMaterials
		{
			get { return new Material[] { sharedMaterial }; }
			set { m_material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] materials
		{
			get { return new Material[] { material }; }
			set { m_material = value != null && value.Length > 0 ? value[0] : null; }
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
		private bool m_flipX;
		private bool m_flipY;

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

		public bool flipX
		{
			get { return m_flipX; }
			set { m_flipX = value; }
		}

		public bool flipY
		{
			get { return m_flipY; }
			set { m_flipY = value; }
		}
	}

	/// <summary>A shader, known by name only.</summary>
	public class Shader : Object
	{
		public Shader() { }

		/// <summary>The shader of that name (every name is known here).</summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!s_shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				s_shaders[name] = s;
			}
			return s;
		}

		private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
	}

	/// <summary>A material: a shader and its properties (colours, textures).</summary>
	public class Material : Object
	{
		internal bool m_isInstance;
		private Shader m_shader;
		private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		/// <summary>Blank material (what Resources.Load makes).</summary>
		public Material() { m_shader = Shader.Find("Standard"); }

		public Material(Shader shader) { m_shader = shader; }

		public Material(Material source)
		{
			m_shader = source.m_shader;
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
		}

		public Shader shader
		{
			get { return m_shader; }
			set { m_shader = value; }
		}

		/// <summary>The "_Color" property (white by default).</summary>
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		/// <summary>The "_MainTex" property.</summary>
		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}

		public bool HasProperty(string propertyName) { return m_colors.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName); }

		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }

		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}
	}

	/// <summary>A rectangle of a texture drawn by a SpriteRenderer.</summary>
	public class Sprite : Object
	{
		private Texture2D m_texture;
		private Rect m_rect;
		private Vector2 m_pivot;
		private float m_pixelsPerUnit = 100f;

		/// <summary>Blank sprite (what Resources.Load makes): a 1x1 texture.</summary>
		public Sprite()
		{
			m_texture = new Texture2D(1, 1);
			m_rect = new Rect(0f, 0f, 1f, 1f);
			m_pivot = new Vector2(0.5f, 0.5f);
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return Create(texture, rect, pivot, 100f);
		}

		/// <summary>A sprite over rect of texture; pivot is relative to rect (0..1).</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			Sprite s = new Sprite();
			s.m_texture = texture;
			s.m_rect = rect;
			s.m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
			s.m_pixelsPerUnit = pixelsPerUnit;
			if (texture != null) s.name = texture.name;
			return s;
		}

		public Texture2D texture { get { return m_texture; } }
		public Rect rect { get { return m_rect; } }
		public Rect textureRect { get { return m_rect; } }
		/// <summary>Pivot in pixels from the rect's bottom-left corner.</summary>
		public Vector2 pivot { get { return m_pivot; } }
		public float pixelsPerUnit { get { return m_pixelsPerUnit; } }
	}

	/// <summary>Base of textures: a size.</summary>
	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
	}

	/// <summary>A texture with pixels kept in memory (row 0 is the bottom row, as in Unity).</summary>
	public class Texture2D : Texture
	{
		private Color32[] m_pixels;
		private TextureFormat m_format;

		/// <summary>Blank texture (what Resources.Load makes): 1x1, clear.</summary>
		public Texture2D() : this(1, 1) { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			if (width < 1 || height < 1) throw new ArgumentException("Texture2D size must be at least 1x1");
			m_width = width;
			m_height = height;
			m_format = format;
			m_pixels = new Color32[width * height];
		}

		public override int width { get { return m_width; } set { throw new InvalidOperationException("Texture2D width is read-only; use Resize"); } }
		public override int height { get { return m_height; } set { throw new InvalidOperationException("Texture2D height is read-only; use Resize"); } }
		public TextureFormat format { get { return m_format; } }

		public Color GetPixel(int x, int y)
		{
			x = Mathf.Clamp(x, 0, m_width - 1);
			y = Mathf.Clamp(y, 0, m_height - 1);
			return m_pixels[y * m_width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) return;
			m_pixels[y * m_width + x] = _Stored(color);
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[m_pixels.Length];
			for (int i = 0; i < m_pixels.Length; i++) result[i] = m_pixels[i];
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length != m_pixels.Length) throw new ArgumentException("SetPixels: array size does not match the texture");
			for (int i = 0; i < colors.Length; i++) m_pixels[i] = _Stored(colors[i]);
		}

		public Color32[] GetPixels32() { return (Color32[])m_pixels.Clone(); }

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length != m_pixels.Length) throw new ArgumentException("SetPixels32: array size does not match the texture");
			for (int i = 0; i < colors.Length; i++) m_pixels[i] = _Stored(colors[i]);
		}

		public bool Resize(int width, int height)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color32[width * height];
			return true;
		}

		/// <summary>Uploads to the GPU in Unity; here the pixels are already in place.</summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }

		/// <summary>Copies the screen area into the texture at (destX, destY). Nothing is rendered here,
		/// so the screen is the camera's clear colour (opaque black).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			ReadPixels(source, destX, destY, true);
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			int x0 = Math.Max(0, (int)source.x), y0 = Math.Max(0, (int)source.y);
			int x1 = Math.Min(Screen.width, (int)(source.x + source.width));
			int y1 = Math.Min(Screen.height, (int)(source.y + source.height));
			Color32 screen = new Color32(0, 0, 0, 255);
			for (int y = y0; y < y1; y++)
				for (int x = x0; x < x1; x++)
				{
					int tx = destX + x - (int)source.x, ty = destY + y - (int)source.y;
					if (tx < 0 || ty < 0 || tx >= m_width || ty >= m_height) continue;
					m_pixels[ty * m_width + tx] = _Stored(screen);
				}
		}

		/// <summary>The pixels as a PNG file (8-bit RGBA, top row first).</summary>
		public byte[] EncodeToPNG()
		{
			byte[] raw = new byte[m_height * (1 + m_width * 4)];
			int p = 0;
			for (int y = m_height - 1; y >= 0; y--)
			{
				raw[p++] = 0; // filter: none
				for (int x = 0; x < m_width; x++)
				{
					Color32 c = m_pixels[y * m_width + x];
					raw[p++] = c.r; raw[p++] = c.g; raw[p++] = c.b; raw[p++] = c.a;
				}
			}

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

		/// <summary>Pixels as the format keeps them (no alpha in RGB24/RGB565, only alpha in Alpha8).</summary>
		private Color32 _Stored(Color32 c)
		{
			switch (m_format)
			{
				case TextureFormat.RGB24:
				case TextureFormat.RGB565:
					c.a = 255;
					break;
				case TextureFormat.Alpha8:
					c.r = 255; c.g = 255; c.b = 255;
					break;
			}
			return c;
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
