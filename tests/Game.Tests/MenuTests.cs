// Login, character creation, main menu, and the screen machinery they run on.
using System;
using System.Linq;
using AndroidStubs;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a new Harness from the field initializer; xUnit calls Dispose after the test.
/// </summary>
public class MenuTests : IDisposable
{
	private readonly Harness h = new Harness();
	/// <summary>
	/// Field initializers run before the constructor body, so this keeps the host value from before
	/// the constructor overwrites it, and Dispose puts it back.
	/// </summary>
	private readonly string m_szHost = Environment.GetEnvironmentVariable("WWW_HOST");

	public MenuTests()
	{
		// No game server: the version check fails and the start goes on, whatever runs on this machine.
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.2");
		// As in a fresh process: a test that loaded a map leaves it set.
		Main.g_bIsLoadingGame = false;
	}

	public void Dispose()
	{
		// The harness is shut down first, and only then is the host variable restored.
		h.Dispose();
		Environment.SetEnvironmentVariable("WWW_HOST", m_szHost);
	}

	/// <summary>
	/// Polls until a screen of type T counts as shown, failing with the recorded screen text, then
	/// runs one more frame before the caller reads the screen.
	/// </summary>
	private void WaitShown<T>() where T : GUIBase
	{
		Assert.True(Engine.RunUntil(() => Harness.Shown<T>()), typeof(T).Name + " not shown:\n" + h.Screen);
		Engine.Run(1);
	}

	/// <summary>Start with a calibrated bike, on to login.</summary>
	private void StartToLoginWithBike()
	{
		// The calibration is saved under the bike's ID before start; steering runs from 0 to 600,
		// with 300 as the middle.
		BikeCalibratePersist persist = new BikeCalibratePersist();
		persist.m_iMinSteering = 0;
		persist.m_iMaxSteering = 600;
		persist.m_iMidSteering = 300;
		persist.Save(BikeDevice.BikeID);
		// Start is handed the condition that the login screen is shown.
		h.Start(() => Harness.Shown<GUILogin>());
		Engine.Run(1);
	}

	private static void SaveProfile(string szName)
	{
		// The profile lives only in PlayerPrefs under "playerName", the same key the first-run
		// test reads back after creation.
		PlayerPrefs.SetString("playerName", szName);
	}

	private void Press(string szButton)
	{
		// Each bike press is followed by three frames, so an assertion made straight after it sees
		// the result.
		BikeDevice.Press(szButton);
		Engine.Run(3);
	}

	private void ClickBlank()
	{
		// Clicks a point the tests treat as empty; it is used right after a screen appears, to
		// close the first-visit help overlay.
		GUIRecorder.Click(60, 60);
		Engine.Run(2);
	}

	/// <summary>
	/// A saved profile makes login go straight to the menu; without one it goes to character
	/// creation.
	/// </summary>
	private void ToMenuByClick()
	{
		SaveProfile("小明");
		h.StartToLogin();
		h.Click("開始");
		WaitShown<GUIMenu>();
		ClickBlank();
	}

	[Fact]
	public void FirstRunGoesFromLoginThroughCreationToMenu()
	{
		h.StartToLogin();
		h.Click("開始");
		WaitShown<GUICreateChar>();
		Assert.Contains("createchar_bg", h.Screen);
		ClickBlank();

		// OK with no name typed brings up message 38 with a yes button, and the current screen
		// stays CREATE_CHAR.
		h.Click("btn_ok", 5);
		Assert.Contains(Language.GetString(38), h.Screen);
		Assert.Contains("btn_yes", h.Screen);
		Assert.Equal(eGUIName.CREATE_CHAR, GUIManager.CurrentGUIType);
		h.Click("btn_yes");

		// Clicking the text field opens the keyboard stub, and TypeIntoOpen writes into that open
		// keyboard.
		h.Click("textfield_bg");
		TouchScreenKeyboard.TypeIntoOpen("阿華");
		Engine.Run(2);
		Assert.Contains("阿華", h.Screen);

		h.Click("btn_ok");
		WaitShown<GUIMenu>();
		Assert.Contains("阿華", h.Screen);
		Assert.Equal("阿華", PlayerPrefs.GetString("playerName"));
	}

