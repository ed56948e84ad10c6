// The end of a level: the result screen, retry, back to the menu and the score upload.
// The level is built in code (LevelBuilder) and reached from Main's start through the menu.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AndroidStubs;
using UnityEngine;
using Xunit;

public class ResultTests
{
	[Fact]
	public void ResultCountsScoreThenCaloriesAndKeepsGoldHighScoreAndTotal()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = Play(h, 2);
			Engine.RunSeconds(15);
			int iGold = Main.g_playerDatabase.Gold;
			int iTotalCal = Main.g_playerDatabase.TotalCal;
			int iScore = level.Score.Score;
			Die(h, level);

			Assert.Equal(new int[] { 0, 0 }, Shown());
			Assert.Equal(iGold, Main.g_playerDatabase.Gold);
			Assert.True(Engine.RunUntil(() => Shown()[0] == iScore, 200), h.Screen);
			Assert.Equal(0, Shown()[1]);
			Assert.Equal(iGold + iScore, Main.g_playerDatabase.Gold);
			int iCal = Main.g_playerDatabase.TotalCal - iTotalCal;
			Assert.True(iScore > 0 && iCal > 0, "score " + iScore + " calories " + iCal);
			Assert.True(Engine.RunUntil(() => Shown()[1] == iCal, 200), h.Screen);
			Assert.Equal(iScore, Shown()[0]);

