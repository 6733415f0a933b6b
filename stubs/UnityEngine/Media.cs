// Stands in for Unity's audio and rendering components as plain data: AudioClip, AudioSource,
// Renderer, MeshRenderer, Material, Texture, Mesh, MeshFilter, Camera, RenderSettings.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		/// <summary>
		/// Fixed at one second unless set; in Unity length is read-only and comes from the clip's
		/// audio data.
		/// </summary>
		public float length = 1f;
	}

	// Plays on the unscaled frame clock: isPlaying holds until the clip's length has passed.
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop, mute;
		bool m_Playing;
		double m_Start;
		public void Play()
		{
			m_Playing = clip != null;
			m_Start = Engine.s_Real;
		}
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public bool isPlaying { get { return m_Playing && clip != null && (loop || Engine.s_Real - m_Start < clip.length - 1e-6); } }
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		/// <summary>
		/// A plain field that returns the shared material, unlike Unity, whose getter gives the
		/// renderer its own copy.
		/// </summary>
		public Material material;
	}
	public class MeshRenderer : Renderer { }

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public void Clear()
		{
			vertices = new Vector3[0];
			colors = new Color[0];
			uv = new Vector2[0];
			triangles = new int[0];
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, aspect = 2f / 3f, near = 0.3f, far = 1000f;
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.s_All)
					if (c is Camera cam && !cam.m_Dead && cam.m_Enabled && cam.m_GO.m_WasActive && cam.m_GO.tag == "MainCamera") return cam;
				return null;
			}
		}
	}

	public static class RenderSettings
	{
		public static bool fog;
	}
}