	[Fact]
	public void SecondRunGoesFromLoginToMenuWithProfileKept()
	{
		SaveProfile("小明");
		PlayerPrefs.SetInt("playerHighScore", 1234);
		PlayerPrefs.SetInt("playerTotalCal", 56);
		StartToLoginWithBike();
		// The resistance is set to a non-zero value beforehand, so the final check shows that
		// reaching the menu resets it to 0.
		BikeDevice.MagnetResist = 6;

		// With a calibrated bike, R_RIGHT on login works like the start button.
		Press("R_RIGHT");
		WaitShown<GUIMenu>();
		string szScreen = h.Screen;
		Assert.Contains("小明", szScreen);
		Assert.Contains("56", szScreen);
		Assert.Contains(string.Format(Language.GetString(105), 1234), szScreen);
		Assert.Contains("menu_option1", szScreen);
		// btn_start2 stays hidden because playerIsClear is not set; the MenuStart2 test sets it
		// and the button appears.
		Assert.DoesNotContain("btn_start2", szScreen);
		Assert.Equal(0, BikeDevice.MagnetResist);
	}

	[Fact]
	public void MenuStartOpensHudAndLoadsFirstMap()
	{
		ToMenuByClick();
		h.Click("開始遊戲");
		WaitShown<GUIGameHud>();
		Assert.Equal("gameMap_1", Application.loadedLevelName);
		Assert.Equal(1, Main.MapID);
	}

	[Fact]
	public void MenuStart2ShowsOnceClearAndLoadsSecondMap()
	{
		SaveProfile("小明");
		PlayerPrefs.SetInt("playerIsClear", 1);
		StartToLoginWithBike();
		Press("R_RIGHT");
		WaitShown<GUIMenu>();
		Assert.Contains("btn_start2", h.Screen);

		// The first bike button only hides the help overlay.
		Press("L_DOWN");
		Assert.DoesNotContain("DrawTexture (0,0,1024,768) MENU", h.Screen);
		Assert.Contains("menu_option1", h.Screen);

		// L_DOWN steps backwards through the options, so from the first of three options it wraps
		// to the third.
		Press("L_DOWN");
		Assert.Contains("menu_option3", h.Screen);
		Assert.Contains(Language.GetString(108), h.Screen);
		Press("R_RIGHT");
		WaitShown<GUIGameHud>();
		Assert.Equal("gameMap_2", Application.loadedLevelName);
	}

	[Fact]
	public void MenuArrowsMoveFocusAndWeaponOpensGarage()
	{
		ToMenuByClick();
		h.Click("btn_down");
		Assert.Contains("menu_option2", h.Screen);
		Assert.Contains(Language.GetString(107), h.Screen);
		h.Click("btn_up");
		Assert.Contains("menu_option1", h.Screen);

		h.Click("武器庫");
		WaitShown<GUIGarage>();
		Assert.Equal(eGUIName.GARAGE, GUIManager.CurrentGUIType);
	}

	[Fact]
	public void MenuBikeUpDownMoveFocusAndRightOpensGarage()
	{
		SaveProfile("小明");
		StartToLoginWithBike();
		Press("R_RIGHT");
		WaitShown<GUIMenu>();
		// The first L_UP only hides the overlay, and the second moves from option 1 to 2, the
		// opposite direction to the on-screen arrows.
		Press("L_UP");
		Press("L_UP");
		Assert.Contains("menu_option2", h.Screen);
		Press("L_DOWN");
		Assert.Contains("menu_option1", h.Screen);
		Press("L_DOWN");
		// With two options, stepping back from the first wraps to the second, and R_RIGHT there
		// opens the garage.
		Press("R_RIGHT");
		WaitShown<GUIGarage>();
	}

