// Stand-in for the Unity engine (UnityEngine.Material, Shader, Texture, Texture2D, RenderTexture, Cubemap, Mesh, CombineInstance, Sprite, AudioClip, AnimationClip):
// plain asset data holders. Materials keep their named properties in a list; Texture2D keeps pixels and encodes a real PNG;
// Mesh keeps vertex data and combines meshes for real.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Shader : Object
	{
		public Shader() { }
		public Shader(string name) { this.name = name; }
		/// <summary>
		/// This always gives a new shader, even for an unknown name, unlike Unity, which returns
		/// null when no shader has that name.
		/// </summary>
		public static Shader Find(string name) => new Shader(name);
	}

	// One named shader property of a material; a name may carry a colour, a number, a texture and its offset.
	[Serializable]
	public sealed class MaterialProperty
	{
		public string name;
		public Color color;
		public float value;
		public Texture texture;
		public Vector2 offset;
	}

	public class Material : Object
	{
		// Kept as a list of plain entries so that Instantiate copies them and asset files can list them
		// ("_properties": [ { "name": "_Color", "color": {...} }, ... ]).
		List<MaterialProperty> _properties = new List<MaterialProperty>();

		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get; set; }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

		MaterialProperty Find(string name) => _properties.Find(p => p.name == name);
		MaterialProperty Get(string name)
		{
			MaterialProperty p = Find(name);
			if (p == null) _properties.Add(p = new MaterialProperty { name = name });
			return p;
		}

		public bool HasProperty(string name) => Find(name) != null;

		public void SetColor(string name, Color value) { Get(name).color = value; }
		public Color GetColor(string name) => Find(name)?.color ?? new Color(0f, 0f, 0f, 0f);
		public void SetFloat(string name, float value) { Get(name).value = value; }
		public float GetFloat(string name) => Find(name)?.value ?? 0f;
		public void SetInt(string name, int value) { Get(name).value = value; }
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetTexture(string name, Texture value) { Get(name).texture = value; }
		public Texture GetTexture(string name) => Find(name)?.texture;
		public void SetTextureOffset(string name, Vector2 value) { Get(name).offset = value; }
		public Vector2 GetTextureOffset(string name) => Find(name)?.offset ?? Vector2.zero;

		public void CopyPropertiesFromMaterial(Material source)
		{
			foreach (MaterialProperty p in source._properties)
			{
				MaterialProperty d = Get(p.name);
				d.color = p.color; d.value = p.value; d.texture = p.texture; d.offset = p.offset;
			}
		}
	}

	public class Texture : Object
	{
		protected int _width;
		protected int _height;
		public virtual int width { get => _width; set => _width = value; }
		public virtual int height { get => _height; set => _height = value; }
	}

	public class Texture2D : Texture
	{
		Color[] _pixels = new Color[0];

		Texture2D() { }
		public Texture2D(int width, int height)
		{
			_width = Math.Max(0, width);
			_height = Math.Max(0, height);
			_pixels = new Color[_width * _height];
		}

		// Width and height may be set after creation (asset files): the pixel array follows the size.
		Color[] pixels
		{
			get
			{
				if (_pixels.Length != _width * _height) Array.Resize(ref _pixels, Math.Max(0, _width * _height));
				return _pixels;
			}
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();
		/// <summary>
		/// A null array or an array of the wrong length is silently ignored in this stub, where
		/// Unity reports an error.
		/// </summary>
		public void SetPixels(Color[] colors) { if (colors != null && colors.Length == pixels.Length) Array.Copy(colors, _pixels, colors.Length); }
		// Nothing is ever rendered, so reading from the active render target leaves the pixels as they are.
		public void ReadPixels(Rect source, int destX, int destY) { }
		/// <summary>
		/// There is no GPU copy to upload in this stub, so nothing happens; the pixels set earlier
		/// are already what GetPixels and EncodeToPNG read.
		/// </summary>
		public void Apply() { }

		// Reads the size of a PNG from its header; pixels are not decoded (left blank).
		internal static Texture2D FromEncoded(byte[] bytes)
		{
			if (bytes != null && bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == (byte)'P' && bytes[2] == (byte)'N' && bytes[3] == (byte)'G')
				return new Texture2D(ReadInt(bytes, 16), ReadInt(bytes, 20));
			return new Texture2D(8, 8);
		}
		static int ReadInt(byte[] b, int i) => (b[i] << 24) | (b[i + 1] << 16) | (b[i + 2] << 8) | b[i + 3];

		public byte[] EncodeToPNG()
		{
			Color[] px = pixels;
			var raw = new MemoryStream();
			for (int y = _height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < _width; x++)
				{
					Color c = px[y * _width + x];
					raw.WriteByte(ToByte(c.r)); raw.WriteByte(ToByte(c.g)); raw.WriteByte(ToByte(c.b)); raw.WriteByte(ToByte(c.a));
				}
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			var ihdr = new byte[13];
			WriteInt(ihdr, 0, _width); WriteInt(ihdr, 4, _height);
			ihdr[8] = 8; ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", z.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
		static void WriteInt(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void WriteChunk(Stream s, string type, byte[] data)
		{
			var head = new byte[8];
			WriteInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
			foreach (byte b in data) crc = Crc(crc, b);
			crc ^= 0xFFFFFFFFu;
			var tail = new byte[4];
			WriteInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}
		static uint Crc(uint crc, byte b)
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
			return crc;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { _width = width; _height = height; this.depth = depth; }
		public int depth { get; set; }
	}

	public class Cubemap : Texture { }

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];

		/// <summary>
		/// mergeSubMeshes is ignored in this stub: all triangles go into one list, so no submeshes
		/// are kept. Normals are kept only if every mesh that is used supplies one per vertex;
		/// otherwise the result has none. Example: combining a 4-vertex mesh and a 3-vertex mesh
		/// shifts the second mesh's triangle indices by 4.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var v = new List<Vector3>();
			var n = new List<Vector3>();
			var t = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				if (ci.mesh == null) continue;
				int start = v.Count;
				Matrix4x4 m = useMatrices ? ci.transform : Matrix4x4.identity;
				foreach (Vector3 p in ci.mesh.vertices) v.Add(m.MultiplyPoint3x4(p));
				if (ci.mesh.normals.Length == ci.mesh.vertices.Length) foreach (Vector3 p in ci.mesh.normals) n.Add(m.MultiplyVector(p).normalized);
				foreach (int i in ci.mesh.triangles) t.Add(start + i);
			}
			vertices = v.ToArray();
			normals = n.Count == v.Count ? n.ToArray() : new Vector3[0];
			triangles = t.ToArray();
		}

		public void RecalculateNormals()
		{
			var n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// This is settable in this stub, unlike Unity, where a clip's length is read-only and
		/// comes from its audio data.
		/// </summary>
		public float length { get; set; }
	}

	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
