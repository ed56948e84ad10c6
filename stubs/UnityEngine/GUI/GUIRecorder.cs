// Stand-in for the drawing side of UnityEngine's immediate-mode GUI (engine not available here):
// records every GUI call of the frame's OnGUI pass with its screen rect (after groups and
// GUI.matrix), its kind and its text or texture name, and hands a queued click to the controls.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	/// <summary>One recorded GUI call: kind ("Button", "Label", "Box", "DrawTexture", "Window",
	/// "HorizontalSlider", "ScrollView"), its visible screen rect, its text or texture name and its
	/// tint.</summary>
	public sealed class DrawCall
	{
		public string Kind { get; private set; }
		public Rect ScreenRect { get; private set; }
		public string Text { get; private set; }
		/// <summary>GUI.color when the call was made (the tint, alpha included).</summary>
		public Color Color { get; private set; }

		internal DrawCall(string szKind, Rect rScreen, string szText)
		{
			Kind = szKind;
			ScreenRect = rScreen;
			Text = szText;
			Color = GUIRecorder.s_color;
		}

		public override string ToString()
		{
			string szRect = "(" + Num(ScreenRect.x) + "," + Num(ScreenRect.y) + "," + Num(ScreenRect.width) + "," + Num(ScreenRect.height) + ")";
			switch (Kind)
			{
			case "Button":
			case "Label":
			case "Box":
			case "Window":
				return Kind + " " + szRect + " \"" + Text + "\"";
			}
			return string.IsNullOrEmpty(Text) ? Kind + " " + szRect : Kind + " " + szRect + " " + Text;
		}

		static string Num(float f)
		{
			return f.ToString("0.#", CultureInfo.InvariantCulture);
		}
	}

	public static class GUIRecorder
	{
		// A group level: the offset of its contents and its clip bounds, both in unclipped GUI
		// space (before GUI.matrix).
		struct Clip
		{
			public float fOffX, fOffY;
			public float fMinX, fMinY, fMaxX, fMaxY;
		}

		static List<DrawCall> s_listCurrent = new List<DrawCall>();
		static List<DrawCall> s_listLast = new List<DrawCall>();
		static Stack<Clip> s_stackClip = new Stack<Clip>();

		static bool s_bPendingClick;
		static float s_fPendingX, s_fPendingY;
		static bool s_bClick;
		static float s_fClickX, s_fClickY;

		internal static Matrix4x4 s_matrix = Matrix4x4.identity;
		internal static Color s_color = Color.white;
		internal static int s_iDepth;
		internal static GUISkin s_skin;
		internal static string s_szNextControlName;
		internal static string s_szFocusedControl = string.Empty;

		public static IReadOnlyList<DrawCall> LastFrame
		{
			get { return s_listLast; }
		}

		/// <summary>A fresh engine has drawn nothing and holds no click (Engine.Reset).</summary>
		internal static void Reset()
		{
			s_listLast = new List<DrawCall>();
			s_bPendingClick = false;
		}

		/// <summary>Queues a click (screen coordinates, origin top-left) for the next OnGUI pass.</summary>
		public static void Click(float x, float y)
		{
			s_bPendingClick = true;
			s_fPendingX = x;
			s_fPendingY = y;
		}

		/// <summary>Starts the frame's OnGUI pass: takes the queued click, clears the record.</summary>
		public static void BeginFrame()
		{
			s_listCurrent = new List<DrawCall>();
			s_bClick = s_bPendingClick;
			s_fClickX = s_fPendingX;
			s_fClickY = s_fPendingY;
			s_bPendingClick = false;
			Event.current = new Event();
			Event.current.type = EventType.Repaint;
			BeginOnGUI();
		}

		/// <summary>Resets what Unity resets before each behaviour's OnGUI: matrix, color, skin,
		/// groups. The engine may call it before every OnGUI call; BeginFrame calls it once.</summary>
		public static void BeginOnGUI()
		{
			CheckBalanced();
			s_matrix = Matrix4x4.identity;
			s_color = Color.white;
			s_skin = null;
			s_szNextControlName = null;
		}

		/// <summary>Ends the pass: the record becomes LastFrame, an unused click is dropped.</summary>
		public static void EndFrame()
		{
			CheckBalanced();
			s_listLast = s_listCurrent;
			s_bClick = false;
			Event.current = null;
		}

		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (DrawCall call in s_listLast)
			{
				sb.Append(call.ToString()).Append('\n');
			}
			return sb.ToString();
		}

		static void CheckBalanced()
		{
			if (s_stackClip.Count > 0)
			{
				Debug.LogError("GUI Error: a group or scroll view begun in OnGUI was not ended");
				s_stackClip.Clear();
			}
		}

		static Clip Current()
		{
			if (s_stackClip.Count > 0)
			{
				return s_stackClip.Peek();
			}
			Clip top = new Clip();
			top.fMinX = float.NegativeInfinity;
			top.fMinY = float.NegativeInfinity;
			top.fMaxX = float.PositiveInfinity;
			top.fMaxY = float.PositiveInfinity;
			return top;
		}

		/// <summary>Opens a group whose contents start at r's corner moved by -scroll and are
		/// clipped to r.</summary>
		internal static void PushClip(Rect r, float fScrollX, float fScrollY)
		{
			Clip parent = Current();
			Clip c = new Clip();
			float fX = r.x + parent.fOffX;
			float fY = r.y + parent.fOffY;
			c.fOffX = fX - fScrollX;
			c.fOffY = fY - fScrollY;
			c.fMinX = System.Math.Max(parent.fMinX, fX);
			c.fMinY = System.Math.Max(parent.fMinY, fY);
			c.fMaxX = System.Math.Min(parent.fMaxX, fX + r.width);
			c.fMaxY = System.Math.Min(parent.fMaxY, fY + r.height);
			s_stackClip.Push(c);
		}

		internal static void PopClip()
		{
			if (s_stackClip.Count == 0)
			{
				Debug.LogError("GUI Error: a group or scroll view was ended without being begun");
				return;
			}
			s_stackClip.Pop();
		}

		/// <summary>A point of the current group in unclipped GUI space.</summary>
		internal static Vector2 Unclip(Vector2 v)
		{
			Clip c = Current();
			return new Vector2(v.x + c.fOffX, v.y + c.fOffY);
		}

		/// <summary>Records a call at rLocal (current group's coordinates); nothing is recorded when
		/// the group clips it away entirely.</summary>
		internal static void Record(string szKind, Rect rLocal, string szText)
		{
			Clip c = Current();
			float fX0 = System.Math.Max(c.fMinX, c.fOffX + System.Math.Min(rLocal.x, rLocal.x + rLocal.width));
			float fY0 = System.Math.Max(c.fMinY, c.fOffY + System.Math.Min(rLocal.y, rLocal.y + rLocal.height));
			float fX1 = System.Math.Min(c.fMaxX, c.fOffX + System.Math.Max(rLocal.x, rLocal.x + rLocal.width));
			float fY1 = System.Math.Min(c.fMaxY, c.fOffY + System.Math.Max(rLocal.y, rLocal.y + rLocal.height));
			if (fX1 <= fX0 || fY1 <= fY0)
			{
				return;
			}
			// Screen rect: bounds of the four corners through GUI.matrix.
			float[] arX = { fX0, fX1, fX0, fX1 };
			float[] arY = { fY0, fY0, fY1, fY1 };
			float fMinX = float.PositiveInfinity, fMinY = float.PositiveInfinity;
			float fMaxX = float.NegativeInfinity, fMaxY = float.NegativeInfinity;
			for (int i = 0; i < 4; ++i)
			{
				Vector3 vScreen = s_matrix.MultiplyPoint3x4(new Vector3(arX[i], arY[i], 0));
				fMinX = System.Math.Min(fMinX, vScreen.x);
				fMinY = System.Math.Min(fMinY, vScreen.y);
				fMaxX = System.Math.Max(fMaxX, vScreen.x);
				fMaxY = System.Math.Max(fMaxY, vScreen.y);
			}
			s_listCurrent.Add(new DrawCall(szKind, new Rect(fMinX, fMinY, fMaxX - fMinX, fMaxY - fMinY), szText ?? string.Empty));
		}

		/// <summary>True (once per pass) when this pass's click falls on the visible part of rLocal;
		/// fLocalX is the click's x in the current group's coordinates.</summary>
		internal static bool TakeClick(Rect rLocal, out float fLocalX)
		{
			fLocalX = 0;
			if (!s_bClick)
			{
				return false;
			}
			// Screen point back to unclipped GUI space through the inverse of GUI.matrix.
			Vector3 vGUI = s_matrix.inverse.MultiplyPoint3x4(new Vector3(s_fClickX, s_fClickY, 0));
			float fX = vGUI.x;
			float fY = vGUI.y;
			Clip c = Current();
			if (fX < c.fMinX || fX >= c.fMaxX || fY < c.fMinY || fY >= c.fMaxY)
			{
				return false;
			}
			fX -= c.fOffX;
			fY -= c.fOffY;
			if (fX < System.Math.Min(rLocal.x, rLocal.x + rLocal.width) || fX >= System.Math.Max(rLocal.x, rLocal.x + rLocal.width)
				|| fY < System.Math.Min(rLocal.y, rLocal.y + rLocal.height) || fY >= System.Math.Max(rLocal.y, rLocal.y + rLocal.height))
			{
				return false;
			}
			// The first control hit uses the event, as a mouse-down is used in Unity.
			s_bClick = false;
			fLocalX = fX;
			return true;
		}
	}
}
