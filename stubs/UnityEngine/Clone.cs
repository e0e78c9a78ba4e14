// Stands in for Unity's engine: Object.Instantiate, which copies a GameObject tree and the serialized fields of its components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
	static class Clone
	{
		internal static GameObject Instantiate(GameObject src, Action<Transform> place)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(src, map);
			root.m_name = src.m_name + "(Clone)";
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
			if (place != null) place(root.transform);
			else { root.transform.lp = src.transform.position; root.transform.lr = src.transform.rotation; }
			EngineLoop.ActiveChanged(root, false);
			return root;
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.m_name, true) { layer = src.layer, tag = src.tag, hideFlags = src.hideFlags };
			g.m_active = src.m_active;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.lp = src.transform.lp; g.transform.lr = src.transform.lr; g.transform.ls = src.transform.ls;
			foreach (Component c in src.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children)
			{
				if (ch.destroyed) continue;
				GameObject cg = CopyTree(ch.go, map);
				cg.transform.m_parent = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static bool IsSerialized(FieldInfo f) => !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !f.IsLiteral
			&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && CanSerialize(f.FieldType);

		static bool CanSerialize(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return CanSerialize(t.GetGenericArguments()[0]);
			return (t.IsValueType || t.IsClass) && t != typeof(object) && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsGenericType;
		}

		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			// A null field stays null in the copy, whereas Unity's serializer gives the clone an
			// empty list, array or serializable-class instance in its place.
			if (v == null) return null;
			if (v is Object uo) return map.TryGetValue(uo, out Object m) ? m : v;
			Type vt = v.GetType();
			if (vt.IsPrimitive || vt.IsEnum || v is string) return v;
			if (depth > 7) return null;
			if (v is Array a)
			{
				Type et = vt.GetElementType();
				Array n = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), et, map, depth + 1), i);
				return n;
			}
			if (v is IList l && vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList n = (IList)Activator.CreateInstance(vt);
				foreach (object e in l) n.Add(CopyValue(e, et, map, depth + 1));
				return n;
			}
			if (vt.IsValueType && vt.Assembly == typeof(Object).Assembly) return v;
			object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : FormatterServices.GetUninitializedObject(vt);
			for (Type bt = vt; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
			return copy;
		}
	}
}
