// Garage, weapon upgrade and skill shop. No menu opens the upgrade screen or the skill shop, so the
// tests open them with GUIManager.EnableGUI, once the start has loaded the managers. Gold is set
// through PlayerDatabase.Gold, as a new profile has none.
using System.IO;
using System.Linq;
using AndroidStubs;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>Main's start up to the calibration screen: every manager is loaded.</summary>
	private static void StartToManagers(Harness h)
	{
		// The log is this test's own; the last frame drawn may still be the previous test's.
		h.Start(() => h.Logged("init complete") && h.Screen.Contains("calibrate_bg"));
	}

	/// <summary>Opens a screen, waits until it takes input and closes its first-time help.</summary>
	private static void Open(Harness h, eGUIName eName, GUIBase.CInitData data = null)
	{
		GUIManager.EnableGUI(eName, data, null);
		Assert.True(Engine.RunUntil(() => GUIManager.CurrentGUIType == eName
			&& null != GUIManager.GetGUI(eName) && GUIManager.GetGUI(eName).m_bIsAcceptInput, 600), eName + " did not open");
		Engine.Run(2);
		if (GUIManager.GetGUI(eName).IsShowHelpUI)
		{
			h.Click(eName.ToString());
		}
	}

	/// <summary>The start, the given gold, then the upgrade screen for the machine gun.</summary>
	private static CCar StartToReform(Harness h, int iGold)
	{
		StartToManagers(h);
		Main.g_playerDatabase.Gold = iGold;
		CCar car = Main.g_carManager.GetCar(1);
		Open(h, eGUIName.REFORM, new GUIReform.CData { car = car });
		return car;
	}

	private static void StartToSkillShop(Harness h, int iGold)
	{
		StartToManagers(h);
		Main.g_playerDatabase.Gold = iGold;
		Open(h, eGUIName.SP_GARAGE);
	}

	private static void Press(string szButton)
	{
		BikeDevice.Press(szButton);
		Engine.Run(5);
	}

	private static bool Drawn(string szText)
	{
		return GUIRecorder.LastFrame.Any(c => c.Text == szText);
	}

	private static float Width(string szText)
	{
		return GUIRecorder.LastFrame.Last(c => c.Text == szText).ScreenRect.width;
	}

	private static string GoldText(int iGold)
	{
		return string.Format("$ {0,8}", iGold);
	}

	[Fact]
	public void GarageListsWeaponsWithFiguresAndLockState()
	{
		using (Harness h = new Harness())
		{
			StartToManagers(h);
			Open(h, eGUIName.GARAGE);
			Assert.True(new[] { "機槍", "散彈槍", "火箭彈", "護盾" }.All(Drawn), h.Screen);
			Assert.Equal(3, GUIRecorder.LastFrame.Count(c => c.Text == "icon_lock"));
			// The machine gun is owned; its fire rate is the game's highest, so that bar is full.
			Assert.True(Drawn("weapon_01") && Drawn("射速快，彈藥多，適合掃射成群的殭屍。") && !Drawn("lock_overlay"));
			float fFull = Width("bar_fire_rate");
			Assert.Equal(fFull * 20 / 200, Width("bar_damage"), 1);

			h.Click("散彈槍");
			Assert.True(Drawn("weapon_02") && Drawn("lock_overlay") && Drawn("單局得分達到2000解鎖"), h.Screen);
			Assert.Equal(fFull * 45 / 200, Width("bar_damage"), 1);

			Press("L_DOWN");
			Assert.True(Drawn("weapon_04") && Drawn("火箭彈"), h.Screen);
			Press("R_UP");
			Assert.True(Drawn("GARAGE"), "R_UP shows the help");
			Press("R_UP");
			Press("R_DOWN");
			Assert.True(Engine.RunUntil(() => GUIManager.GetGUI("GUIMenu") is GUIBase menu && menu.m_bIsAcceptInput, 100));
			Assert.DoesNotContain(h.Log, l => l.StartsWith("Exception"));
		}
	}

	[Fact]
	public void UpgradeWithEnoughGoldChangesFiguresAndGold()
	{
		using (Harness h = new Harness())
		{
			CCar car = StartToReform(h, 250);
			float fDamage = Width("bar_damage");

			h.Click("攻擊力");
			Assert.True(Drawn("花費100金幣升級攻擊力？"), h.Screen);
			h.Click("確定");

			Assert.Equal(150, Main.g_playerDatabase.Gold);
			Assert.Equal(24, car.Damage);
			Assert.True(Drawn(GoldText(150)) && Drawn("200"), h.Screen);
			Assert.Equal(fDamage * 24 / 20, Width("bar_damage"), 1);
		}
	}

	[Fact]
	public void UpgradeWithoutEnoughGoldShowsErrorAndChangesNothing()
	{
		using (Harness h = new Harness())
		{
			CCar car = StartToReform(h, 50);

			h.Click("攻擊力");
			h.Click("確定");

			Assert.True(Drawn("金幣不足"), h.Screen);
			Assert.Equal(50, Main.g_playerDatabase.Gold);
			Assert.Equal(20, car.Damage);
			Assert.True(Drawn(GoldText(50)) && Drawn("100"));
		}
	}

	[Fact]
	public void UnansweredUpgradeConfirmLetsTheScreenGoOn()
	{
		using (Harness h = new Harness())
		{
			StartToReform(h, 250);

			h.Click("攻擊力");
			Engine.RunSeconds(5);
			Assert.False(Drawn("確定"), "the confirm times out");

			h.Click("攻擊力");
			Assert.True(Drawn("花費100金幣升級攻擊力？"), "a row asks again after a timeout:\n" + h.Screen);
			Assert.Equal(250, Main.g_playerDatabase.Gold);
		}
	}

	[Fact]
	public void UpgradePriceRisesEachLevelAndStopsAtTheTop()
	{
		using (Harness h = new Harness())
		{
			StartToManagers(h);
			CCar car = Main.g_carManager.GetCar(1);
			float fValue;
			int iPrice;
			// Damage 20 to 40 in 5 steps at 100 gold times the step.
			for (int i = 1; i <= 5; i++)
			{
				Assert.True(car.GetNextUpgradeInfo(CCar.eCarAttributeType.DAMAGE, out fValue, out iPrice));
				Assert.Equal(100 * i, iPrice);
				Assert.Equal(20 + 4 * i, fValue);
				Assert.True(car.Upgrade(CCar.eCarAttributeType.DAMAGE));
			}
			Assert.False(car.GetNextUpgradeInfo(CCar.eCarAttributeType.DAMAGE, out fValue, out iPrice));
			Assert.Equal(0, iPrice);
			Assert.False(car.Upgrade(CCar.eCarAttributeType.DAMAGE));
			Assert.Equal(40, car.Damage);
			Assert.Equal(100, car.Bullet);
		}
	}

	[Fact]
	public void SkillBoughtRaisesCountAndLowersGold()
	{
		using (Harness h = new Harness())
		{
			StartToSkillShop(h, 250);
			Assert.True(Drawn("生命強化") && Drawn("100") && Drawn("0") && Drawn(GoldText(250)), h.Screen);

			Press("R_LEFT");
			Assert.True(Drawn("花費100金幣購買生命強化？"), h.Screen);
			h.Click("確定");

			Assert.Equal(150, Main.g_playerDatabase.Gold);
			Assert.Equal(1, Main.g_skillManager.GetSkillData(1).Count);
			Assert.True(Drawn("1") && Drawn(GoldText(150)), h.Screen);
		}
	}

	[Fact]
	public void SkillWithoutEnoughGoldShowsNotEnough()
	{
		using (Harness h = new Harness())
		{
			StartToSkillShop(h, 250);

			Press("L_DOWN");
			Press("R_LEFT");
			Assert.True(Drawn("花費300金幣購買無敵護盾？"), h.Screen);
			h.Click("確定");

			Assert.True(Drawn("金幣不足"), h.Screen);
			Assert.Equal(250, Main.g_playerDatabase.Gold);
			Assert.Equal(0, Main.g_skillManager.GetSkillData(2).Count);
		}
	}

	[Fact]
	public void SkillEquippedBecomesPlayerSkill()
	{
		using (Harness h = new Harness())
		{
			StartToSkillShop(h, 0);
			Assert.Equal(1, Main.g_playerDatabase.SkillID);

			Press("L_DOWN");
			Press("R_RIGHT");
			Assert.Equal(2, Main.g_playerDatabase.SkillID);

			h.Click("金幣加倍");
			Assert.Equal(3, Main.g_playerDatabase.SkillID);
			Assert.Equal(1, GUIRecorder.LastFrame.Count(c => c.Text == "icon_equipped"));
		}
	}

	[Fact]
	public void SkillShopWithoutRowsStillDrawsAndGoesBack()
	{
		// The game's data with an empty skill shop table.
		Harness.WithDataCopy(szCopy => File.WriteAllText(Path.Combine(szCopy, "StreamingAssets", "skillData", "skillShopData.txt"), string.Empty), () =>
		{
			using (Harness h = new Harness())
			{
				StartToManagers(h);
				Assert.Empty(Main.g_skillManager.GetSkillShopIDList());
				GUIManager.EnableGUI(eGUIName.SP_GARAGE);
				Assert.True(Engine.RunUntil(() => Harness.Shown<GUISPGarage>(), 600));
				Engine.Run(2);
				Assert.True(Drawn("hint_r_down") && Drawn(GoldText(0)), h.Screen);
				// The first button closes the help; buying has nothing to buy.
				Press("R_LEFT");
				Press("R_LEFT");
				Press("R_DOWN");
				Assert.True(Engine.RunUntil(() => GUIManager.GetGUI("GUIMenu") is GUIBase menu && menu.m_bIsAcceptInput, 100));
				Assert.DoesNotContain(h.Log, l => l.StartsWith("Exception"));
			}
		});
	}

	[Fact]
	public void SkillTablesLoadAndResetGivesStartingStock()
	{
		using (Harness h = new Harness())
		{
			StartToManagers(h);
			SkillManager skills = Main.g_skillManager;
			Assert.Equal(new[] { 1, 2, 3, 4 }, skills.GetSkillShopIDList());
			// Player's second slot is skill 101; its effect comes from the material table.
			Assert.NotNull(skills.getSkillMaterial(skills.GetSkillData(101).iSkillMaterialIDs[0]));

			Assert.Empty(skills.GetSkillList());
			Assert.True(skills.SetSkillCount(2, 5));
			Assert.Equal(5, skills.GetSkillData(2).Count);
			Assert.Equal(new[] { 2 }, skills.GetSkillList());
			skills.ResetData();
			Assert.Equal(3, skills.GetSkillData(1).Count);
			Assert.Equal(0, skills.GetSkillData(2).Count);
			Assert.Equal(0, skills.GetSkillData(101).Count);
			Assert.Equal(new[] { 1 }, skills.GetSkillList());
		}
	}

	[Fact]
	public void PurchasesLastIntoTheNextRun()
	{
		using (Harness h = new Harness())
		{
			// A new user: login, a new profile, then shopping with the gold earned.
			h.StartToLogin();
			h.Click("btn_start", 30);
			// The first click on the creation screen hides its help overlay.
			GUIRecorder.Click(1, 1);
			Engine.Run(2);
			h.Click("textfield_bg");
			TouchScreenKeyboard.TypeIntoOpen("Tom");
			Engine.Run(5);
			h.Click("btn_ok", 30);
			Assert.Equal(eGUIName.MENU, GUIManager.CurrentGUIType);
			Main.g_playerDatabase.Gold = 400;

			Open(h, eGUIName.REFORM, new GUIReform.CData { car = Main.g_carManager.GetCar(1) });
			h.Click("攻擊力");
			h.Click("確定");
			Open(h, eGUIName.SP_GARAGE);
			Assert.True(Drawn("3"), "a new profile starts with 3 of skill 1:\n" + h.Screen);
			h.Click("hint_r_left");
			h.Click("確定");
			h.Click("無敵護盾");
			Assert.Equal(200, Main.g_playerDatabase.Gold);

			// The next run, same data folder.
			Engine.Reset();
			BikeDevice.Reset();
			h.StartToLogin();
			h.Click("btn_start", 30);
			Assert.Equal(eGUIName.MENU, GUIManager.CurrentGUIType);
			Assert.Equal(200, Main.g_playerDatabase.Gold);
			Assert.Equal(2, Main.g_playerDatabase.SkillID);
			Assert.Equal(4, Main.g_skillManager.GetSkillData(1).Count);
			Assert.Equal(24, Main.g_carManager.GetCar(1).Damage);

			Open(h, eGUIName.REFORM, new GUIReform.CData { car = Main.g_carManager.GetCar(1) });
			Assert.True(Drawn(GoldText(200)) && Drawn("200"), h.Screen);
		}
	}
}
