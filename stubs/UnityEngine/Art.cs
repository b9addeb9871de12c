// Stand-in for the Unity engine (UnityEngine): blank art and the components that show or play it.
// Each holds its settings and draws or plays nothing.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		[SerializeField] float m_Length = 1f;
		public float length { get { return m_Length; } }
		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, m_Length = length }; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float time;
		[NonSerialized] bool m_Playing;
		public bool isPlaying { get { return m_Playing; } }
		/// <summary>
		/// No sound is played, and isPlaying stays true until Stop or Pause, unlike Unity, where a
		/// clip that does not loop stops playing at its end.
		/// </summary>
		public void Play() { m_Playing = clip != null; time = 0; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { if (source != null) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; mainTexture = source.mainTexture; } }
		/// <summary>
		/// The property name is ignored in this stub, so every property sets the one main color,
		/// unlike Unity, which sets the named shader property.
		/// </summary>
		public void SetColor(string property, Color c) { color = c; }
		public Color GetColor(string property) { return color; }
	}

	public class Texture : Object
	{
		[SerializeField] protected int m_Width, m_Height;
		public int width { get { return m_Width; } }
		public int height { get { return m_Height; } }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		/// <summary>
		/// SetPixel and ReadPixels store nothing here, so EncodeToPNG gives a black image whatever
		/// was drawn, unlike Unity, where they change the texture's pixels.
		/// </summary>
		public void SetPixel(int x, int y, Color c) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		/// <summary>A blank image of the texture's size, as a PNG file.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width); BigEndian(header, 4, height);
			header[8] = 8; header[9] = 2; // 8-bit RGB
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BigEndian(head, 0, data.Length);
			for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++)
			{
				crc ^= i < 8 ? head[i] : data[i - 8];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			byte[] tail = new byte[4];
			BigEndian(tail, 0, (int)~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
	}

	public class Sprite : Object { }

	public class Mesh : Object
	{
		public void CombineMeshes(CombineInstance[] combine) { }
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		[NonSerialized] bool m_OwnMaterial;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_OwnMaterial = false; } }
		/// <summary>As in Unity, the first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get
			{
				if (!m_OwnMaterial) { m_Material = new Material(m_Material); m_OwnMaterial = true; }
				return m_Material;
			}
			set { m_Material = value; m_OwnMaterial = true; }
		}
		/// <summary>
		/// This stub has only one material, so the getter returns just that one and the setter
		/// keeps only the first, unlike Unity, which keeps every material.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public struct EmissionModule
		{
			internal ParticleSystem m_System;
			public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
		}

		[SerializeField] internal bool m_EmissionEnabled = true;
		[NonSerialized] bool m_Playing;
		public Color startColor = Color.white;
		public bool isPlaying { get { return m_Playing; } }
		public EmissionModule emission { get { return new EmissionModule { m_System = this }; } }
		public void Play() { m_Playing = true; }
		public void Play(bool withChildren) { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void Stop(bool withChildren) { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void Clear() { }
	}

	public enum LightShadows { None, Hard, Soft }
	public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

	public class Light : Behaviour
	{
		[SerializeField] float m_Intensity = 1f;
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public Color color = Color.white;
		public LightShadows shadows;
		public LightShadowResolution shadowResolution;
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
		public void Stop() { }
		/// <summary>
		/// isPlaying is always false in this stub, even right after Play, unlike Unity, where it is
		/// true while an animation plays.
		/// </summary>
		public bool isPlaying { get { return false; } }
	}

	/// <summary>A perspective camera: enough projection for screen points and rays.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public Color backgroundColor;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (Object o in Runtime.FindObjects(typeof(Camera)))
				{
					Camera c = (Camera)o;
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
				}
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalf { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		/// <summary>
		/// orthographic is ignored here, so both methods always project as a perspective camera,
		/// unlike Unity, which projects orthographically when it is set.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (Math.Abs(local.z) < 1e-6f) local.z = 1e-6f;
			float nx = local.x / (local.z * TanHalf * Aspect);
			float ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float nx = screen.x / Screen.width * 2f - 1f;
			float ny = screen.y / Screen.height * 2f - 1f;
			Vector3 dir = new Vector3(nx * TanHalf * Aspect, ny * TanHalf, 1f);
			return new Ray(transform.position, transform.rotation * dir);
		}

		public void Render() { }
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}

namespace UnityEngine.Audio
{
	public class AudioMixer : UnityEngine.Object { }
}
