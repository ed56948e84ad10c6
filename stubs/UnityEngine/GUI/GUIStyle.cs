// Stand-in for UnityEngine.GUIStyle (engine not available here): a named style holding the
// settings the code changes; nothing is rendered from it.
namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = string.Empty;
		public int fontSize;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public GUIStyle()
		{
		}

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			alignment = other.alignment;
		}

		internal GUIStyle(string szName)
		{
			name = szName;
		}

		public override string ToString()
		{
			return "style " + name;
		}
	}
}
