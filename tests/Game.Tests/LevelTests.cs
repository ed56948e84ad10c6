// Playing a level: gameMap_1 built in code (LevelBuilder), reached from Main's own start through
// the menu, played with the bike's wheel, handlebar and buttons.
using System;
using System.IO;
using System.Linq;
using AndroidStubs;
using UnityEngine;
using Xunit;

public class LevelTests
{
	private const int iFullSpeed = 900;

	private static AutoFire Gun(LevelBuilder level, int iWeapon)
	{
		return level.Weapons[iWeapon].GetComponentInChildren<AutoFire>();
	}

	/// <summary>A road's shown blocks, nearest first.</summary>
	private static Transform[] Road(MapSet set)
	{
		return set.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).OrderBy(t => t.position.z).ToArray();
	}

	/// <summary>The full-screen drawing of the named texture in the last frame, or null.</summary>
	private static DrawCall Background(string szTexture)
	{
		return GUIRecorder.LastFrame.FirstOrDefault(c => c.Text == szTexture && c.ScreenRect.x == 0);
	}

	private static void StartAndRide(Harness h, LevelBuilder level, int iSpeed, Action atMenu = null)
	{
		level.StartLevel(h, atMenu);
		BikeDevice.Speed = iSpeed;
		Assert.True(Engine.RunUntil(() => h.Logged("GAME START")));
	}

	/// <summary>Rides for up to fSeconds at the wheel speed, turning the handlebar so the rear gun
	/// points at the nearest enemy (lean = yaw / 50 degrees, raw = 300 + 200 x lean).</summary>
	private static bool Ride(LevelBuilder level, int iSpeed, float fSeconds, Func<bool> until = null)
	{
		BikeDevice.Speed = iSpeed;
		for (int i = 0; i < fSeconds / Engine.FrameTime; i++)
		{
			if (until != null && until())
			{
				return true;
			}
			Vector3 vPlayer = level.Player.transform.position;
			NewAI target = level.AI.m_dicSpawnAI.Values.Where(ai => ai.gameObject.activeInHierarchy && !ai.m_health.dead)
				.OrderBy(ai => (ai.transform.position - vPlayer).sqrMagnitude).FirstOrDefault();
			float fYaw = 0f;
			if (target != null)
			{
				Vector3 v = target.transform.position - vPlayer;
				fYaw = (float)(Math.Atan2(-v.x, -v.z) * 180.0 / Math.PI);
			}
			BikeDevice.Turn = Mathf.RoundToInt(300f + 200f * Mathf.Clamp(fYaw / 50f, -1f, 1f));
			Engine.Step();
		}
		return until != null && until();
	}

	[Fact]
	public void CountdownThenStartSpawnsTheTableRowsWithTheirValues()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			// Empty ready and start script slots, which the controller's Awake allows.
			Engine.SceneLoaded += szName =>
			{
				if (szName.StartsWith("gameMap_"))
				{
					level.Controller.m_readyScripts = new MonoBehaviour[] { null };
					level.Controller.m_startScripts = new MonoBehaviour[] { null, level.AI };
				}
			};
			level.StartLevel(h);
			Engine.Run(2);
			Assert.Contains("hud_ready_0", h.Screen);
			Assert.Contains(Main.g_soundManager.GetComponents<AudioSource>(), a => a.clip != null && a.clip.name == "sound23" && a.loop);
			Assert.False(level.Rider.m_bIsAcceptAcc);
			Assert.False(Gun(level, 0).firing);

			Assert.True(Engine.RunUntil(() => level.Rider.m_bIsAcceptAcc));
			Assert.False(h.Logged("GAME START"));
			Assert.True(Engine.RunUntil(() => h.Logged("GAME START")));
			Engine.Run(2);
			Assert.Contains("hud_go", h.Screen);
			Assert.True(Gun(level, 0).firing);
			Assert.Empty(level.AI.m_dicSpawnAI);

			// aiData_1_1's first row: at 2 s, enemy 1 at side 0.3 (left), 25 behind, HP 30, gold 5.
			Engine.RunSeconds(2.1f);
			NewAI ai = Assert.Single(level.AI.m_dicSpawnAI.Values);
			Assert.StartsWith("zombie_1", ai.name);
			Assert.Equal(30f, ai.m_health.health);
			Assert.Equal(5, ai.Gold);
			Assert.True(ai.transform.position.x < -2f);
			Assert.InRange(level.Player.transform.position.z - ai.transform.position.z, 15f, 26f);

			// The second row: at 4 s, at side 0.7 (right), speed 45, damage 10, reward skill 201.
			Assert.True(Engine.RunUntil(() => level.AI.m_dicSpawnAI.ContainsKey(1), 90));
			ai = level.AI.m_dicSpawnAI[1];
			Assert.InRange(ai.transform.position.x, 2f, 7f);
			Assert.Equal(45f, ai.m_motor.walkingSpeed);
			Assert.Equal(10, ai.NearDamage);
			Assert.Equal(201, ai.RewardSkill);
			Assert.DoesNotContain(h.Log, l => l.Contains("Exception"));
		}
	}

	[Fact]
	public void TableRowWithoutAnIdSpawnsNothingAndTheRowsAfterItCome()
	{
		// aiData_1_1 with a header line (time, id, ...) first.
		Harness.WithDataCopy(szCopy =>
		{
			string szTable = Path.Combine(szCopy, "StreamingAssets", "mapBundles", "aiData_1_1.txt");
			File.WriteAllText(szTable, "time\tid\tside\tboss\tdistance\thp\tspeed\tdamage\tgold\tskill\n" + File.ReadAllText(szTable));
		}, () =>
		{
			using (Harness h = new Harness())
			{
				LevelBuilder level = new LevelBuilder();
				StartAndRide(h, level, 0);
				Assert.True(Engine.RunUntil(() => level.AI.m_dicSpawnAI.Count > 0, 90));
				Assert.StartsWith("zombie_1", level.AI.m_dicSpawnAI[0].name);
				Assert.True(Engine.RunUntil(() => level.AI.m_dicSpawnAI.ContainsKey(1), 90));
			}
		});
	}

	[Fact]
	public void RidingFollowsTheWheelAndLaysTheRoadAhead()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, iFullSpeed / 2);
			Engine.RunSeconds(3f);
			Assert.InRange(level.Rider.runSpeed, 7f, 7.6f);

			// mapData_1 (0 1 0 1) after the start block; past the second block's end by 70 the road
			// takes a block ahead, a boss block since the warning came (9 s), and the passed block's
			// door closes behind.
			Func<Transform[]> road = () => Road(level.Sets[0]);
			Assert.Equal(new[] { "MapSet_1_start(Clone)", "MapSet_1_a(Clone)", "MapSet_1_b(Clone)" }, road().Select(t => t.name));
			MoveDoor door = road()[1].GetComponentInChildren<MoveDoor>();
			float fDoorY = door.transform.position.y;
			float fPass = 2 * LevelBuilder.fBlockLength + 70f;
			Assert.True(Ride(level, iFullSpeed, 30f, () => level.Rider.transform.position.z > fPass + 1f));
			Engine.Run(30);
			Assert.True(h.Logged("StepToLastMap"));
			Assert.Equal(new[] { "MapSet_1_a(Clone)", "MapSet_1_b(Clone)", "MapSet_1_boss(Clone)" }, road().Select(t => t.name));
			Assert.Equal(road()[1].Find("e").position, road()[2].Find("s").position);
			Assert.True(door.transform.position.y < fDoorY - 1f);

			// From 15 s on, the pools of the start and normal blocks are freed, copy by copy: only
			// the boss block's copies stay.
			level.AI.enabled = false;
			BikeDevice.Speed = 0;
			Engine.RunSeconds(22f);
			Assert.All(level.Sets[0].transform.Cast<Transform>(), t => Assert.Equal("MapSet_1_boss(Clone)", t.name));
		}
	}

	[Fact]
	public void ShellsBurstOnceOnTheGroundAndQuakesWaitOutTheLoading()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			// A quake effect placed while the level loads waits until it is next shown.
			GameObject goQuake = null;
			Engine.SceneLoaded += szName =>
			{
				if (szName.StartsWith("gameMap_"))
				{
					Assert.True(Main.g_guiManager.IsLoading);
					goQuake = new GameObject("quake");
					goQuake.AddComponent<ParticleSystem>();
					goQuake.AddComponent<ParticleSystemShaker>();
				}
			};
			StartAndRide(h, level, 0);
			Assert.False(h.Logged("Exception"), string.Join("\n", h.Log.Where(l => l.Contains("Exception"))));
			goQuake.SetActive(false);
			goQuake.SetActive(true);
			Assert.True(Engine.RunUntil(() => !goQuake.GetComponent<ParticleSystemShaker>().enabled, 30));

			// A bomb and a dropped shell aimed at the road 2 below: each bursts there and is gone.
			AutoFire gun = Gun(level, 0);
			Vector3 vFrom = level.Player.transform.position + new Vector3(0f, 2f, 6f);
			Quaternion down = Quaternion.LookRotation(new Vector3(0f, -1f, 1f));
			GameObject goBomb = Spawner.Spawn(level.Controller.m_goSPBomb, vFrom, down);
			goBomb.GetComponent<Bullet>().dist = 40f;
			goBomb.GetComponent<Bullet>().m_autoFire = gun;
			GameObject goDrop = new GameObject("drop");
			goDrop.SetActive(false);
			goDrop.transform.position = vFrom;
			goDrop.transform.rotation = down;
			DropBullet drop = goDrop.AddComponent<DropBullet>();
			drop.upSpeed = 0f;
			drop.dist = 40f;
			drop.m_autoFire = gun;
			goDrop.SetActive(true);
			Engine.Run(15);
			Assert.True(goBomb == null);
			Assert.True(goDrop == null);
		}
	}

	[Fact]
	public void HitRoadsideThingsLandOnTheGroundAndComeBackAsPlaced()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, 0);
			// A thing flung ahead by a hit lands on a step 2 high (layer 10, where it looks for
			// ground) and stays on top of it.
			GameObject goStep = new GameObject("step");
			goStep.layer = Main.g_iRouteLayer;
			goStep.transform.position = new Vector3(0f, 1f, 40f);
			goStep.AddComponent<BoxCollider>().size = new Vector3(20f, 2f, 40f);
			GameObject goThing = new GameObject("crate");
			goThing.transform.position = new Vector3(0f, 2f, 30f);
			goThing.AddComponent<MoveOnHit>().setMoving(Vector3.forward, 6f);
			Assert.True(Engine.RunUntil(() => goThing.GetComponent<MoveOnHit>() == null, 300));
			Assert.Equal(2f, goThing.transform.position.y, 3);

			// A small thing by the road, turned to face right in its block: a hit flings it, tilting
			// it, and hides it; shown again, it stands as placed.
			Transform block = Road(level.Sets[0])[0];
			GameObject goSmall = new GameObject("cone");
			goSmall.transform.parent = block;
			goSmall.transform.localPosition = new Vector3(5f, 0f, 10f);
			goSmall.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
			goSmall.AddComponent<BoxCollider>();
			MapObject_Small small = goSmall.AddComponent<MapObject_Small>();
			small.OnHit(new Vector3(0f, 3f, 6f));
			Assert.True(Engine.RunUntil(() => !goSmall.activeSelf, 30));
			goSmall.SetActive(true);
			Assert.True((goSmall.transform.forward - block.right).magnitude < 1e-3f);
			Assert.Equal(new Vector3(5f, 0f, 10f), goSmall.transform.localPosition);
		}
	}

	[Fact]
	public void ShootingFollowsTheWheelRateAndTheLean()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, iFullSpeed / 2);
			AutoFire gun = Gun(level, 0);
			Func<int, int> shotsIn = iFrames =>
			{
				int iShots = 0;
				for (int i = 0; i < iFrames; i++)
				{
					float fBefore = gun.m_fBullet;
					Engine.Step();
					iShots += gun.m_fBullet < fBefore ? 1 : 0;
				}
				return iShots;
			};
			// The magazine starts full (100) and fires a shot a frame until empty; then the refill,
			// (1 - (1 - wheel)^2) x 10 a second, sets the rate: 7.5 shots at half rate, 10 at full.
			Assert.True(gun.Percent > 0.9f);
			Assert.True(Engine.RunUntil(() => gun.m_fBullet < 1f, 300));
			Engine.Run(5);
			Assert.InRange(shotsIn(60), 14, 16);
			BikeDevice.Speed = iFullSpeed;
			Engine.Run(5);
			Assert.InRange(shotsIn(60), 19, 21);

			BikeDevice.Turn = 370;
			Engine.Run(2);
			Assert.Equal(17.5f, level.Weapons[0].transform.localEulerAngles.y, 1);

			Assert.True(Ride(level, iFullSpeed, 6f, () => level.AI.m_dicSpawnAI.Count > 0 && level.AI.m_dicSpawnAI[0].m_health.health < 30f));
			Assert.Equal(10f, level.AI.m_dicSpawnAI[0].m_health.health);
		}
	}

	[Fact]
	public void KillCountsItsGoldOnTheHud()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, iFullSpeed);
			Assert.True(Ride(level, iFullSpeed, 8f, () => level.Score.Score > 0));
			Engine.Run(2);
			Assert.Equal(5, level.Score.Score);
			Assert.Contains("Pts      5", h.Screen);
			Assert.Contains("hud_combo_bg", h.Screen);
			Assert.Contains("hud_combo_num_1", h.Screen);
			// The multiplier's digits (x1.0) keep to its layout rect.
			Rect rMult = GUIManager.GetData(eGUIName.GAME_HUD)["comboMmultCount"].rect;
			DrawCall[] arMult = GUIRecorder.LastFrame.Where(c => c.Text != null && c.Text.StartsWith("hud_mult_num_")).ToArray();
			Assert.Equal(3, arMult.Length);
			Assert.All(arMult, c => Assert.InRange(c.ScreenRect.x + c.ScreenRect.width, rMult.x, rMult.x + rMult.width));
		}
	}

	[Fact]
	public void BikeButtonsAndHudSwitchAmongOwnedWeapons()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, iFullSpeed, () => Main.g_carManager.GetCar((int)eWeaponType.SHOT_GUN).SetIsBuy(true));
			LevelBuilder.Press("R_DOWN");
			Assert.False(level.Weapons[0].activeSelf);
			Assert.True(level.Weapons[1].activeSelf);
			Assert.True(Gun(level, 1).firing);
			// Its model shows the damage: 40% HP or less shows the 50% model.
			level.Player.Health.OnDamage(true, 60f, Vector3.zero);
			Engine.Run(2);
			Assert.True(level.Weapons[1].transform.Find("50%").gameObject.activeSelf);
			Assert.False(level.Weapons[1].transform.Find("100%").gameObject.activeSelf);

			// R_LEFT picks the shield, which is not owned: nothing changes.
			LevelBuilder.Press("R_LEFT");
			Assert.True(level.Weapons[1].activeSelf);

			h.Click("hud_wpn_1");
			Assert.True(level.Weapons[0].activeSelf);
			Assert.False(level.Weapons[1].activeSelf);
		}
	}

	[Fact]
	public void BiteLowersHpFlashesAndSetsResistance()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, 0);
			Assert.True(Engine.RunUntil(() => level.Player.HP < 100f, 300));
			Engine.Run(1);
			Assert.Equal(90f, level.Player.HP);
			Assert.Contains("hud_blood", h.Screen);
			Assert.Contains("(135.7,73,175.1,30.7) hud_hp_full", h.Screen);
			Assert.Equal(50, BikeDevice.MagnetResist);
			// Riding away at full speed, the resistance drops after 3 s.
			BikeDevice.Speed = iFullSpeed;
			Engine.RunSeconds(3.1f);
			Assert.Equal(90f, level.Player.HP);
			Assert.Equal(0, BikeDevice.MagnetResist);

			// A boss's bite of three reports three hits, as a claw of three does.
			int iHits = 0;
			level.Controller.OnBossHitMainPlayer(eBossAttackType.BITE, 3, () => iHits++);
			Engine.RunSeconds(2f);
			Assert.Equal(3, iHits);
		}
	}

	[Fact]
	public void BossKillsLoadTheNextStageThenTheLevelClears()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, iFullSpeed);
			// The warning 3 s before the boss row; riding on until boss blocks are under the rider.
			Assert.True(Ride(level, iFullSpeed, 10f, () => h.Logged("StepToLastMap")));
			Engine.Run(2);
			Assert.Contains("hud_warning", h.Screen);
			Assert.True(Ride(level, iFullSpeed, 20f, () => level.Rider.transform.position.z > 3 * LevelBuilder.fBlockLength + 71f));

			// Slow enough for the boss to catch up, still shooting: its kill loads the next table
			// and joins the next road at the end of this one.
			Assert.True(Ride(level, 280, 40f, () => h.Logged("load ai aiData_1_2")));
			Assert.Equal(Road(level.Sets[0]).Last().Find("e").position, Road(level.Sets[1]).First().Find("s").position);

			// Leaving the old road starts the stage: its banner, its table's rows.
			Assert.True(Ride(level, iFullSpeed, 20f, () => h.Logged("OnPlayerPassBlock")));
			Engine.Run(2);
			Assert.Contains("hud_ready_1", h.Screen);
			Assert.True(Ride(level, iFullSpeed, 3f, () => level.AI.m_dicSpawnAI.Count > 0));
			Assert.StartsWith("zombie_2", level.AI.m_dicSpawnAI[0].name);
			Assert.Equal(60f, level.AI.m_dicSpawnAI[0].m_health.maxHealth);

			// The second boss: no third table, so the level is cleared and the clear road follows.
			Assert.True(Ride(level, iFullSpeed, 30f, () => h.Log.Count(l => l.Contains("StepToLastMap")) > 1));
			Assert.True(Ride(level, 280, 40f, () => h.Logged("aiData_1_3")));
			Assert.True(Engine.RunUntil(() => Background("level_clear_bg") != null && Background("level_clear_bg").Color.a < 0.1f), h.Screen);
			Assert.True(Main.g_playerDatabase.IsClear);
			Assert.Equal("MapSet_clear_start(Clone)", Road(level.ClearSet).First().name);
			Assert.Equal(Road(level.Sets[1]).Last().Find("e").position, Road(level.ClearSet).First().Find("s").position);

			// The clear screen fades in over 2 s; the result comes 5 s on and counts the score.
			float fStart = Time.time;
			float fAlpha = 0f;
			while (Background("result_bg") == null)
			{
				Engine.Step();
				DrawCall bg = Background("level_clear_bg");
				if (Time.time - fStart < 2f)
				{
					Assert.True(bg.Color.a >= fAlpha, "the background fades in");
					fAlpha = bg.Color.a;
				}
				Assert.True(Time.time - fStart < 6f, "no result screen:\n" + h.Screen);
			}
			Assert.True(fAlpha > 0.9f);
			Assert.True(Time.time - fStart >= 5f);
			Assert.True(Engine.RunUntil(() => ResultTests.Shown().Length == 2 && ResultTests.Shown()[0] == level.Score.Score, 300), h.Screen);
		}
	}

	[Fact]
	public void DeathOpensTheResultScreen()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, 0);
			// Killed once the table's first row (2 s) has come: its later rows, up to the boss at
			// 12 s, never spawn.
			Assert.True(Engine.RunUntil(() => level.AI.m_dicSpawnAI.Count > 0, 90));
			// A hit just before: its resistance goes with the game.
			level.Player.Health.OnDamage(true, 10f, Vector3.forward);
			Assert.Equal(50, BikeDevice.MagnetResist);
			level.Player.Health.OnDamage(true, 1000f, Vector3.forward);
			Assert.Equal(0, BikeDevice.MagnetResist);
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("result_bg"), 300));
			Assert.False(level.Controller.enabled);
			Assert.True(level.Rider.transform.Find("Character_Car_002").collider.enabled);
			Assert.All(level.AI.m_dicSpawnAI.Values, ai => Assert.True(ai.m_states[ai.m_iEndState].enabled));
			Assert.False(Gun(level, 0).firing);
			Engine.RunSeconds(12f);
			Assert.Single(level.AI.m_dicSpawnAI);
		}
	}

	[Fact]
	public void LeaveAsksWithTheGamePausedThenGoesBackToTheMenu()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = new LevelBuilder();
			StartAndRide(h, level, iFullSpeed);
			h.Click("btn_leave");
			Assert.Contains("確定要離開遊戲嗎？", h.Screen);
			Assert.Equal(0f, Time.timeScale);
			h.Click("btn_yes");
			Assert.True(Engine.RunUntil(() => h.Screen.Contains("開始遊戲"), 200), h.Screen);
			Assert.Equal("main", Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
		}
	}
}
