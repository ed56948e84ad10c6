// Stand-in for small parts of UnityEngine (the engine is not available here): the attributes the
// scripts carry, Screen, and Input (no keys are fed).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static int sleepTimeout = SleepTimeout.SystemSetting;

		public static void SetResolution(int iWidth, int iHeight, bool bFullscreen)
		{
			width = iWidth;
			height = iHeight;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27
	}

	public static class Input
	{
		/// <summary>The start program feeds no keys, so none goes down.</summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}
	}
}