			Assert.Equal(iScore, Main.g_playerDatabase.HighScore);
			Assert.Equal(iGold + iScore, PlayerPrefs.GetInt("playerGold"));
			Assert.Equal(iScore, PlayerPrefs.GetInt("playerHighScore"));
			Assert.Equal(iTotalCal + iCal, PlayerPrefs.GetInt("playerTotalCal"));
		}
	}

	[Fact]
	public void UnlockingScoreUnlocksWeaponsAndShowsTheirMessagesUntilYes()
	{
		using (Harness h = new Harness())
		{
			// The first zombie is worth the rocket's unlock score (5000): the shotgun (2000) and the
			// rocket unlock, the shield (8000) does not.
			LevelBuilder level = Play(h, 1, 5000);
			Die(h, level);
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("weapon_02") && h.Screen.Contains("確定")), h.Screen);
			Assert.Contains("散彈槍", h.Screen);
			Assert.True(Main.g_carManager.GetCar(2).IsBuy);
			Assert.Equal(1, PlayerPrefs.GetInt("car2Buy"));
			Assert.False(Main.g_carManager.GetCar(5).IsBuy);

			// Leaving waits for the messages.
			Engine.RunSeconds(1);
			LevelBuilder.Press("R_DOWN");
			Engine.RunSeconds(1);
			Assert.Equal("gameMap_1", Application.loadedLevelName);
			h.Click("確定");
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("weapon_04")), h.Screen);
			Assert.DoesNotContain("weapon_02", h.Screen);
			Assert.True(Main.g_carManager.GetCar(4).IsBuy);
			Engine.RunSeconds(1);
			h.Click("確定");
			Assert.DoesNotContain("weapon_04", h.Screen);
			Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(GUIUnlockMsg)));
			LevelBuilder.Press("R_DOWN");
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("開始遊戲")), h.Screen);
		}
	}

	[Fact]
	public void UnlockMessageLeftAloneClosesAndResultTakesInputAgain()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = Play(h, 1, 2000);
			Die(h, level);
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("weapon_02")), h.Screen);
			// GUIResult shows it for 99 s.
			Engine.RunSeconds(100);
			Assert.DoesNotContain("weapon_02", h.Screen);
			LevelBuilder.Press("R_DOWN");
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("開始遊戲"), 300), h.Screen);
		}
	}

	[Fact]
	public void RetryStartsTheLevelAgain()
	{
		using (Harness h = new Harness())
		{
			// The loading scene holds a ReloadGame object in Unity.
			Engine.SceneLoaded += szName =>
			{
				if (szName == "loadingScene")
				{
					new GameObject("ReloadGame").AddComponent<ReloadGame>();
				}
			};
			LevelBuilder level = Play(h, 1, 50);
			ZombieGameController first = level.Controller;
			int iScore = level.Score.Score;
			Die(h, level);
			LevelBuilder.Press("R_RIGHT");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "gameMap_1"), string.Join("\n", h.Log.TakeLast(20)));
			Assert.Contains("loadingScene", h.Log.SkipWhile(l => !l.Contains("OnMiddlePushed")).First(l => l.Contains("level loaded")));
			Assert.True(first == null);
			Assert.True(Engine.RunUntil(() => h.Log.Count(l => l.Contains("GAME READY")) == 2), string.Join("\n", h.Log.TakeLast(20)));
			Assert.Equal(eGUIName.GAME_HUD, GUIManager.CurrentGUIType);
			Assert.Contains("hud_frame", h.Screen);
			Assert.True(Engine.RunUntil(() => h.Log.Count(l => l.Contains("GAME START")) == 2));

			// A lower score the second time keeps the high score; its gold is paid on top of the first.
			Kill(level);
			int iScore2 = level.Score.Score;
			Die(h, level);
			Assert.True(Engine.RunUntil(() => Main.g_playerDatabase.Gold == iScore + iScore2, 200), "gold " + Main.g_playerDatabase.Gold);
			Assert.Equal(iScore, Main.g_playerDatabase.HighScore);
		}
	}

	[Fact]
	public void LeavingReturnsToMainSceneAndMenu()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = Play(h, 1);
			int iGold = Main.g_playerDatabase.Gold + level.Score.Score;
			Die(h, level);
			// Before the score is counted: the gold is paid all the same.
			LevelBuilder.Press("R_DOWN");
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("開始遊戲") && UnityEngine.Object.FindObjectOfType(typeof(GUIResult)) == null), h.Screen);
			Assert.Equal(iGold, Main.g_playerDatabase.Gold);
			Assert.Equal("main", Application.loadedLevelName);
			Assert.Equal(eGUIName.MENU, GUIManager.CurrentGUIType);
			Assert.True(level.Controller == null);
			Assert.True(level.Player == null);
		}
	}

	[Fact]
	public void ResultUploadsTheRecordAndTheGameServerStoresIt()
	{
		using (GameServerRun server = new GameServerRun())
		using (Harness h = new Harness())
		{
			LevelBuilder level = Play(h, 1);
			Engine.RunSeconds(10);
			Die(h, level);
			Assert.True(Engine.RunUntil(() => h.Logged("--------www:"), 120), string.Join("\n", h.Log.TakeLast(10)));
			Assert.True(h.Logged("--------www:accepted"), string.Join("\n", h.Log.TakeLast(10)));
			// sk mac gid uikcal uitime mid num, as sent.
			string[] arSent = h.Log.First(l => l.Contains("----------send to web:")).Split(':', 2)[1].Split(' ');
			Assert.Equal(new string[] { "02:00:00:00:00:00", "15856" }, arSent.Skip(1).Take(2));
			Assert.True(int.Parse(arSent[3]) > 0, "calories " + arSent[3]);
			string[] arRecord = Assert.Single(server.Records()).Split('\t');
			Assert.Equal(new string[] { arSent[1], arSent[2], arSent[5], arSent[6], arSent[4], arSent[3] }, arRecord.Skip(1));
		}
	}

	[Fact]
	public void ResultUploadWithTheServerDownLogsTheError()
	{
		string szOldHost = Environment.GetEnvironmentVariable("WWW_HOST");
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + VersionServer.FreePort());
		try
		{
			using (Harness h = new Harness())
			{
				LevelBuilder level = Play(h, 1);
				Die(h, level);
				Assert.True(Engine.RunUntil(() => h.Logged("--------www"), 120), string.Join("\n", h.Log.TakeLast(10)));
				Assert.True(h.Logged("--------www error:"), string.Join("\n", h.Log.TakeLast(10)));
				Assert.False(h.Logged("--------www:"));
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("WWW_HOST", szOldHost);
		}
	}

	#region helpers
	/// <summary>
	/// Starts the level through the menu and rides at full speed; once it starts, shoots down the
	/// first iKills zombies that come (the first one worth iFirstGold when that is set).
	/// </summary>
	static LevelBuilder Play(Harness h, int iKills, int iFirstGold = 0)
	{
		LevelBuilder level = new LevelBuilder();
		level.StartLevel(h);
		BikeDevice.Speed = 900;
		Assert.True(Engine.RunUntil(() => h.Logged("GAME START")), string.Join("\n", h.Log.TakeLast(10)));
		for (int i = 0; i < iKills; i++)
		{
			Kill(level, i == 0 ? iFirstGold : 0);
		}
		return level;
	}

	/// <summary>Shoots down the next zombie that comes (worth iGold when that is set).</summary>
	static void Kill(LevelBuilder level, int iGold = 0)
	{
		NewAI ai = null;
		Assert.True(Engine.RunUntil(() => (ai = level.AI.m_dicSpawnAI.Values.FirstOrDefault(a => !a.IsBoss && !a.m_health.dead && a.gameObject.activeInHierarchy)) != null, 600), "no zombie came");
		if (iGold > 0)
		{
			ai.m_iGold = iGold;
		}
		ai.m_health.OnDamage(true, 10000f, Vector3.forward);
	}

	/// <summary>The player is killed; runs until the result screen has slid in.</summary>
	static void Die(Harness h, LevelBuilder level)
	{
		level.Player.Health.OnDamage(true, 100000f, Vector3.forward);
		Assert.True(Engine.RunUntil(() => GUIManager.CurrentGUIType == eGUIName.RESULT && GUIManager.GetGUI(eGUIName.RESULT).m_bIsAcceptInput, 300), h.Screen);
	}

	/// <summary>The numbers the result screen's digit rows show, top (score) first.</summary>
	internal static int[] Shown()
	{
		return GUIRecorder.LastFrame.Where(c => c.Text.StartsWith("result_num_"))
			.GroupBy(c => c.ScreenRect.y).OrderBy(g => g.Key)
			.Select(g => int.Parse(string.Concat(g.OrderBy(c => c.ScreenRect.x).Select(c => c.Text.Substring(11)))))
			.ToArray();
	}

	/// <summary>
	/// The game server's stand-in started as the README says, on a free loopback port, with the
	/// engine's WWW sent there; stopped (with its process tree) on dispose.
	/// </summary>
	sealed class GameServerRun : IDisposable
	{
		private readonly string m_szData = Path.Combine(Path.GetTempPath(), "game-tests", "server-" + Guid.NewGuid().ToString("N"));
		private readonly string m_szOldHost = Environment.GetEnvironmentVariable("WWW_HOST");
		private readonly Process m_process;

		public GameServerRun()
		{
			int iPort = VersionServer.FreePort();

			ProcessStartInfo info = new ProcessStartInfo("dotnet") { WorkingDirectory = Engine.RootPath, RedirectStandardOutput = true, RedirectStandardError = true };
			foreach (string szArg in new string[] { "run", "--project", "stubs/GameServer", "--", "--port", iPort.ToString(), "--data", m_szData })
			{
				info.ArgumentList.Add(szArg);
			}
			ManualResetEventSlim ready = new ManualResetEventSlim();
			m_process = new Process { StartInfo = info };
			m_process.OutputDataReceived += (sender, e) =>
			{
				if (e.Data != null && e.Data.StartsWith("GameServer on"))
				{
					ready.Set();
				}
			};
			m_process.Start();
			m_process.BeginOutputReadLine();
			m_process.BeginErrorReadLine();
			if (!ready.Wait(TimeSpan.FromSeconds(90)))
			{
				Dispose();
				Assert.Fail("the game server did not start");
			}
			Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + iPort);
		}

		public string[] Records()
		{
			string szPath = Path.Combine(m_szData, "records.txt");
			return File.Exists(szPath) ? File.ReadAllLines(szPath) : new string[0];
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("WWW_HOST", m_szOldHost);
			if (!m_process.HasExited)
			{
				m_process.Kill(true);
				m_process.WaitForExit();
			}
			m_process.Dispose();
		}
	}
	#endregion
}
