// Enemies: the table's rows and the kinds of gameMap_1 (LevelBuilder), reached from Main's own
// start. After "Go" the table and the guns are stopped and the rider stands, so each enemy is
// spawned by AIController.GenerateAI from a row (time, id, side, boss, distance, HP, speed,
// damage, gold, skill) and watched alone. Random choices are not asserted on.
using System;
using System.Linq;
using AndroidStubs;
using UnityEngine;
using Xunit;

public class EnemyTests
{
	private static LevelBuilder StartAndStand(Harness h)
	{
		LevelBuilder level = new LevelBuilder();
		level.StartLevel(h);
		BikeDevice.Speed = 0;
		Assert.True(Engine.RunUntil(() => h.Logged("GAME START")));
		level.AI.enabled = false;
		foreach (AutoFire gun in level.Player.GetComponentsInChildren<AutoFire>())
		{
			gun.firing = false;
		}
		return level;
	}

	/// <summary>Rides 30 units on, off the start block, and stops there.</summary>
	private static void RideOffTheStartBlock(LevelBuilder level)
	{
		BikeDevice.Speed = 900;
		Assert.True(Engine.RunUntil(() => level.Rider.transform.position.z > 30f, 300));
		BikeDevice.Speed = 0;
		Assert.True(Engine.RunUntil(() => level.Rider.runSpeed < 0.01f, 300));
	}

	private static NewAI Spawn(LevelBuilder level, string szRow)
	{
		Assert.True(level.AI.GenerateAI(new AIController.SpawnInfo(szRow.Replace(' ', '\t'))));
		return level.AI.m_dicSpawnAI.OrderBy(kv => kv.Key).Last().Value;
	}

