// Stand-in for the enums of UnityEngine's GUI and textures (engine not available here), with
// Unity's numbering for the members the code uses.
namespace UnityEngine
{
	public enum EventType
	{
		Repaint = 7,
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8,
	}

	public enum ScaleMode
	{
		StretchToFill = 0,
		ScaleToFit = 2,
	}

	public enum TouchScreenKeyboardType
	{
		Default = 0,
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
	}
}
