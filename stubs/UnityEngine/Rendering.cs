// Stand-in for the Unity engine's rendering types: Material (properties by name), Texture2D
// (pixels, ReadPixels of a blank screen, EncodeToPNG), Mesh, Sprite, renderers, particle systems
// and an orthographic Camera mapping between screen and world. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}

		T Get<T>(string key, T fallback) => props.TryGetValue(key, out var v) ? (T)v : fallback;
		public void SetTexture(string key, Texture t) => props[key] = t;
		public Texture GetTexture(string key) => Get<Texture>(key, null);
		public void SetColor(string key, Color c) => props[key] = c;
		public Color GetColor(string key) => Get(key, Color.white);
		public void SetMatrix(string key, Matrix4x4 m) => props[key] = m;
		public Matrix4x4 GetMatrix(string key) => Get(key, default(Matrix4x4));
		public void SetTextureOffset(string key, Vector2 v) => props[key + "_Offset"] = v;
		public Vector2 GetTextureOffset(string key) => Get(key + "_Offset", Vector2.zero);
		public void SetTextureScale(string key, Vector2 v) => props[key + "_Scale"] = v;
		public Vector2 GetTextureScale(string key) => Get(key + "_Scale", new Vector2(1, 1));
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24, RGBA32, ARGB32 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			// Format and mipChain are ignored: every texture keeps float RGBA pixels, so an RGB24
			// texture keeps the alpha it is given, whereas in Unity it reads back as 1.
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}

		public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

		public void SetPixel(int x, int y, Color c)
		{
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c;
		}

		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void SetPixels(Color[] colors) => SetPixels(0, 0, width, height, colors);

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			if (colors.Length < blockWidth * blockHeight) throw new ArgumentException("SetPixels: too few colors");
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
			}
		}

		/// <summary>
		/// Does nothing in this stub; in Unity, Apply uploads the pixel changes to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>Copies from the screen, which here is always blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int j = 0; j < (int)source.height; j++)
			{
				for (int i = 0; i < (int)source.width; i++) SetPixel(destX + i, destY + j, Color.black);
			}
		}

		/// <summary>A real PNG file of the pixels (8-bit RGBA).</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					var c = pixels[y * width + x];
					foreach (var f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Math.Clamp((int)MathF.Round(f * 255), 0, 255));
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Fastest, true)) raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new MemoryStream();
			header.Write(BigEndian(width));
			header.Write(BigEndian(height));
			header.Write(new byte[] { 8, 6, 0, 0, 0 });
			Chunk(png, "IHDR", header.ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian(data.Length));
			s.Write(body);
			s.Write(BigEndian((int)~crc));
		}
	}

	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
	}

	/// <summary>The device camera: two cameras, back and front; its frames are blank.</summary>
	public class WebCamTexture : Texture
	{
		public static WebCamDevice[] devices = { new WebCamDevice { name = "back" }, new WebCamDevice { name = "front", isFrontFacing = true } };
		public string deviceName;
		public bool isPlaying { get; private set; }

		public WebCamTexture(string deviceName, int width, int height)
		{
			this.deviceName = deviceName;
			this.width = width;
			this.height = height;
		}

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];

		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				var n = Vector3.Cross(b - a, c - a);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
	}

	public class Renderer : Component
	{
		Material current;
		bool own;
		public bool enabled = true;
		public int sortingOrder;

		public Material sharedMaterial { get => current; set { current = value; own = false; } }

		/// <summary>The renderer's own copy, made on first use, as the engine does.</summary>
		public Material material
		{
			get
			{
				if (!own && current != null)
				{
					current = new Material(current) { name = current.name + " (Instance)" };
					own = true;
				}
				return current;
			}
			set => sharedMaterial = value;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
		public Mesh sharedMesh { get => mesh; set => mesh = value; }
	}

	public class ReflectionProbe : Behaviour { }

	/// <summary>An orthographic camera looking along +z; Screen gives its pixel size.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		float UnitsPerPixel => orthographicSize * 2f / pixelHeight;

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2f) * UnitsPerPixel, c.y + (p.y - pixelHeight / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var c = transform.position;
			return new Vector3((w.x - c.x) / UnitsPerPixel + pixelWidth / 2f, (w.y - c.y) / UnitsPerPixel + pixelHeight / 2f, w.z - c.z);
		}
	}

	public static class RectTransformUtility
	{
		/// <summary>Where the camera's ray through the screen point meets the rectangle's plane.</summary>
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = cam.ScreenToWorldPoint(screenPoint);
			worldPoint.z = rect.position.z;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		public struct MainModule
		{
			internal ParticleSystem system;
			public Color startColor { get => system.startColorValue; set => system.startColorValue = value; }
			public float startSizeMultiplier { get => system.startSizeValue; set => system.startSizeValue = value; }
		}

		internal Color startColorValue = Color.white;
		internal float startSizeValue = 1f;
		public bool isPlaying { get; private set; }
		public float time { get; private set; }
		public MainModule main => new MainModule { system = this };

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear(bool withChildren = true) => time = 0f;

		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
		}
	}

	public class ParticleSystemRenderer : Renderer { }
}
