// Stand-in for UnityEngine's renderers (Renderer, SpriteRenderer, MeshRenderer, LineRenderer, TrailRenderer, SpriteMask, TextMesh) and Bounds: state only, nothing is drawn.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
		public Vector3 min => center - extents;
		public Vector3 max => center + extents;
	}

	public enum SpriteMaskInteraction { None, VisibleOutsideMask }

	public class Renderer : Behaviour
	{
		Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material()); } set { m_Material = value; } }
		public string sortingLayerName = "Default";
		public int sortingOrder;
		/// <summary>Placeholder art has no size: the bounds are a point at the object's position.</summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public Vector2 size;
		public SpriteMaskInteraction maskInteraction;
	}

	public class MeshRenderer : Renderer {}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public int positionCount { get { return positions.Length; } set { System.Array.Resize(ref positions, value); } }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public float widthMultiplier = 1f, startWidth = 1f, endWidth = 1f;
		public Color startColor = Color.white, endColor = Color.white;
	}

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		/// <summary>
		/// Clear does nothing in this stub, which keeps no trail points; in Unity it removes every
		/// point the trail holds.
		/// </summary>
		public void Clear() {}
	}

	public class SpriteMask : Renderer
	{
		public Sprite sprite;
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
