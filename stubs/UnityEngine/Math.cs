// Stand-in for UnityEngine's math helpers: Mathf, Vector4, Rect.
using System;

namespace UnityEngine
{
	/// <summary>
	/// This stub has far fewer members than Unity's Mathf: Max, Sqrt, Floor, Round and others are
	/// absent.
	/// </summary>
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) => Math.Abs(f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float Repeat(float t, float length) => Clamp(t - (float)Math.Floor(t / length) * length, 0f, length);
		public static float MoveTowards(float current, float target, float maxDelta)
			=> Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
		public static bool Approximately(float a, float b)
			=> Abs(b - a) < Math.Max(1E-06f * Math.Max(Abs(a), Abs(b)), float.Epsilon * 8f);

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
			=> SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);

		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float originalTo = target;
			float maxChange = maxSpeed * smoothTime;
			change = Clamp(change, -maxChange, maxChange);
			target = current - change;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (originalTo - current > 0f == output > originalTo)
			{
				output = originalTo;
				currentVelocity = (output - originalTo) / deltaTime;
			}
			return output;
		}

		/// <summary>A smooth, repeatable noise in [0, 1] (value noise, not Unity's exact values).</summary>
		public static float PerlinNoise(float x, float y)
		{
			int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
			float xf = x - xi, yf = y - yi;
			float u = xf * xf * (3f - 2f * xf), v = yf * yf * (3f - 2f * yf);
			float a = Lerp(Hash(xi, yi), Hash(xi + 1, yi), u);
			float b = Lerp(Hash(xi, yi + 1), Hash(xi + 1, yi + 1), u);
			return Lerp(a, b, v);
		}

		static float Hash(int x, int y)
		{
			unchecked
			{
				uint h = (uint)(x * 374761393 + y * 668265263);
				h = (h ^ (h >> 13)) * 1274126177u;
				return (h ^ (h >> 16)) / (float)uint.MaxValue;
			}
		}
	}

	/// <summary>
	/// Unity's Vector4 carries operators, magnitude and conversions; this stub holds only the four
	/// fields.
	/// </summary>
	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	/// <summary>
	/// Unity's Rect exposes x, y, width and height as properties and adds xMin, center, Contains
	/// and more; here they are bare fields and nothing else.
	/// </summary>
	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) {}
	}
}
