// Stand-in for UnityEngine.Debug (the engine is not available here): each message is one line on
// standard output with its level, and goes to the callback Application.RegisterLogCallback set.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Whether messages are printed to standard output (tests may turn it off).</summary>
		public static bool Echo = true;

		private static void Write(LogType type, object message)
		{
			string szText = message == null ? "Null" : message.ToString();
			if (Echo)
			{
				Console.Out.WriteLine("[" + type + "] " + szText);
			}
			Application.SendLog(szText, string.Empty, type);
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message);
		}

		public static void LogException(Exception e)
		{
			string[] arFrames = (e.StackTrace ?? string.Empty).Split('\n');
			string szFrames = string.Join("\n", System.Array.FindAll(arFrames, f => !f.Contains("System.Reflection") && !f.Contains("InvokeStub_")));
			Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + szFrames);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f)
		{
		}
	}
}
