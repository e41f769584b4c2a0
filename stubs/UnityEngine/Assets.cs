// Stand-in for UnityEngine's asset types (Sprite, Texture, Texture2D, Material, AudioClip) and Resources: blank placeholders, nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Sprite : Object {}
	public class Texture : Object {}
	public class Texture2D : Texture {}

	/// <summary>Keeps the shader values that the game reads back; colours and textures are art.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
		public void SetColor(string name, Color value) {}
		public void SetTexture(string name, Texture value) {}
		public void SetTextureOffset(string name, Vector2 value) { if (name == "_MainTex") mainTextureOffset = value; }
	}

	public class AudioClip : Object
	{
		/// <summary>Seconds; a placeholder clip lasts one second.</summary>
		public float length = 1f;
	}

	public static class Resources
	{
		/// <summary>There are no asset files: a blank placeholder of the asked type (a prefab for a GameObject), named by the path's last part.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (typeof(T) == typeof(GameObject)) return (T)(Object)new GameObject(name, true) { placeholder = true };
			T asset = (T)System.Activator.CreateInstance(typeof(T));
			asset.name = name;
			return asset;
		}
	}
}
