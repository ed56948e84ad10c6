// The start (version check, bike-service check) and the bike (connection, input, calibration),
// each from Main's own start as the start program builds it.
using System.IO;
using System.Threading;
using AndroidStubs;
using UnityEngine;
using Xunit;

public class StartBikeTests
{
	/// <summary>
	/// The exact file the two-turn calibration must write; the speed and turn test also writes it
	/// into the data path before the start.
	/// </summary>
	private const string m_cszCalibration = "120\n880\n0\n100\n16\n15\n13\n14\n12\n11\n9\n10\n500";

	[Fact]
	public void SameVersionOnServerGoesOnToCalibration()
	{
		// The server holds the same version the game was built with, so no update is asked for.
		using (new VersionServer(GameBundleVersion.version.ToString()))
		using (Harness h = new Harness())
		{
			h.Start(() => h.Screen.Contains("calibrate_left"));
			Assert.True(h.Logged("New Version:" + GameBundleVersion.version));
			Assert.False(h.Logged("Need update"));
		}
	}

	[Fact]
	public void NewerVersionShowsUpdateWindowAndConfirmStartsLobbyAndQuits()
	{
		// The server holds a version one above the build's, which brings up the update window.
		using (new VersionServer((GameBundleVersion.version + 1).ToString()))
		using (Harness h = new Harness())
		{
			// Matches the confirm button with its quotes, as it appears in the screen text.
			h.Start(() => h.Screen.Contains("\"確認\""));
			Assert.Contains("應用程式需要更新", h.Screen);
			h.Click("確認");
			Assert.True(h.Logged("StartLobby"));
			Assert.True(Application.QuitRequested);
			// After confirming the update, the bike connection is never started.
			Assert.False(h.Logged("start connecting"));
		}
	}

	[Fact]
	public void StoppedServerLogsErrorAndStartGoesOn()
	{
		// A null version means nothing listens, so the request fails with an error and the start
		// still goes on to calibration.
		using (new VersionServer(null))
		using (Harness h = new Harness())
		{
			h.Start(() => h.Screen.Contains("calibrate_left"));
			Assert.True(h.Logged("WWW Error"));
		}
	}

	[Fact]
	public void NoBikeServiceInstallOpensDownloadAndQuits()
	{
		using (new VersionServer(null))
		using (Harness h = new Harness())
		{
			// Set before Start so that the service check finds no bike service.
			BikeDevice.ServiceInstalled = false;
			h.Start(() => h.Screen.Contains("\"安裝\""));
			h.Click("安裝");
			// Install opens exactly one URL, the download page, and then quits without connecting.
			Assert.Equal(new[] { "http://vendor.example/Download" }, Application.OpenedURLs);
			Assert.True(Application.QuitRequested);
			Assert.False(h.Logged("start connecting"));
		}
	}

