using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// What Unity's scene loading gives a component, done by reflection: every serialized field that
/// is still null gets what the editor would have held. Strings become "", arrays empty,
/// [Serializable] classes a fresh instance; a field naming a component takes the one on the same
/// object (once per owner), else the registered instance of its type (screens, singletons, the
/// drag root), else a new child object named like the field that carries that component (filled
/// in turn); a GameObject or Transform field takes an empty child. Widget arrays get three blank
/// widgets. Inside a data class only the widgets are wired. Art stays null.
/// </summary>
public static class Fill
{
	/// <summary>Instances that fields of their type point at instead of new children (screens, singletons).</summary>
	public static readonly Dictionary<Type, Component> Registered = new Dictionary<Type, Component>();
	const int WidgetArray = 3;
	static readonly Assembly game = typeof(Level).Assembly;

	/// <summary>Adds the component, and what it cannot work without, unless the object has it.</summary>
	public static T Add<T>(GameObject go) where T : Component => (T)Add(go, typeof(T));
	public static Component Add(GameObject go, Type t)
	{
		if (t == typeof(LokaLabel)) Add(go, typeof(UILabel));
		return go.GetComponent(t) ?? go.AddComponent(t);
	}

	public static GameObject Child(Transform parent, string name, params Type[] comps)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.gameObject.layer;
		foreach (Type t in comps) Add(go, t);
		return go;
	}

	/// <summary>Fills every component on the object.</summary>
	public static void Go(GameObject go)
	{
		foreach (Component c in go.GetComponents<Component>()) Comp(c);
	}

	/// <summary>Fills the component; new children go under childParent (default: its object).</summary>
	public static void Comp(Component c, Transform childParent = null)
	{
		if (c.GetType().Assembly != game) return;
		Fields(c, c.GetType(), c.gameObject, childParent ?? c.transform, new HashSet<Component>(), false);
	}

	static IEnumerable<FieldInfo> Serialized(Type t)
	{
		var chain = new List<Type>();
		for (Type b = t; b != null && b.Assembly == game; b = b.BaseType) chain.Insert(0, b);
		foreach (Type b in chain)
			foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsNotSerialized) yield return f;
	}

	static void Fields(object owner, Type t, GameObject go, Transform parent, HashSet<Component> claimed, bool inData)
	{
		foreach (FieldInfo f in Serialized(t))
		{
			object v = f.GetValue(owner);
			if (v is Object o ? o != null : v != null)
			{
				if (IsData(f.FieldType)) Fields(v, v.GetType(), go, parent, claimed, true);
				else if (v is Array a && IsData(f.FieldType.GetElementType()))
					foreach (object e in a) if (e != null) Fields(e, e.GetType(), go, parent, claimed, true);
				continue;
			}
			object n = Make(f.FieldType, f.Name, go, parent, claimed, inData);
			if (n != null) f.SetValue(owner, n);
		}
	}

	static bool IsData(Type t) => t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
		&& !t.IsArray && !t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null;

	static Type Concrete(Type t)
	{
		if (t == typeof(Collider)) return typeof(BoxCollider);
		if (t == typeof(UIWidget)) return typeof(UISprite);
		return t.IsAbstract ? null : t;
	}

	static object Make(Type ft, string name, GameObject go, Transform parent, HashSet<Component> claimed, bool inData)
	{
		if (ft == typeof(string)) return "";
		// inside a data class only the UI's own references are wired; engine and game objects stay unset
		if (inData && typeof(Object).IsAssignableFrom(ft) && ft.Assembly != typeof(UIWidget).Assembly) return null;
		if (ft == typeof(GameObject)) return Child(parent, name);
		if (ft == typeof(Transform)) return Child(parent, name).transform;
		if (typeof(Component).IsAssignableFrom(ft))
		{
			Component own = go.GetComponents<Component>().FirstOrDefault(c => ft.IsInstanceOfType(c) && !claimed.Contains(c));
			if (own != null) { claimed.Add(own); return own; }
			if (Registered.TryGetValue(ft, out Component reg)) return reg;
			Type ct = Concrete(ft);
			if (ct == null) return null;
			Component made = Child(parent, name, ct).GetComponent(ct);
			Comp(made);
			return made;
		}
		if (ft.IsArray)
		{
			Type et = ft.GetElementType();
			Array a = Array.CreateInstance(et, typeof(UIWidget).IsAssignableFrom(et) ? WidgetArray : 0);
			for (int i = 0; i < a.Length; i++) a.SetValue(Make(et, name + i, go, parent, claimed, inData), i);
			return a;
		}
		if (ft == typeof(AnimationCurve)) return new AnimationCurve();
		if (IsData(ft))
		{
			object d = Activator.CreateInstance(ft);
			Fields(d, ft, go, parent, claimed, true);
			return d;
		}
		return null;
	}
}