	[Fact]
	public void MenuRDownSlidesRightBackToLogin()
	{
		SaveProfile("小明");
		StartToLoginWithBike();
		Press("R_RIGHT");
		WaitShown<GUIMenu>();
		Press("L_UP");

		// This calls BikeDevice.Press directly, without the helper's frames, so the slide can be
		// caught partway through.
		BikeDevice.Press("R_DOWN");
		GUIBase login = null;
		// The new screen waits off to the right while it loads, then slides.
		Assert.True(Engine.RunUntil(() => (login = UnityEngine.Object.FindObjectOfType(typeof(GUILogin)) as GUIBase) != null
			&& login.m_rWindow.x != Screen.width && h.Screen.Contains("login_bg")));
		// After waiting at x = Screen.width, the login screen is placed left of zero, and it takes
		// no input until the slide ends.
		Assert.True(login.m_rWindow.x < 0, "login should come in from the left");
		Assert.False(login.m_bIsAcceptInput);

		WaitShown<GUILogin>();
		Assert.Equal(eGUIName.LOGIN, GUIManager.CurrentGUIType);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(GUIMenu)));
		Assert.Contains("DrawTexture (0,0,1024,768) login_bg", h.Screen);
	}

	[Fact]
	public void MenuRLeftOpensCalibration()
	{
		SaveProfile("小明");
		StartToLoginWithBike();
		Press("R_RIGHT");
		WaitShown<GUIMenu>();
		Press("L_UP");
		Press("R_LEFT");
		WaitShown<BikeCalibrate>();
		Assert.Contains("calibrate_bg", h.Screen);
	}

	[Fact]
	public void HelpOverlayShownOnFirstVisitThenRemembered()
	{
		SaveProfile("小明");
		h.StartToLogin();
		h.Click("開始");
		WaitShown<GUIMenu>();
		Assert.Contains("DrawTexture (0,0,1024,768) MENU", h.Screen);

		// A click anywhere hides it and presses nothing under it.
		h.Click("開始遊戲");
		Assert.DoesNotContain("DrawTexture (0,0,1024,768) MENU", h.Screen);
		Assert.Equal(eGUIName.MENU, GUIManager.CurrentGUIType);
		// The dismissal is stored as 0; the default of 1 makes the assertion fail if the key was
		// never written.
		Assert.Equal(0, PlayerPrefs.GetInt("helpUIMENU", 1));

		// The on-screen R_DOWN hint goes back to login the same way the bike button does.
		h.Click("hint_r_down");
		WaitShown<GUILogin>();
		h.Click("開始");
		WaitShown<GUIMenu>();
		Assert.DoesNotContain("DrawTexture (0,0,1024,768) MENU", h.Screen);
	}

	[Fact]
	public void ButtonHintRowIsCentred()
	{
		ToMenuByClick();
		// The hint row is every texture drawn below y 690 except its background; the midpoint of
		// its span must fall within 8 of 512, half the 1024 width of the full-screen draws.
		DrawCall[] arHint = GUIRecorder.LastFrame
			.Where(c => c.ScreenRect.y > 690 && c.Text != "hint_bg" && c.Kind == "DrawTexture")
			.ToArray();
		float fLeft = arHint.Min(c => c.ScreenRect.x);
		float fRight = arHint.Max(c => c.ScreenRect.x + c.ScreenRect.width);
		Assert.InRange((fLeft + fRight) * 0.5f, 504f, 520f);
	}

	[Fact]
	public void ScreenLookupAndDisableFollowTheScreenAsked()
	{
		ToMenuByClick();
		Assert.IsType<GUIMenu>(GUIManager.GetGUI(eGUIName.MENU));

		// Taken down, then asked for again, the menu comes back.
		GUIManager.DisableGUI();
		Engine.Run(2);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(GUIMenu)));
		GUIManager.EnableGUI(eGUIName.MENU);
		WaitShown<GUIMenu>();
	}

	[Fact]
	public void ShowErrorShowsAlertForItsTime()
	{
		h.StartToLogin();
		// The alert is given 1 second; after 1.2 seconds it must be gone.
		GUIManager.ShowError("連線失敗", 1f);
		Engine.Run(2);
		Assert.Contains("連線失敗", h.Screen);
		Engine.RunSeconds(1.2f);
		Assert.DoesNotContain("連線失敗", h.Screen);
	}

	[Fact]
	public void ShowMsgAnswerGoesToCallbackAndCloses()
	{
		h.StartToLogin();
		bool? bAnswer = null;
		GUIManager.ShowMsg("要離開嗎", "是", "否", b => bAnswer = b);
		Engine.Run(2);
		Assert.Contains("要離開嗎", h.Screen);
		// The callback receives false during the click itself, and the box closes in the same
		// step.
		h.Click("否");
		Assert.False(bAnswer);
		Assert.DoesNotContain("要離開嗎", h.Screen);
	}

	[Fact]
	public void LoadingOverlayStaysUntilLastHide()
	{
		h.StartToLogin();
		// Showing the spinner twice and hiding it once leaves it up; only the second hide removes
		// it.
		GUIManager.EnableLoading(true);
		GUIManager.EnableLoading(true);
		GUIManager.EnableLoading(false);
		Engine.Run(1);
		Assert.Contains("loadingSpinner", h.Screen);
		GUIManager.EnableLoading(false);
		Engine.Run(1);
		Assert.DoesNotContain("loadingSpinner", h.Screen);
	}
}
