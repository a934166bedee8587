// Stand-in for the Unity engine (UnityEngine.dll): assets, audio, camera, canvas, physics and particle components (they hold their values).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
	}

	public class Material : Object
	{
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; }
		public static bool pause { get; set; }

		static AudioListener()
		{
			volume = 1f;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public bool playOnAwake { get; set; }
		public AudioClip clip { get; set; }
		/// <summary>
		/// Plays nothing in this stub; Unity starts the clip on this source.
		/// </summary>
		public void Play() { }
	}

	public enum DepthTextureMode
	{
		None = 0
	}

	public sealed class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode { get; set; }
	}

	public sealed class Canvas : Behaviour
	{
	}

	public sealed class CanvasGroup : Component
	{
		float m_alpha = 1f;
		public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
	}

	public class Collider : Component
	{
	}

	public class BoxCollider : Collider
	{
		public bool isTrigger { get; set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public void Sleep() { }
	}

	public class Collision
	{
		public Collision(Collider collider, ContactPoint[] contacts)
		{
			this.collider = collider;
			this.contacts = contacts;
		}

		public Collider collider { get; private set; }
		public ContactPoint[] contacts { get; private set; }
	}

	public struct ContactPoint
	{
		public ContactPoint(Vector3 point) : this() { this.point = point; }
		public Vector3 point { get; private set; }
	}

	public class Renderer : Component
	{
		bool m_enabled = true;
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	/// <summary>No simulation: a system is alive from creation (play on awake) until Stop(); Play() starts it again.</summary>
	public sealed class ParticleSystem : Component
	{
		bool m_playing = true;
		bool m_emission = true;

		public bool enableEmission { get { return m_emission; } set { m_emission = value; } }

		public bool IsAlive(bool withChildren)
		{
			if (!withChildren)
				return m_playing;
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
				if (ps.m_playing)
					return true;
			return false;
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				ps.m_playing = true;
		}

		/// <summary>
		/// Only this system stops here and IsAlive is false at once; Unity's Stop() also stops the
		/// children and IsAlive stays true until emitted particles die out.
		/// </summary>
		public void Stop()
		{
			m_playing = false;
		}
	}
}
