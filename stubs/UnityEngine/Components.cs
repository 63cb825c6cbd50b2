// Stand-in for the Unity engine's built-in components and attributes (UnityEngine): camera, animation, renderer, particles, GUI texture.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	/// <summary>
	/// A simple projection: perspective by fieldOfView, or orthographic by orthographicSize, onto Screen.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 1f;

		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }

		float Scale(float z) { return orthographic ? Screen.height / 2f / orthographicSize : Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360.0) / z; }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float s = Scale(l.z);
			return new Vector3(Screen.width / 2f + l.x * s, Screen.height / 2f + l.y * s, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float s = Scale(p.z);
			Vector3 l = new Vector3((p.x - Screen.width / 2f) / s, (p.y - Screen.height / 2f) / s, p.z);
			return transform.position + transform.rotation * l;
		}
	}

	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	/// <summary>
	/// Plays clips by time: a state runs from 0 to its length at its speed (backwards for a negative speed).
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		List<AnimationState> states = new List<AnimationState>();

		public void AddClip(AnimationClip c, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = c });
			if (clip == null) clip = c;
		}
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) return false;
			foreach (AnimationState other in states) other.enabled = false;
			s.enabled = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) s.enabled = false; }
		/// <summary>
		/// Does nothing here, while Unity's Sample applies the current state's pose to the object.
		/// </summary>
		public void Sample() { }

		/// <summary>
		/// Only the state times move; no clip curves reach the object's transforms, as they would
		/// in Unity.
		/// </summary>
		void Update()
		{
			foreach (AnimationState s in states.Where(s => s.enabled))
			{
				s.time += Time.deltaTime * s.speed;
				if (s.clip.wrapMode != WrapMode.Loop && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
				{
					s.time = Mathf.Clamp(s.time, 0f, s.length);
					s.enabled = false;
				}
			}
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> properties = new Dictionary<string, object>();
		public Texture mainTexture;
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; properties = new Dictionary<string, object>(source.properties); mainTexture = source.mainTexture; }
		T Get<T>(string key) { object v; return properties.TryGetValue(key, out v) ? (T)v : default(T); }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		/// <summary>
		/// True only for a name already set on this material, while Unity's HasProperty answers
		/// from the material's shader.
		/// </summary>
		public bool HasProperty(string name) { return properties.ContainsKey(name); }
		public Color GetColor(string name) { return Get<Color>(name); }
		public void SetColor(string name, Color value) { properties[name] = value; }
		public Vector4 GetVector(string name) { return Get<Vector4>(name); }
		public void SetVector(string name, Vector4 value) { properties[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetFloat(string name, float value) { properties[name] = value; }
		public Vector2 GetTextureOffset(string name) { return Get<Vector2>("offset:" + name); }
		public void SetTextureOffset(string name, Vector2 value) { properties["offset:" + name] = value; }
	}

	public class Renderer : Component
	{
		internal Material instance;
		public Material sharedMaterial;
		public bool enabled = true;
		// As in Unity, reading material gives this renderer its own copy.
		public Material material
		{
			get { return instance ?? (instance = sharedMaterial == null ? new Material("Default") : new Material(sharedMaterial)); }
			set { instance = value; }
		}
	}

	public class ParticleSystem : Component
	{
		public float time;
		public bool isPlaying;
		public int particleCount;
		/// <summary>
		/// Play and Stop only set the flag, so nothing is emitted, and particleCount and time
		/// change only when set directly.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { particleCount = 0; }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public ContactPoint[] contacts = new ContactPoint[0];
		public GameObject gameObject;
		public Transform transform { get { return gameObject == null ? null : gameObject.transform; } }
	}

	public class GUITexture : Behaviour
	{
		public Color color = Color.grey;
		public Texture texture;
	}
}