	private static bool ThrownShotFlies()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(MobSimpleBullet)).Any(o => ((Component)o).gameObject.activeInHierarchy);
	}

	private static float Behind(LevelBuilder level, NewAI ai)
	{
		return level.Player.transform.position.z - ai.transform.position.z;
	}

	[Fact]
	public void KillsGrantTheirRewardSkills()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			Func<int, NewAI> kill = iSkill =>
			{
				NewAI ai = Spawn(level, "0 1 0.1 0 30 30 45 10 5 " + iSkill);
				ai.m_health.OnDamage(true, 100f, Vector3.zero);
				Engine.Run(2);
				return ai;
			};
			// 201 fires a slow shot, 202 a bomb, 203 doubles the gold, 204 halves the damage taken.
			kill(201);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(SlowMissleBullet)), o => ((Component)o).gameObject.activeInHierarchy);
			kill(202);
			Assert.Contains(UnityEngine.Object.FindObjectsOfType(typeof(MissleBullet)), o => !(o is SlowMissleBullet) && ((Component)o).gameObject.activeInHierarchy);
			kill(203);
			Assert.Equal(15, level.Score.Score);
			kill(204);
			Assert.Equal(25, level.Score.Score);
			level.Player.Health.OnDamage(true, 10f, Vector3.zero);
			Assert.Equal(95f, level.Player.HP);
			// 2 makes the rider invincible for 10 s; a second one 5 s on holds until its own end.
			kill(2);
			Engine.RunSeconds(5f);
			kill(2);
			Engine.RunSeconds(5.5f);
			Assert.True(level.Player.Health.invincible);
			Engine.RunSeconds(5f);
			Assert.False(level.Player.Health.invincible);
		}
	}

	[Fact]
	public void HitFlashLastsHalfASecondAfterTheLastHitAndEndsWithTheBody()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI ai = Spawn(level, "0 1 0.5 0 30 300 45 10 5 0");
			// A mesh as a model carries; Health takes its material when the body is next shown.
			GameObject goMesh = new GameObject("mesh");
			goMesh.transform.parent = ai.transform;
			Renderer mesh = goMesh.AddComponent<MeshRenderer>();
			mesh.sharedMaterial = new Material(Shader.Find("Diffuse"));
			mesh.sharedMaterial.color = new Color(0.4f, 0.3f, 0.2f, 0.5f);
			ai.gameObject.SetActive(false);
			ai.gameObject.SetActive(true);
			Color cOri = mesh.material.color;

			// A hit doubles the colour; a second hit 0.3 s on holds it 0.5 s from then.
			ai.m_health.OnDamage(true, 10f, Vector3.zero);
			Assert.Equal(cOri * 2f, mesh.material.color);
			Engine.RunSeconds(0.3f);
			ai.m_health.OnDamage(true, 10f, Vector3.zero);
			Engine.RunSeconds(0.4f);
			Assert.Equal(cOri * 2f, mesh.material.color);
			Engine.RunSeconds(0.2f);
			Assert.Equal(cOri, mesh.material.color);

			// Taken back to the pool mid-flash and shown again, it has its own colour, and flashes
			// from it.
			ai.m_health.OnDamage(true, 10f, Vector3.zero);
			Engine.Run(3);
			ai.gameObject.SetActive(false);
			ai.gameObject.SetActive(true);
			Assert.Equal(cOri, mesh.material.color);
			ai.m_health.OnDamage(true, 10f, Vector3.zero);
			Assert.Equal(cOri * 2f, mesh.material.color);
		}
	}

	[Fact]
	public void HiderHidesInvincibleThenAppearsAndChases()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI ai = Spawn(level, "0 4 0.2 0 20 30 45 10 5 0");
			Engine.Run(2);
			Vector3 vHide = ai.transform.position;
			ai.m_health.OnDamage(true, 10f, Vector3.zero);
			Assert.Equal(30f, ai.m_health.health);
			Engine.RunSeconds(2.5f);
			Assert.True(ai.m_states[0].enabled);
			Assert.Equal(vHide, ai.transform.position);
			// 3 s hidden, then the 1 s appear clip: hittable and chasing.
			Engine.RunSeconds(2f);
			Assert.False(ai.m_health.invincible);
			Assert.True(ai.m_states[1].enabled);
			Engine.Run(10);
			Assert.True(Behind(level, ai) < 20f - 3f);
		}
	}

	[Fact]
	public void RunnerRunsPastThePlayerAndLeaves()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			// Off the start block first, so that it runs on the road (at its height) behind.
			RideOffTheStartBlock(level);
			NewAI ai = Spawn(level, "0 5 0.2 0 25 30 45 10 5 0");
			Assert.True(Engine.RunUntil(() => !ai.gameObject.activeSelf, 400));
			Assert.True(Behind(level, ai) < 0f);
			Assert.Equal(100f, level.Player.HP);
		}
	}

	[Fact]
	public void ThrowerAppearsBesideThrowsThenThrowsOnTheMove()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			// Side 0.8 (right): it appears 7 right of a point 10 behind the player and throws at once.
			NewAI ai = Spawn(level, "0 6 0.8 0 10 30 45 10 5 0");
			Engine.Run(1);
			Assert.Equal(7f, ai.transform.position.x, 1);
			Assert.InRange(Behind(level, ai), 8f, 10f);
			Assert.True(Engine.RunUntil(ThrownShotFlies, 30));
			Assert.True(Engine.RunUntil(() => ai.m_states[1].enabled, 90));
			// On the move it throws along the road at the player: the row's damage.
			Assert.True(Engine.RunUntil(() => level.Player.HP < 100f, 150));
			Assert.Equal(90f, level.Player.HP);
		}
	}

	[Fact]
	public void ThrowerKilledBeforeItsReleaseThrowsNothing()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI ai = Spawn(level, "0 6 0.8 0 10 30 45 10 5 0");
			// The throw starts at once; the projectile would leave 0.3 s into the attack clip.
			Engine.Run(2);
			Assert.True(ai.GetComponent<Animation>().IsPlaying("attack"));
			ai.m_health.OnDamage(true, 1000f, Vector3.zero);
			ai.m_states[0].SendMessage("OnDead");
			Assert.False(Engine.RunUntil(ThrownShotFlies, 30));
			Assert.False(ai.m_states[1].enabled);
		}
	}

	[Fact]
	public void JumperBitesOnLandingThenStops()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			// Off the start block first, so that it is spawned on the road behind (2.3 above it).
			RideOffTheStartBlock(level);
			NewAI ai = Spawn(level, "0 7 0.5 0 20 30 45 12 5 0");
			// Where gravity (which the engine stand-in leaves out) sets it down, its box on the
			// road, it jumps off.
			ai.transform.position = new Vector3(ai.transform.position.x, 1.5f, ai.transform.position.z);
			Assert.True(Engine.RunUntil(() => ai.transform.position.y > 2f, 10));
			Assert.True(Engine.RunUntil(() => level.Player.HP < 100f, 150));
			Assert.Equal(88f, level.Player.HP);
			Engine.Run(5);
			Assert.Equal(Vector3.zero, ai.rigidbody.velocity);
		}
	}

	[Fact]
	public void BossWithTheMoveClipForDefenseStillRushesAndClaws()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI boss = Spawn(level, "0 3 0.5 0 20 300 30 20 50 0");
			((NewAIState_Boss_Move)boss.m_states[1]).m_szDefenseAnime = "run";
			Assert.True(Engine.RunUntil(() => boss.m_states[1].enabled, 150));
			// It trails 9 behind; 3 s on it rushes in and claws twice (20 over 2 hits).
			Engine.RunSeconds(2.5f);
			Assert.InRange(Behind(level, boss), 8f, 10f);
			Assert.True(Engine.RunUntil(() => level.Player.HP <= 80f, 150));
		}
	}

	[Fact]
	public void BossRisesThenCallsItsMinions()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI boss = Spawn(level, "0 8 0.5 0 20 300 30 20 50 0");
			Assert.True(boss.m_states[0].enabled);
			// The rise clip (0.5 s), then the support clip (1 s): two minions, then it teleports.
			Assert.True(Engine.RunUntil(() => boss.m_states[1].enabled, 20));
			Assert.Single(level.AI.m_dicSpawnAI);
			Assert.True(Engine.RunUntil(() => boss.m_states[3].enabled, 40));
			NewAI[] arMinions = level.AI.m_dicSpawnAI.Values.Where(ai => ai != boss).ToArray();
			Assert.Equal(new[] { "zombie_1", "zombie_2" }, arMinions.Select(ai => ai.name.Substring(0, 8)));
			Assert.True(arMinions[0].transform.position.x < -2f && arMinions[1].transform.position.x > 2f);
			Assert.Equal(40f, arMinions[1].m_health.maxHealth);
		}
	}

	[Fact]
	public void BossTeleportsEvadesAndRecovers()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI boss = Spawn(level, "0 8 0.5 0 20 300 30 20 50 0");
			GameObject goModel = boss.transform.Find("model").gameObject;
			// Teleport: after the support clip it vanishes (invincible, layer 11) for 1 s; a touch by
			// a rider on the player layer who is not the main player does not hold it.
			boss.ChangeState(3);
			GameObject goOther = new GameObject("rider2");
			goOther.layer = LevelBuilder.iPlayerLayer;
			goOther.AddComponent<BoxCollider>().isTrigger = true;
			goOther.transform.position = boss.transform.position;
			Engine.Run(1);
			Assert.Equal(Main.g_iMobLayer, boss.gameObject.layer);
			Assert.True(boss.GetComponent<Animation>().IsPlaying("attack"));
			UnityEngine.Object.Destroy(goOther);
			Assert.True(Engine.RunUntil(() => boss.gameObject.layer == Main.g_iInvisibleMobLayer, 40));
			Assert.True(boss.m_health.invincible);
			Assert.False(goModel.activeSelf);
			Assert.True(Engine.RunUntil(() => boss.gameObject.layer == Main.g_iMobLayer, 40));
			Assert.True(goModel.activeSelf);
			Assert.False(boss.m_health.invincible);
			// Its weak spot's death makes it flinch.
			Health weak = ((NewAIState_Boss_TeleportMove)boss.m_states[3]).m_goWeakness.GetComponent<Health>();
			weak.OnDamage(true, 1000f, Vector3.zero);
			Engine.Run(1);
			Assert.True(boss.m_states[2].enabled);

			// Evade: after the appear clip only the weak spot can be hurt; its death leads to 4,
			// and a claw begun at the player before it lands no more.
			boss.ChangeState(5);
			GameObject goWeak = ((NewAIState_Boss_Evade)boss.m_states[5]).m_goWeakness;
			Assert.True(Engine.RunUntil(() => goWeak.activeSelf, 40));
			Assert.True(boss.m_health.invincible);
			float fHP = level.Player.HP;
			boss.transform.position = level.Player.transform.position;
			Engine.Run(2);
			Assert.True(boss.GetComponent<Animation>().IsPlaying("attack"));
			goWeak.GetComponent<Health>().OnDamage(true, 1000f, Vector3.zero);
			Engine.Run(1);
			Assert.True(boss.m_states[4].enabled);
			Assert.False(boss.m_health.invincible);
			Engine.RunSeconds(0.5f);
			Assert.True(boss.m_states[4].enabled);
			Assert.Equal(fHP, level.Player.HP);

			// Recover: at 20% health it heals to full after the appear clip, once.
			boss.m_health.health = 60f;
			boss.ChangeState(6);
			Assert.True(boss.m_health.invincible);
			Assert.True(Engine.RunUntil(() => boss.m_states[5].enabled, 40));
			Assert.Equal(300f, boss.m_health.health);
			boss.m_health.health = 60f;
			boss.ChangeState(6);
			Assert.True(boss.m_states[5].enabled);
			Assert.Equal(60f, boss.m_health.health);
		}
	}

	[Fact]
	public void BossShockwaveFlinchRandomAndDeathDespawn()
	{
		using (Harness h = new Harness())
		{
			LevelBuilder level = StartAndStand(h);
			NewAI boss = Spawn(level, "0 8 0.5 0 20 300 30 20 50 0");
			// Shockwave: after the support clip one minion, then evade.
			boss.ChangeState(4);
			Assert.True(Engine.RunUntil(() => boss.m_states[5].enabled, 40));
			Assert.Equal(2, level.AI.m_dicSpawnAI.Count);
			// Random: one of shockwave and evade.
			boss.ChangeState(7);
			Assert.True(boss.m_states[4].enabled || boss.m_states[5].enabled);
			// Flinch: holds 9 behind for 5 s, then teleports.
			boss.ChangeState(2);
			Engine.RunSeconds(4.5f);
			Assert.True(boss.m_states[2].enabled);
			Assert.InRange(Behind(level, boss), 8f, 10f);
			Assert.True(Engine.RunUntil(() => boss.m_states[3].enabled, 30));

			// Killed while flinching, rising, calling or in a shockwave, the body is despawned 2 s on.
			foreach (int iState in new int[] { 2, 0, 1, 4 })
			{
				NewAI ai = Spawn(level, "0 8 0.5 0 20 300 30 20 50 0");
				ai.ChangeState(iState);
				ai.m_states[iState].SendMessage("OnDead");
				Engine.RunSeconds(2.2f);
				Assert.False(ai.gameObject.activeSelf, ai.m_states[iState].name);
			}
		}
	}
}
