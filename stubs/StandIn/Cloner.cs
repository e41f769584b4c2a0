// Stand-in engine: Object.Instantiate. A GameObject is copied with its children and components;
// serialized fields are copied deeply, and references to objects inside the copied hierarchy point
// at their copies, as Unity does. A clone of a placeholder stays a placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Cloner
	{
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Other objects get a shallow MemberwiseClone in this stub, so their arrays and
				// lists stay shared with the original; Unity copies the serialized data of an
				// instantiated asset.
				var copy = (Object)memberwiseClone.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = CopyTree(source, map);
			clone.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from) CopyFields(from, pair.Value, map);
			Transform t = clone.transform;
			t.parentValue = null;
			if (parent != null) t.SetParent(parent, worldPositionStays && position == null);
			if (position != null) t.position = position.Value;
			if (rotation != null) t.rotation = rotation.Value;
			Engine.Awaken(clone.Descendants(true));
			return original is Component c ? map[c] : clone;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false) { placeholder = source.placeholder, tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(go);
				copy.name = go.name;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CopyTree(child.gameObject, map);
				cc.transform.parentValue = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(Component from, Object to, Dictionary<Object, Object> map)
		{
			IEnumerable<FieldInfo> fields = Engine.IsGameType(from.GetType()) ? Serializer.SerializedFields(from.GetType()) : StubFields(from.GetType());
			foreach (FieldInfo f in fields) f.SetValue(to, Copy(f.GetValue(from), map, 0));
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
		}

		/// <summary>All instance fields of an engine component, but the engine's own bookkeeping.</summary>
		static IEnumerable<FieldInfo> StubFields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !(t == typeof(Transform) && f.Name == "parentValue")) yield return f;
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case string _: return v;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
					return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) list.Add(Copy(x, map, depth + 1));
				return list;
			}
			if (depth < 8 && Serializer.IsSerializableClass(t))
			{
				object copy = memberwiseClone.Invoke(v, null);
				foreach (FieldInfo f in Serializer.SerializedFields(t)) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
				return copy;
			}
			return v;
		}
	}
}
