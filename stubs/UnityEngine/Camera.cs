// Stand-in for UnityEngine.Camera (orthographic), Screen, Cursor and QualitySettings: a 1920x1080 screen, nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The enabled camera tagged MainCamera, or else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = FindObjectsOfType<Camera>();
				foreach (Camera c in cameras)
					if (c.tag == "MainCamera") return c;
				// With no camera tagged MainCamera this stub returns the first camera found,
				// unlike Unity, which returns null.
				return cameras.Length > 0 ? cameras[0] : null;
			}
		}

		public float orthographicSize = 5f;
		public float aspect => (float)Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unitsPerPixel = 2f * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (position.y - p.y) / (2f * orthographicSize) + 0.5f, position.z - p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		/// <summary>
		/// Always 1920x1080 here, unlike Unity, which reports the display's real resolution.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; fullScreen = fullscreen; }
	}

	public enum CursorMode { ForceSoftware }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) {}
	}
}
