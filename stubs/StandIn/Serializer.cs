// Stand-in engine: what Unity's serializer and a scene would have given the scripts.
// - Unity's rules: a serialized string is never null, nor an array or list, nor a [Serializable]
//   class field or an element of an array or list of one.
// - A serialized reference that the scene left unassigned gets a blank placeholder: an asset
//   (Sprite, Material, AudioClip...), a GameObject that stands for the missing scene object or
//   prefab, a component on such an object, or for a game script the scene's component of that type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Serializer
	{
		static int placeholderDepth;

		/// <summary>The fields that Unity serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) yield return f;
		}

		/// <summary>A [Serializable] class or struct of the game's, whose fields Unity serializes in place.</summary>
		internal static bool IsSerializableClass(Type t) =>
			!t.IsAbstract && !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
			&& !t.IsGenericType && (t.IsValueType ? Engine.IsGameType(t) : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);

		internal static Type ElementType(Type t) =>
			t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

		/// <summary>Applies Unity's serializer rules to target; with an owner, fills unassigned references with placeholders.</summary>
		public static void FillDefaults(object target, GameObject owner, bool placeholders, int depth = 0)
		{
			if (target == null || depth > 7) return;
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(target);
				if (t == typeof(string)) { if (v == null) f.SetValue(target, ""); continue; }
				Type el = ElementType(t);
				if (el != null)
				{
					if (v == null) { v = t.IsArray ? Array.CreateInstance(el, 0) : Activator.CreateInstance(t); f.SetValue(target, v); }
					if (IsSerializableClass(el))
					{
						var list = (IList)v;
						for (int i = 0; i < list.Count; i++)
						{
							object item = list[i] ?? Activator.CreateInstance(el, true);
							FillDefaults(item, owner, placeholders, depth + 1);
							list[i] = item;
						}
					}
					else if (placeholders && owner != null && typeof(Object).IsAssignableFrom(el))
					{
						var list = (IList)v;
						for (int i = 0; i < list.Count; i++)
							if (!(list[i] is Object o) || !o) list[i] = Placeholder(el, f.Name + " " + i, owner);
					}
					continue;
				}
				if (IsSerializableClass(t))
				{
					v ??= Activator.CreateInstance(t, true);
					FillDefaults(v, owner, placeholders, depth + 1);
					f.SetValue(target, v);
				}
				else if (placeholders && owner != null && typeof(Object).IsAssignableFrom(t) && !(v is Object o && o) && !(none.TryGetValue(target, out HashSet<string> n) && n.Contains(f.Name)))
					f.SetValue(target, Placeholder(t, f.Name, owner));
			}
		}

		/// <summary>References that the scene data left empty on purpose (null, "None" in the inspector): they get no placeholder.</summary>
		static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>> none = new System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>>();
		internal static void SetNone(object target, string field) => none.GetOrCreateValue(target).Add(field);

		/// <summary>A blank stand-in for a reference the scene would have assigned.</summary>
		public static Object Placeholder(Type type, string name, GameObject owner)
		{
			if (type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)) return null;
			bool asset = owner.isAsset || name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
			if (type == typeof(GameObject))
			{
				// a scene object that a script holds as a GameObject is mostly a panel or overlay it turns on
				GameObject go = NewObject(name, owner, asset);
				go.activeSelfValue = asset;
				return go;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type)) return type.IsAbstract ? null : ScriptableObject.CreateInstance(type);
			if (!typeof(Component).IsAssignableFrom(type))
			{
				Type concrete = Concrete(type);
				if (concrete == null) return null;
				var a = (Object)Activator.CreateInstance(concrete, true);
				a.name = name;
				FillDefaults(a, null, false);
				return a;
			}
			if (Engine.IsGameType(type) && !asset)
			{
				Object found = Engine.SceneObjects().SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
				if (found != null) return found;
			}
			if (Engine.IsGameType(type) && placeholderDepth > 2) return null;
			GameObject holder = NewObject(name, owner, asset);
			if (typeof(Transform).IsAssignableFrom(type)) return holder.transform;
			Type ct = Concrete(type);
			if (ct == null) return null;
			placeholderDepth++;
			try { return holder.AddPlaceholderComponent(ct); }
			finally { placeholderDepth--; }
		}

		static Type Concrete(Type type) =>
			!type.IsAbstract ? type : type.Assembly.GetTypes().FirstOrDefault(t => type.IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null);

		static GameObject NewObject(string name, GameObject owner, bool asset)
		{
			var go = new GameObject(name, asset) { placeholder = true };
			if (!asset || owner.isAsset) go.transform.SetParent(owner.transform, false);
			return go;
		}
	}
}
