// Stand-in for small parts of UnityEngine (the engine is not available here): the attributes the
// scripts carry, Screen, and Input fed by the start program.
using System;
using System.Collections.Generic;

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
		private static readonly HashSet<KeyCode> s_setQueued = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_setDown = new HashSet<KeyCode>();

		/// <summary>Stand-in only: the key goes down on the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_setQueued.Add(key);
		}

		internal static void BeginFrame()
		{
			s_setDown.Clear();
			s_setDown.UnionWith(s_setQueued);
			s_setQueued.Clear();
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_setDown.Contains(key);
		}
	}
}
