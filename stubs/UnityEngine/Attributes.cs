// Stand-in for UnityEngine's serialization and inspector attributes (SerializeField, HideInInspector, Header, Range, Space, CreateAssetMenu): markers only.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}

	public sealed class HeaderAttribute : Attribute
	{
		public readonly string header;
		public HeaderAttribute(string header) { this.header = header; }
	}

	public sealed class RangeAttribute : Attribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public sealed class SpaceAttribute : Attribute
	{
		public readonly float height;
		public SpaceAttribute(float height) { this.height = height; }
	}

	/// <summary>
	/// Unlike Unity's, which has menuName, fileName and order properties, this stub carries no
	/// settings.
	/// </summary>
	public sealed class CreateAssetMenuAttribute : Attribute {}
}
