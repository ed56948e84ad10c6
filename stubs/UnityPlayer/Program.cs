// Stand-in for the Unity player (the engine is not available here): builds the start scene (one
// GameObject "Main" holding VersionChecker and a disabled Main, whose tmpCamera is "tmpCamera"),
// runs frames, feeds clicks, typing and the bike's state from standard input, and prints what is
// drawn; it ends after the frame in which the code calls Application.Quit.
// Usage: dotnet run --project stubs/UnityPlayer -- [--size WxH] [--data DIR]
using System;
using System.Globalization;
using System.IO;
using AndroidStubs;
using UnityEngine;

public static class Program
{
	public static int Main(string[] arArgs)
	{
		string szData = Path.Combine(Directory.GetCurrentDirectory(), "player-data");
		for (int i = 0; i < arArgs.Length - 1; i++)
		{
			if (arArgs[i] == "--size")
			{
				string[] arSize = arArgs[++i].Split('x');
				Screen.SetResolution(int.Parse(arSize[0]), int.Parse(arSize[1]), true);
			}
			else if (arArgs[i] == "--data")
			{
				szData = Path.GetFullPath(arArgs[++i]);
			}
		}
		Engine.PersistentDataPath = szData;
		BuildStartScene();

		string szLine;
		while ((szLine = Console.ReadLine()) != null)
		{
			szLine = szLine.Trim();
			if (szLine.Length == 0 || szLine.StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + szLine);
			if (szLine == "quit")
			{
				break;
			}
			try
			{
				Execute(szLine);
			}
			catch (Exception e)
			{
				Console.WriteLine("[player] " + e.Message);
			}
			if (Application.QuitRequested)
			{
				break;
			}
		}
		Engine.Reset();
		return 0;
	}

	/// <summary>The first scene: what Unity would load from the build's scene 0.</summary>
	public static GameObject BuildStartScene()
	{
		GameObject tmpCamera = new GameObject("tmpCamera");
		tmpCamera.AddComponent<Camera>();
		GameObject go = new GameObject("Main");
		go.SetActive(false);
		go.AddComponent<VersionChecker>();
		global::Main main = go.AddComponent<global::Main>();
		main.enabled = false;
		main.tmpCamera = tmpCamera;
		go.SetActive(true);
		return go;
	}

	private static void Execute(string szLine)
	{
		string[] arWords = szLine.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		switch (arWords[0])
		{
			case "run":
				Engine.Run(int.Parse(arWords[1]));
				break;
			case "wait":
				Engine.RunSeconds(float.Parse(arWords[1], CultureInfo.InvariantCulture));
				break;
			case "click":
				GUIRecorder.Click(float.Parse(arWords[1], CultureInfo.InvariantCulture), float.Parse(arWords[2], CultureInfo.InvariantCulture));
				break;
			case "type":
				TouchScreenKeyboard.TypeIntoOpen(szLine.Length > 5 ? szLine.Substring(5) : string.Empty);
				break;
			case "screen":
				Console.WriteLine(GUIRecorder.Dump());
				break;
			case "bike":
				Bike(arWords[1], arWords.Length > 2 ? arWords[2] : string.Empty);
				break;
			default:
				Console.WriteLine("[player] unknown command: " + arWords[0]);
				break;
		}
	}

	private static void Bike(string szWhat, string szValue)
	{
		switch (szWhat)
		{
			case "service":
				BikeDevice.ServiceInstalled = szValue == "on";
				break;
			case "status":
				int iStatus = int.Parse(szValue);
				if (iStatus < 0 || iStatus > 3)
				{
					throw new ArgumentException("bike status is 0 to 3");
				}
				BikeDevice.Status = iStatus;
				break;
			case "speed":
				BikeDevice.Speed = int.Parse(szValue);
				break;
			case "turn":
				BikeDevice.Turn = int.Parse(szValue);
				break;
			case "press":
				BikeDevice.Press(szValue);
				break;
			case "id":
				BikeDevice.BikeID = szValue;
				break;
			default:
				throw new ArgumentException("unknown bike command: " + szWhat);
		}
	}
}
