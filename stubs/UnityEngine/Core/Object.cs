// Stand-in for UnityEngine.Object and ScriptableObject: names, Instantiate (a deep copy of a
// GameObject's hierarchy with references inside it remapped), Destroy at the end of the frame,
// DontDestroyOnLoad, FindObjectOfType, and Unity's "destroyed equals null".
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public partial class Object
	{
		string m_Name;
		/// <summary>A component's name is its GameObject's, as in Unity.</summary>
		public string name
		{
			get => this is Component c && c.gameObject != null ? c.gameObject.name : m_Name;
			set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_Name = value; }
		}
		internal bool destroyed;

		/// <summary>
		/// Uses the short type name, so a GameObject named Player prints as "Player (GameObject)",
		/// unlike Unity, which prints the full type name, as in "Player (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object other ? this == other : (o == null && !this);
		public override int GetHashCode() => base.GetHashCode();

		public static T Instantiate<T>(T original) where T : Object => (T)StandIn.Cloner.Instantiate(original, null, null, null, false);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)StandIn.Cloner.Instantiate(original, null, null, parent, false);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)StandIn.Cloner.Instantiate(original, null, null, parent, worldPositionStays);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)StandIn.Cloner.Instantiate(original, position, rotation, null, true);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)StandIn.Cloner.Instantiate(original, position, rotation, parent, true);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj) StandIn.Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in StandIn.Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsAssignableFrom(typeof(GameObject))) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !(c is Behaviour b && !b.enabled)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			StandIn.Serializer.FillDefaults(so, null, false);
			return so;
		}
	}
}
