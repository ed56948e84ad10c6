// Test helper: a fresh engine, data folder and bike for each test, the start scene as the start
// program builds it, and the log kept for assertions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AndroidStubs;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Harness : IDisposable
{
	public readonly List<string> Log = new List<string>();
	public readonly string DataPath;

	// GUIManager's static fields as a new process has them: a test that ends during a screen switch
	// would otherwise leave the next test's screens waiting for it.
	private static Dictionary<FieldInfo, object> s_dStatics;

	public Harness()
	{
		Engine.Reset();
		if (s_dStatics == null)
		{
			s_dStatics = typeof(GUIManager).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> pair in s_dStatics)
		{
			pair.Key.SetValue(null, pair.Value);
		}
		BikeDevice.Reset();
		Debug.Echo = false;
		DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Engine.PersistentDataPath = DataPath;
		Application.RegisterLogCallback((szText, szStack, type) => Log.Add(type + " " + szText));
	}

	/// <summary>Builds the start scene and runs frames until the condition holds.</summary>
	public void Start(Func<bool> until = null)
	{
		Program.BuildStartScene();
		if (until != null)
		{
			Assert.True(Engine.RunUntil(until), "start did not reach its state; last log: " + string.Join(" | ", Log.TakeLast(8)));
		}
	}

	/// <summary>The screen's component is current, in place and taking input.</summary>
	public static bool Shown<T>() where T : GUIBase
	{
		GUIBase gui = UnityEngine.Object.FindObjectOfType(typeof(T)) as GUIBase;
		return null != gui && gui.m_bIsAcceptInput && gui.m_rWindow.x == 0;
	}

	/// <summary>Start without the bike: ignore the bike-service message, on to login.</summary>
	public void StartToLogin()
	{
		BikeDevice.ServiceInstalled = false;
		Start(() => Screen.Contains("忽略"));
		Click("忽略");
		Assert.True(Engine.RunUntil(() => Shown<GUILogin>()), "GUILogin not shown:\n" + Screen);
		Engine.Run(1);
	}

	public bool Logged(string szPart)
	{
		return Log.Any(l => l.Contains(szPart));
	}

	public string Screen
	{
		get { return GUIRecorder.Dump(); }
	}

	/// <summary>Clicks the centre of the first drawn control whose text is the given one.</summary>
	public void Click(string szText, int iFrames = 2)
	{
		DrawCall call = GUIRecorder.LastFrame.FirstOrDefault(c => c.Text == szText);
		Assert.True(call != null, "nothing drawn with text " + szText + ":\n" + Screen);
		GUIRecorder.Click(call.ScreenRect.x + call.ScreenRect.width / 2, call.ScreenRect.y + call.ScreenRect.height / 2);
		Engine.Run(iFrames);
	}

	/// <summary>Runs the body on a copy of the game's data, which edit changes first.</summary>
	public static void WithDataCopy(Action<string> edit, Action body)
	{
		string szRoot = Engine.RootPath;
		string szCopy = Path.Combine(Path.GetTempPath(), "game-tests", "root-" + Guid.NewGuid().ToString("N"));
		foreach (string szFile in new[] { "StreamingAssets", "Resources" }
			.SelectMany(d => Directory.GetFiles(Path.Combine(szRoot, d), "*", SearchOption.AllDirectories)))
		{
			string szTo = Path.Combine(szCopy, Path.GetRelativePath(szRoot, szFile));
			Directory.CreateDirectory(Path.GetDirectoryName(szTo));
			File.Copy(szFile, szTo);
		}
		edit(szCopy);
		Engine.RootPath = szCopy;
		try
		{
			body();
		}
		finally
		{
			Engine.RootPath = szRoot;
			Directory.Delete(szCopy, true);
		}
	}

	public void Dispose()
	{
		Engine.Reset();
		Application.RegisterLogCallback(null);
	}
}
