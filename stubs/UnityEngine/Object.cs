// Stands in for Unity's engine: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour),
// with Unity's null semantics for destroyed objects, lookup, messages by name, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum HideFlags { DontSave = 52 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string m_name = "";
		[NonSerialized] public HideFlags hideFlags;

		public string name
		{
			get { return this is Component c && c.go != null ? c.go.m_name : m_name; }
			set { if (this is Component c && c.go != null) c.go.m_name = value; else m_name = value; }
		}

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && IsNull(this);
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) { if (!IsNull(obj) && !EngineLoop.destroyQueue.Contains(obj)) EngineLoop.destroyQueue.Add(obj); }
		public static void DontDestroyOnLoad(Object target) { GameObject g = target as GameObject ?? (target as Component)?.go; if (g != null) g.transform.root.gameObject.keepOnLoad = true; }

		/// <summary>
		/// The cast to GameObject throws InvalidCastException when the original is a Component or
		/// any other non-GameObject; Unity would clone the component's GameObject and return the
		/// copied component.
		/// </summary>
		public static Object Instantiate(Object original) => Clone.Instantiate((GameObject)original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
			=> Clone.Instantiate((GameObject)original, t => { t.position = position; t.rotation = rotation; });

		static IEnumerable<Object> AllOfType(Type type, bool includeInactive)
		{
			foreach (GameObject g in EngineLoop.objects.ToArray())
			{
				if (g.destroyed || !(includeInactive || g.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.comps.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}
		internal static Object[] Typed(Type type, IEnumerable<Object> items)
		{
			List<Object> l = items.ToList();
			Array a = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), l.Count);
			for (int i = 0; i < l.Count; i++) a.SetValue(l[i], i);
			return (Object[])a;
		}
		public static Object FindObjectOfType(Type type) => AllOfType(type, false).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type) => Typed(type, AllOfType(type, false));
		internal static Object[] FindAll(Type type) => Typed(type, AllOfType(type, true));
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool m_active = true;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] public int layer;
		[NonSerialized] public string tag = "Untagged";
		Transform m_transform;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.go = this;
			comps.Add(m_transform);
			if (register) EngineLoop.objects.Add(this);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && !destroyed && (m_transform.m_parent == null || m_transform.m_parent.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			bool was = activeInHierarchy;
			m_active = value;
			EngineLoop.ActiveChanged(this, was);
		}

		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T[] GetComponents<T>() where T : class => comps.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() where T : class => GetComponentInChildren(typeof(T)) as T;
		public Component GetComponentInChildren(Type type) => (Component)InChildren(type, false).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() where T : class => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		internal IEnumerable<Component> InChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (Component c in comps.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
			foreach (Transform ch in transform.children.ToArray())
				foreach (Component c in ch.go.InChildren(type, includeInactive)) yield return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			comps.Add(c);
			if (activeInHierarchy) EngineLoop.Wake(c);
			return c;
		}

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (Component c in comps.ToArray())
					if (c is MonoBehaviour && !c.destroyed) found |= EngineLoop.Call(c, methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in EngineLoop.objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy || g.m_name != parts[0] || (rooted && g.transform.parent != null)) continue;
				Transform t = parts.Length == 1 ? g.transform : g.transform.FindChild(string.Join("/", parts, 1, parts.Length - 1));
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		// Unity 4 shortcut accessors
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		[NonSerialized] internal bool awoken;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() where T : class => go.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : class => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);

		// Unity 4 shortcut accessors
		public Rigidbody rigidbody => go.rigidbody;
		public Collider collider => go.collider;
		public AudioSource audio => go.audio;
		public Animation animation => go.animation;
		public Renderer renderer => go.renderer;
		public Camera camera => go.camera;
		public GUITexture guiTexture => go.guiTexture;

		// engine-side hooks for the built-in components
		internal virtual void EngineEnable() { }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (go != null && go.activeInHierarchy && awoken)
				{
					if (value) { EngineLoop.Call(this, "OnEnable"); EngineEnable(); }
					else EngineLoop.Call(this, "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			object r = EngineLoop.Invoke(this, methodName, null, out bool found);
			if (!found) Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return r is IEnumerator e ? EngineLoop.StartCoroutine(this, e, methodName) : null;
		}
		public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, methodName);
		public void StopAllCoroutines() => EngineLoop.StopCoroutines(this);

		public void Invoke(string methodName, float time) => EngineLoop.timers.Add(new EngineLoop.Timer { at = Time.time + time, owner = this, action = () => EngineLoop.Call(this, methodName) });
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			EngineLoop.CallAny(o, "Awake"); EngineLoop.CallAny(o, "OnEnable");
			return o;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		/// <summary>
		/// Only one required type is accepted here; Unity's attribute also has constructors that
		/// take two or three types.
		/// </summary>
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
