// Stand-in for UnityEngine.GUI (engine not available here): each control is recorded by
// GUIRecorder with its screen rect; Button and HorizontalSlider react to the pass's click.
using System.Globalization;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color
		{
			get { return GUIRecorder.s_color; }
			set { GUIRecorder.s_color = value; }
		}

		/// <summary>Kept only; behaviours are not reordered by depth.</summary>
		public static int depth
		{
			get { return GUIRecorder.s_iDepth; }
			set { GUIRecorder.s_iDepth = value; }
		}

		public static Matrix4x4 matrix
		{
			get { return GUIRecorder.s_matrix; }
			set { GUIRecorder.s_matrix = value; }
		}

		/// <summary>The default skin unless the code sets one (null sets the default back).</summary>
		public static GUISkin skin
		{
			get
			{
				if (GUIRecorder.s_skin == null)
				{
					return GUISkin.Default;
				}
				return GUIRecorder.s_skin;
			}
			set { GUIRecorder.s_skin = value; }
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			DrawTexture(position, image, ScaleMode.StretchToFill);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			if (image == null)
			{
				Debug.LogWarning("null texture passed to GUI.DrawTexture");
				return;
			}
			if (scaleMode == ScaleMode.ScaleToFit && image.width > 0 && image.height > 0 && position.height != 0)
			{
				// Keeps the texture's aspect inside the rect, centred.
				float fImage = (float)image.width / image.height;
				float fRect = position.width / position.height;
				if (fRect > fImage)
				{
					float fW = position.height * fImage;
					position = new Rect(position.x + (position.width - fW) * 0.5f, position.y, fW, position.height);
				}
				else
				{
					float fH = position.width / fImage;
					position = new Rect(position.x, position.y + (position.height - fH) * 0.5f, position.width, fH);
				}
			}
			GUIRecorder.Record("DrawTexture", position, image.name);
		}

		public static bool Button(Rect position, string text)
		{
			return Button(position, text, null);
		}

		/// <summary>True when this pass's click lands on the button and no control before it took
		/// the click.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			GUIRecorder.s_szNextControlName = null;
			float fLocalX;
			bool bClicked = GUIRecorder.TakeClick(position, out fLocalX);
			GUIRecorder.Record("Button", position, text);
			return bClicked;
		}

		public static void Label(Rect position, string text)
		{
			Label(position, text, null);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			GUIRecorder.Record("Label", position, text);
		}

		public static void Box(Rect position, string text)
		{
			Box(position, text, null);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			GUIRecorder.Record("Box", position, text);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			GUIRecorder.s_szNextControlName = null;
			float fLocalX;
			if (GUIRecorder.TakeClick(position, out fLocalX) && position.width != 0)
			{
				// A click moves the thumb to the clicked point.
				float fT = (fLocalX - position.x) / position.width;
				value = leftValue + (rightValue - leftValue) * System.Math.Max(0f, System.Math.Min(1f, fT));
			}
			GUIRecorder.Record("HorizontalSlider", position, value.ToString("0.###", CultureInfo.InvariantCulture));
			return value;
		}

		public static void BeginGroup(Rect position)
		{
			GUIRecorder.PushClip(position, 0, 0);
		}

		public static void EndGroup()
		{
			GUIRecorder.PopClip();
		}

		/// <summary>Contents are placed in viewRect's space, moved by the scroll position (kept
		/// within the content) and clipped to position. No scroll bars are drawn.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			scrollPosition.x = System.Math.Max(0f, System.Math.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = System.Math.Max(0f, System.Math.Min(scrollPosition.y, viewRect.height - position.height));
			GUIRecorder.Record("ScrollView", position, null);
			GUIRecorder.PushClip(position, scrollPosition.x + viewRect.x, scrollPosition.y + viewRect.y);
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			GUIRecorder.PopClip();
		}

		public static void SetNextControlName(string name)
		{
			GUIRecorder.s_szNextControlName = name;
		}

		public static void FocusControl(string name)
		{
			GUIRecorder.s_szFocusedControl = name ?? string.Empty;
		}

		public static string GetNameOfFocusedControl()
		{
			return GUIRecorder.s_szFocusedControl;
		}
	}
}
