// Stand-in for the Unity player loop (UnityEngine): lifecycle messages, frames, coroutines, Invoke, scene loads; Host is the player's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	internal static class Engine
	{
		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static int building;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			}
			methods[key] = found;
			return found;
		}

		// Calls a message on one component, as Unity does: any access, one optional argument; exceptions are logged.
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return false;
			try
			{
				// The return value is dropped, so a message written as an IEnumerator never runs
				// its body here, while Unity runs an IEnumerator Start as a coroutine.
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// Brings every behaviour of the tree in line with its active and enabled state: Awake, OnEnable, OnDisable.
		internal static void Refresh(GameObject go)
		{
			if (building > 0 || go.destroyed) return;
			foreach (Transform t in go.transform.AllBelow())
			{
				GameObject g = t.gameObject;
				foreach (Component c in g.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b == null || b.destroyed) continue;
					if (!b.awoken && g.activeInHierarchy)
					{
						b.awoken = true;
						Call(b, "Awake");
					}
					bool on = g.activeInHierarchy && b.enabled && !b.destroyed;
					if (on && !b.live && b.awoken)
					{
						b.live = true;
						Call(b, "OnEnable");
					}
					else if (!on && b.live)
					{
						b.live = false;
						Call(b, "OnDisable");
					}
				}
			}
		}

		internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelfFlag = src.activeSelfFlag;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				if (copy is Behaviour)
				{
					((Behaviour)copy).enabled = ((Behaviour)c).enabled;
					behaviours.Add((Behaviour)copy);
				}
				map[c] = copy;
				pairs.Add(c);
			}
			foreach (Transform child in src.transform.children)
			{
				CloneTree(child.gameObject, map, pairs).transform.SetParent(go.transform);
			}
			return go;
		}

		// Copies what Unity serialises (public or [SerializeField] fields); references into the copied tree point at the copies.
		internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Any other reference, such as a plain class instance or a dictionary, is shared with
			// the source, while Unity's serialiser copies serializable classes by value and
			// doesn't copy types it can't serialise.
			return value;
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = obj as Component;
				if (c != null)
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.live)
					{
						b.live = false;
						Call(b, "OnDisable");
					}
					if (b != null && b.awoken) Call(b, "OnDestroy");
					c.gameObject.components.Remove(c);
				}
				obj.destroyed = true;
				return;
			}
			List<Transform> tree = go.transform.AllBelow().ToList();
			foreach (Transform t in tree)
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.live)
					{
						b.live = false;
						Call(b, "OnDisable");
					}
				}
			}
			foreach (Transform t in tree)
			{
				foreach (Component c in t.gameObject.components.ToArray())
				{
					Behaviour b = c as Behaviour;
					if (b != null && b.awoken) Call(b, "OnDestroy");
					c.destroyed = true;
				}
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			behaviours.RemoveAll(b => b.destroyed);
		}

		/// <summary>
		/// Starts and runs the first step even when the owner's GameObject is inactive, which Unity
		/// refuses with an error; Frame then drops the coroutine.
		/// </summary>
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, startFrame = Time.frameCount };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static bool Waiting(Coroutine co)
		{
			if (co.waitFor is WWW) return !((WWW)co.waitFor).isDone;
			if (co.waitFor is Coroutine) return !((Coroutine)co.waitFor).done;
			// Any other yielded value, null included, resumes in the next frame's coroutine pass,
			// so Unity's WaitForEndOfFrame and WaitForFixedUpdate are not told apart from null
			// here.
			return Time.time < co.waitUntil;
		}

		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			co.waitUntil = 0f;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					co.stack.Clear();
				}
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				else co.waitFor = y;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		/// <summary>
		/// No FixedUpdate or OnGUI is ever called here, unlike Unity's player loop.
		/// </summary>
		internal static void Frame()
		{
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.live && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.live && b.started) Call(b, "Update");
			}
			foreach (Invocation i in invokes.Where(i => i.at <= Time.time).ToArray())
			{
				invokes.Remove(i);
				if (i.owner) Call(i.owner, i.method);
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) coroutines.Remove(co);
				else if (co.startFrame < Time.frameCount && !Waiting(co)) Advance(co);
			}
			foreach (Behaviour b in behaviours.ToArray())
			{
				if (b.live && b.started) Call(b, "LateUpdate");
			}
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
		}
	}

	/// <summary>
	/// The player's side, for the example and tests: frames, input, scene builders, the visible UI.
	/// </summary>
	public static class Host
	{
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<KeyCode> pressed = new List<KeyCode>();
		static List<Tuple<string, string, string>> messages = new List<Tuple<string, string, string>>();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static string pendingLevel;
		public static bool HasQuit;

		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			Engine.objects.Clear();
			Engine.behaviours.Clear();
			Engine.destroyQueue.Clear();
			Engine.coroutines.Clear();
			Engine.invokes.Clear();
			Engine.building = 0;
			scenes.Clear();
			pressed.Clear();
			messages.Clear();
			keysUp.Clear();
			pendingLevel = null;
			HasQuit = false;
			Time.Reset();
			PlayerPrefs.DeleteAll();
			Application.loadedLevelName = string.Empty;
			Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(Application.persistentDataPath);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void Build(Action build)
		{
			List<GameObject> before = Engine.objects.ToList();
			Engine.building++;
			try
			{
				build();
			}
			finally
			{
				Engine.building--;
			}
			HashSet<GameObject> made = new HashSet<GameObject>(Engine.objects.Except(before));
			foreach (GameObject go in made.ToArray())
			{
				if (go.transform.parent == null || !made.Contains(go.transform.parent.gameObject)) Engine.Refresh(go);
			}
		}

		public static void Prefab(GameObject go) { go.asset = true; }

		public static void Step(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			keysUp = new HashSet<KeyCode>(pressed);
			pressed.Clear();
			foreach (Tuple<string, string, string> m in messages.ToArray())
			{
				messages.Remove(m);
				GameObject go = GameObject.Find(m.Item1);
				if (go != null) go.SendMessage(m.Item2, m.Item3, SendMessageOptions.DontRequireReceiver);
				else Debug.Log("UnitySendMessage: no object named " + m.Item1);
			}
			Engine.Frame();
			if (pendingLevel != null) LoadPendingLevel();
			keysUp.Clear();
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		static void LoadPendingLevel()
		{
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.transform.parent == null && !go.keep) Engine.DestroyNow(go);
			}
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered");
				return;
			}
			Application.loadedLevelName = name;
			Build(build);
		}

		public static void PressKey(KeyCode key) { pressed.Add(key); }

		public static void SendMessageLater(string objectName, string method, string arg) { messages.Add(Tuple.Create(objectName, method, arg)); }

		public static GameObject Find(string name) { return GameObject.Find(name); }

		// NGUI's camera sends these to the touched collider; a disabled button has none.
		public static bool Click(string name)
		{
			GameObject go = Find(name);
			UIButtonColor button = go == null ? null : go.GetComponent<UIButtonColor>();
			if (go == null || (button != null && button.state == UIButtonColor.State.Disabled)) return false;
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		// The renderer's part: each visible widget's path with its text, sprite or texture.
		public static string Show()
		{
			StringBuilder text = new StringBuilder();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (UIWidget w in go.GetComponents<UIWidget>())
				{
					if (!w.enabled || w.alpha < 0.01f) continue;
					string what = w is UILabel ? "\"" + ((UILabel)w).text + "\"" : w is UISprite ? "[" + ((UISprite)w).spriteName + "]"
						: w is UITexture && ((UITexture)w).mainTexture != null ? "<" + ((UITexture)w).mainTexture.name + ">" : null;
					if (what == null) continue;
					UIButtonColor b = go.GetComponent<UIButtonColor>();
					text.AppendLine(go.transform.Path() + " " + what + (b != null && b.state == UIButtonColor.State.Disabled ? " (disabled)" : string.Empty));
				}
				// A painted model, as the camera would show it.
				Renderer r = go.GetComponent<Renderer>();
				if (r != null && r.enabled && r.instance != null && r.instance.HasProperty("_Color"))
				{
					text.AppendLine(go.transform.Path() + " paint " + r.instance.color);
				}
			}
			return text.ToString();
		}
	}
}
