// Stand-in for UnityEngine's Color (engine not available here): RGBA floats with public r, g, b, a, Unity's named
// colours, Lerp and scaling.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white	{ get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black	{ get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color gray	{ get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color red		{ get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green	{ get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue	{ get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color cyan	{ get { return new Color(0f, 1f, 1f, 1f); } }
		public static Color magenta	{ get { return new Color(1f, 0f, 1f, 1f); } }
		public static Color clear	{ get { return new Color(0f, 0f, 0f, 0f); } }

		// t is clamped to 0..1.
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		// Scales all four parts, alpha too, without clamping.
		public static Color operator *(Color c, float f)
		{
			return new Color(c.r * f, c.g * f, c.b * f, c.a * f);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Color {0} {1} {2} {3}", r, g, b, a);
		}
	}
}
