// Stand-in for the engine (UnityEngine): physics, sound, light, particles and meshes kept as data;
// nothing is simulated or drawn.
using System;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, detectCollisions = true;
		/// <summary>
		/// AddForce is ignored in this stub, so velocity changes only when set directly; in Unity
		/// the physics step applies the force.
		/// </summary>
		public void AddForce(Vector3 force) { }
		public void AddForce(float x, float y, float z, ForceMode mode) { }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		float _volume = 1;
		public AudioClip clip;
		public float pitch = 1;
		// The engine keeps the volume between 0 and 1.
		public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
		public int timeSamples;
		public void Play() { }
		public void Stop() { }
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material _material;
		// Each renderer has its own material, as the engine gives one on first use.
		public Material material { get { return _material ?? (_material = new Material()); } }
		internal override void Cloned() { if (_material != null) _material = new Material { color = _material.color }; }
	}

	public class TrailRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
		public float farClipPlane = 1000, orthographicSize = 5;

		// A plain linear map of the screen onto the camera's view.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float aspect = (float)Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * orthographicSize * aspect, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}
	}

	public class ParticleSystem : Component
	{
		public Color startColor;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { }
		/// <summary>
		/// Emit and Clear do nothing here, unlike Unity.
		/// </summary>
		public void Emit(int count) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class AnimationCurve { }

	/// <summary>A device stand-in: prints each call and hands back objects for chained calls.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("[Android] new " + className + " " + string.Join(", ", args)); }
		protected AndroidJavaObject() { }

		public void Call(string method, params object[] args) { Debug.Log("[Android] " + className + "." + method + " " + string.Join(", ", args)); }
		public T Call<T>(string method, params object[] args) { Call(method, args); return Result<T>(method); }
		public T GetStatic<T>(string field) { Debug.Log("[Android] " + className + "." + field); return Result<T>(field); }
		public void Dispose() { }

		static T Result<T>(string name)
		{
			// A string result is the requested name itself, and other values get their default,
			// whereas on a device Unity returns the Java value.
			if (typeof(T) == typeof(string)) return (T)(object)name;
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { className = name };
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }
	}
}