	[Fact]
	public void NoBikeServiceIgnoreReachesLoginWithLevelStem()
	{
		using (new VersionServer(null))
		using (Harness h = new Harness())
		{
			BikeDevice.ServiceInstalled = false;
			h.Start(() => h.Screen.Contains("\"忽略\""));
			h.Click("忽略");
			// Ignoring the missing service goes on to login, and with no bike both readings must
			// be 0. If the wait fails, the message is the screen.
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("login_bg")), h.Screen);
			Assert.Equal(0f, Main.g_bikeInput.GetStemLean());
			Assert.Equal(0f, Main.g_bikeInput.GetWheelRate());
			Main.g_pkMyBikeSystem.ClearAllButtonEvent();
		}
	}

	[Fact]
	public void ConnectionWaitsForStatusAndSwitchesResistance()
	{
		using (new VersionServer(null))
		using (Harness h = new Harness())
		{
			BikeDevice.Status = 1;
			h.Start(() => h.Logged("start connecting"));
			// While the status is 1 the start keeps waiting: after ten frames the main level is
			// still not loaded.
			Engine.Run(10);
			Assert.NotEqual("main", Application.loadedLevelName);
			BikeDevice.Status = 3;
			Engine.Run(2);
			Assert.True(h.Logged("Auth Failed"));
			// An error code outside 0..3: the start keeps polling, frame by frame.
			BikeDevice.Status = 7;
			// Frames run on a background thread, so a hang on status 7 fails the test after 10 s
			// instead of blocking it. Being a background thread, it cannot keep the process alive.
			Thread kFrames = new Thread(() => Engine.Run(2)) { IsBackground = true };
			kFrames.Start();
			Assert.True(kFrames.Join(10000), "the start hangs on status 7");
			Assert.NotEqual("main", Application.loadedLevelName);
			// Status 2 lets the start reach calibration, and magnet resistance is switched on.
			BikeDevice.Status = 2;
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("calibrate_left")));
			Assert.True(BikeDevice.SWControlMagnetResist);
			// Pausing switches resistance off and resuming switches it back on. Resetting the
			// engine also leaves it off.
			Engine.SendToAll("OnApplicationPause", true);
			Assert.False(BikeDevice.SWControlMagnetResist);
			Engine.SendToAll("OnApplicationPause", false);
			Assert.True(BikeDevice.SWControlMagnetResist);
			Engine.Reset();
			Assert.False(BikeDevice.SWControlMagnetResist);
			Assert.False(h.Logged("JNI WARNING"));
		}
	}

	[Fact]
	public void CalibrationWithTwoTurnValuesIsStoredAndNextStartSkipsIt()
	{
		string szFile;
		using (new VersionServer(null))
		using (Harness h = new Harness())
		{
			BikeDevice.BikeID = "CAL7";
			// The file name is the data path, then "cali", then the bike ID.
			szFile = h.DataPath + "caliCAL7.dat";
			h.Start(() => h.Screen.Contains("calibrate_left"));
			// With the test buttons shown, a bike press still reaches the screen.
			Main.g_bikeInput.enabledButtonInfo(true);
			Main.g_bikeInput.setButtonStyle(eBikeButton.L_LEFT, BikeInput.eBtnStyle.YES);
			// The turn is set and two frames run before the press, so 120 is the reading taken at
			// the left step.
			BikeDevice.Turn = 120;
			Engine.Run(2);
			BikeDevice.Press("R_RIGHT");
			Engine.Run(3);
			Assert.Contains("calibrate_right", h.Screen);
			// Button info is off for the right step, and 880 is the reading taken there.
			Main.g_bikeInput.enabledButtonInfo(false);
			BikeDevice.Turn = 880;
			Engine.Run(2);
			BikeDevice.Press("R_RIGHT");
			Engine.Run(3);
			Assert.Equal(m_cszCalibration, File.ReadAllText(szFile));
			// At 880, the right reading, the stem lean is 1; at 500 it is 0.
			Assert.Equal(1f, Main.g_bikeInput.GetStemLean());
			BikeDevice.Turn = 500;
			Engine.Run(1);
			Assert.Equal(0f, Main.g_bikeInput.GetStemLean());
			h.Click("確定");
			Assert.Contains("login_bg", h.Screen);

			using (Harness h2 = new Harness())
			{
				// The second harness shares the first one's data path and bike ID, so it finds the
				// stored file and reaches login without enabling calibration.
				Engine.PersistentDataPath = h.DataPath;
				BikeDevice.BikeID = "CAL7";
				h2.Start(() => h2.Screen.Contains("login_bg"));
				Assert.False(h2.Logged("EnableGUI BikeCalibrate"));
			}
		}
		// The file is deleted only after both harnesses are disposed.
		File.Delete(szFile);
	}

	[Fact]
	public void BikeSpeedAndTurnDriveWheelRateAndStemLean()
	{
		using (new VersionServer(null))
		using (Harness h = new Harness())
		{
			// Writes the calibration for bike ID BIKE0001 before the start, so the start goes
			// straight to login.
			string szFile = h.DataPath + "caliBIKE0001.dat";
			File.WriteAllText(szFile, m_cszCalibration);
			h.Start(() => h.Screen.Contains("login_bg"));
			BikeInput input = Main.g_bikeInput;
			BikeDevice.Speed = 450;
			BikeDevice.Turn = 310;
			Engine.Run(1);
			// Speed 450 should give a wheel rate of 0.5. Turn 310 is midway between 120 and 500,
			// the reading that gives 0, and should give a lean of -0.5.
			Assert.Equal(0.5f, input.GetWheelRate());
			Assert.Equal(-0.5f, input.GetStemLean());
			BikeDevice.Speed = 2000;
			BikeDevice.Turn = 880;
			Engine.Run(1);
			// Speed 2000 and turn 880 both read the top value of 1.
			Assert.Equal(1f, input.GetWheelRate());
			Assert.Equal(1f, input.GetStemLean());
			// Past the calibrated right limit: the range widens and full right still reads 1.
			BikeDevice.Turn = 960;
			Engine.Run(1);
			Assert.Equal(1f, input.GetStemLean());
			File.Delete(szFile);
		}
	}
}
