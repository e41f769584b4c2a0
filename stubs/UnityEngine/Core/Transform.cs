// Stand-in for UnityEngine.Transform and RectTransform: a parent/child hierarchy with local
// position, rotation and scale, world values derived through the parents, and sibling order.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentValue;
			set => SetParent(value, true);
		}
		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentValue) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			parentValue?.children.Remove(this);
			parentValue = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) StandIn.Engine.HierarchyActiveChanged(gameObject, !wasActive);
		}
		static float Div(float a, float b) => b == 0f ? a : a / b;

		public Vector3 position
		{
			get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
			set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
			set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 lossyScale
		{
			get
			{
				if (parentValue == null) return localScale;
				Vector3 p = parentValue.lossyScale;
				return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			}
		}
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public void Translate(Vector3 translation) => Translate(translation, Space.Self);
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
		public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 translation, Space relativeTo) =>
			position += relativeTo == Space.World ? translation : rotation * translation;
		public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
		public void Rotate(float x, float y, float z, Space relativeTo) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position, Vector3.up); }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform parent = t;
				t = t.children.Find(c => c.gameObject.name == part);
				// Unity's Find gives null for a missing child; here a placeholder parent creates
				// one.
				if (t == null && parent.gameObject.placeholder)
				{
					// a placeholder stands for a missing prefab or scene object: it has the child asked for
					var child = new GameObject(part, parent.gameObject.isAsset) { placeholder = true };
					child.transform.SetParent(parent, false);
					t = child.transform;
				}
				if (t == null) return null;
			}
			return t;
		}

		List<Transform> Siblings => parentValue?.children;
		public void SetSiblingIndex(int index)
		{
			if (Siblings == null) return;
			Siblings.Remove(this);
			Siblings.Insert(System.Math.Max(0, System.Math.Min(index, Siblings.Count)), this);
		}
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void SetAsFirstSibling() => SetSiblingIndex(0);
	}

	public enum Space { World, Self }

	public partial class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition
		{
			// Reads and writes localPosition directly, unlike Unity, where anchoredPosition is the
			// pivot's offset from the anchor reference point and equals localPosition only for
			// some anchor and pivot settings.
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
		/// <summary>
		/// Always sized by sizeDelta, unlike Unity, which also adds the span between the anchors
		/// times the parent's size.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}
}
