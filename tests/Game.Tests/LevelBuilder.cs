// Test helper: the objects a gameMap scene holds, built in code when the engine loads
// "gameMap_<n>" (engine scenes are not written), and the way from Main's start to a level.
// Prefabs sit under an inactive root, so they never run and Instantiate wakes their copies as
// Unity wakes a prefab's. Road runs along +Z; enemies come from behind, so the guns face back.
using System.Collections.Generic;
using System.Reflection;
using AndroidStubs;
using UnityEngine;
using Xunit;

public sealed class LevelBuilder
{
	public const int iPlayerLayer = Main.g_iPlayerLayer;
	public const int iBulletLayer = Main.g_iBulletLayer;
	public const float fBlockLength = 80f;

	public ZombieGameController Controller;
	public GameScore Score;
	public ThirdPersonController Rider;
	public MapSetManager Map;
	public MapSet[] Sets;
	public MapSet ClearSet;
	public Player Player;
	public AIController AI;
	public GameObject Camera;
	public GameObject[] Weapons;
	public GameObject Bullet, Enemy1, Enemy2, Boss;
	/// <summary>Table ids 4 to 8: the other kinds a gameMap scene holds.</summary>
	public GameObject Hider, Runner, Thrower, Jumper, Boss2, MobBullet;

	private GameObject m_prefabs;

	/// <summary>Builds a level each time the engine loads a gameMap scene.</summary>
	public LevelBuilder()
	{
		Engine.SceneLoaded += szName =>
		{
			if (szName.StartsWith("gameMap_"))
			{
				Build();
			}
		};
	}

	/// <summary>From Main's start through calibration, login and a new character to the menu.</summary>
	public static void ReachMenu(Harness h)
	{
		h.Start(() => h.Screen.Contains("calibrate_bg"));
		// Handlebar full left 100, full right 500: a lean of (raw - 300) / 200.
		BikeDevice.Turn = 100;
		Press("R_RIGHT");
		BikeDevice.Turn = 500;
		Press("R_RIGHT");
		BikeDevice.Turn = 300;
		Press("R_RIGHT");
		Assert.True(Engine.RunUntil(() => h.Screen.Contains("login_bg")), h.Screen);
		Press("R_RIGHT");
		Assert.True(Engine.RunUntil(() => h.Screen.Contains("createchar_bg")), h.Screen);
		// A first click on the creation screen and on the menu, once in place, hides the help overlay.
		HideHelp<GUICreateChar>();
		h.Click("textfield_bg");
		TouchScreenKeyboard.TypeIntoOpen("Tester");
		Engine.Run(2);
		h.Click("btn_ok");
		Assert.True(Engine.RunUntil(() => h.Screen.Contains("開始遊戲")), h.Screen);
		HideHelp<GUIMenu>();
	}

	/// <summary>Menu start: opens the HUD, loads gameMap_1 and runs until the countdown.</summary>
	public void StartLevel(Harness h, System.Action atMenu = null)
	{
		ReachMenu(h);
		if (atMenu != null)
		{
			atMenu();
		}
		h.Click("開始遊戲");
		// Once the HUD has slid in, a click anywhere closes its help; the countdown waits for it.
		Assert.True(Engine.RunUntil(() => Controller != null && h.Screen.Contains("(0,0,1024,768) hud_frame")), h.Screen);
		GUIRecorder.Click(512, 384);
		Assert.True(Engine.RunUntil(() => h.Logged("GAME READY")), string.Join("\n", h.Log));
	}

	private static void HideHelp<T>() where T : GUIBase
	{
		Assert.True(Engine.RunUntil(() => Harness.Shown<T>()));
		GUIRecorder.Click(1, 1);
		Engine.Run(2);
	}

	public static void Press(string szButton)
	{
		Engine.Run(2);
		BikeDevice.Press(szButton);
		Engine.Run(3);
	}

	#region scene
	private void Build()
	{
		m_prefabs = new GameObject("prefabs");
		m_prefabs.SetActive(false);

		Camera = new GameObject("Main Camera");
		Camera.tag = "MainCamera";
		Camera.AddComponent<Camera>();

		GameObject goLight = Inactive("Light", null);
		LightController light = goLight.AddComponent<LightController>();
		light.m_light = goLight.AddComponent<Light>();
		light.m_carLightMat = new Material(Shader.Find("Diffuse"));

		Sets = new MapSet[] { Road("MapSet_1", true), Road("MapSet_2", false) };
		ClearSet = Road("MapSet_clear", false);

		Bullet = BulletPrefab();
		GameObject goPortal = Prefab("portal");
		goPortal.AddComponent<ParticleSystem>();
		goPortal.AddComponent<DespawnAfterEmit>();
		Enemy1 = EnemyPrefab("zombie_1", 2f);
		Enemy2 = EnemyPrefab("zombie_2", 2.5f);
		Boss = BossPrefab();
		MobBullet = Prefab("mobBullet");
		Box(MobBullet, Vector3.one * 0.5f, true);
		MobBullet.AddComponent<Rigidbody>().useGravity = false;
		MobBullet.AddComponent<MobSimpleBullet>().speed = 30f;
		Hider = Kind<NewAIState_Normal_Hide, NewAIState_Normal_Move>("hider", 1);
		Runner = Kind<NewAIState_Straight_Move, NewAIState_Normal_Idle>("runner", 0);
		Thrower = Kind<NewAIState_Throw_Appear, NewAIState_Throw_Move>("thrower", 1);
		Jumper = Kind<NewAIState_Jump_Move, NewAIState_Normal_Idle>("jumper", 0);
		Boss2 = Boss2Prefab();

		GameObject goSpawner = Inactive("Spawner", null);
		Spawner spawner = goSpawner.AddComponent<Spawner>();
		spawner.caches = new ObjectCache[]
		{
			new ObjectCache { prefab = Bullet, cacheSize = 40 },
			new ObjectCache { prefab = goPortal, cacheSize = 4 },
			new ObjectCache { prefab = Enemy1, cacheSize = 6 },
			new ObjectCache { prefab = Enemy2, cacheSize = 6 },
			new ObjectCache { prefab = Boss, cacheSize = 1 },
			new ObjectCache { prefab = MobBullet, cacheSize = 4 },
			new ObjectCache { prefab = Hider, cacheSize = 2 },
			new ObjectCache { prefab = Runner, cacheSize = 2 },
			new ObjectCache { prefab = Thrower, cacheSize = 2 },
			new ObjectCache { prefab = Jumper, cacheSize = 2 },
			new ObjectCache { prefab = Boss2, cacheSize = 6 },
		};

		// The rider: controller, camera rig and road manager, with the car model and the player.
		GameObject goRider = Inactive("3rd Person Controller", null);
		Rider = goRider.AddComponent<ThirdPersonController>();
		goRider.AddComponent<ThirdPersonCamera>();
		Map = goRider.AddComponent<MapSetManager>();
		Map.m_mapSets = Sets;
		Map.m_clearSet = ClearSet;
		Map.m_light = light;
		GameObject goModel = Child("Character_Car_002", goRider, Vector3.zero);
		goModel.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
		Player = PlayerObject(goRider);

		GameObject goAI = Inactive("AIController", null);
		AI = goAI.AddComponent<AIController>();
		AI.m_targets = new Transform[] { Player.transform };
		AI.m_spawnTrans = new Transform[] { Player.transform };
		AI.m_goPortal = goPortal;
		AI.m_arSpawnAI = new ObjectCache[]
		{
			new ObjectCache { prefab = Enemy1 },
			new ObjectCache { prefab = Enemy2 },
			new ObjectCache { prefab = Boss },
			new ObjectCache { prefab = Hider },
			new ObjectCache { prefab = Runner },
			new ObjectCache { prefab = Thrower },
			new ObjectCache { prefab = Jumper },
			new ObjectCache { prefab = Boss2 },
		};

		GameObject goGame = Inactive("GameController", null);
		Score = goGame.AddComponent<GameScore>();
		Controller = goGame.AddComponent<ZombieGameController>();
		Controller.m_mainPlayer = Player;
		Controller.m_aiController = AI;
		Controller.m_propController = goGame.AddComponent<PropController>();
		Controller.m_goSlowBomb = SpecialBulletPrefab("slowBomb", true);
		Controller.m_goSPBomb = SpecialBulletPrefab("spBomb", false);
		Controller.m_startScripts = new MonoBehaviour[] { AI };
		Controller.m_readyScripts = new MonoBehaviour[0];

		// Awake order: the road and pools, then the rider (the player wakes), the controller last.
		foreach (GameObject go in new GameObject[] { goLight, Sets[0].gameObject, Sets[1].gameObject, ClearSet.gameObject, goSpawner, goAI, goRider, goGame })
		{
			go.SetActive(true);
		}
	}

	private static GameObject Inactive(string szName, GameObject parent)
	{
		GameObject go = new GameObject(szName);
		go.SetActive(false);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	private GameObject Prefab(string szName)
	{
		GameObject go = new GameObject(szName);
		go.transform.parent = m_prefabs.transform;
		return go;
	}

	private static GameObject Child(string szName, GameObject parent, Vector3 vLocal)
	{
		GameObject go = new GameObject(szName);
		go.transform.parent = parent.transform;
		go.transform.localPosition = vLocal;
		return go;
	}

	private static void Box(GameObject go, Vector3 vSize, bool bTrigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = vSize;
		box.isTrigger = bTrigger;
	}
	#endregion

	#region road
	/// <summary>A set with two road blocks, a start block and a boss block, and its colour ramps.</summary>
	private MapSet Road(string szName, bool bWithDoor)
	{
		GameObject go = Inactive(szName, null);
		MapSet set = go.AddComponent<MapSet>();
		ColorSetter colors = go.AddComponent<ColorSetter>();
		colors.m_listColor = new List<Color> { Color.gray, Color.white };
		colors.m_fListPercent = new List<float> { 0f, 1f };
		set.m_bgColor = set.m_ambientColor = set.m_fogColor = set.m_lightColor = colors;
		set.m_carLightColor = set.m_carLightMeshColor = colors;
		set.m_mapGO = new GameObject[] { Block(szName + "_a", bWithDoor), Block(szName + "_b", false) };
		set.m_startMapGO = Block(szName + "_start", false);
		set.m_bossMapGO = Block(szName + "_boss", false);
		return set;
	}

	/// <summary>A block: ground on layer 8, "s" at its start and "e" fBlockLength ahead.</summary>
	private GameObject Block(string szName, bool bWithDoor)
	{
		GameObject go = Prefab(szName);
		Child("s", go, Vector3.zero);
		Child("e", go, new Vector3(0f, 0f, fBlockLength));
		GameObject goGround = Child("ground", go, new Vector3(0f, -0.5f, fBlockLength * 0.5f));
		goGround.layer = ZombieGameController.m_iGroundLayer;
		goGround.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, fBlockLength);
		if (bWithDoor)
		{
			GameObject goDoor = Child("door", go, new Vector3(0f, 2f, fBlockLength));
			goDoor.AddComponent<MoveDoor>().vMove = new Vector3(0f, -4f, 0f);
			go.AddComponent<CloseDoorTrigger>().m_arDoors = new MoveDoor[] { goDoor.GetComponent<MoveDoor>() };
		}
		return go;
	}
	#endregion

	#region player
	/// <summary>The player on layer 12 with its health and the four weapons of Main.m_areWeapons.</summary>
	private Player PlayerObject(GameObject goRider)
	{
		GameObject go = Child("Player", goRider, Vector3.zero);
		// The zone enemies bite in: as wide as their side offsets (up to 7), tall enough for a
		// spawn off the road (y 5).
		go.layer = iPlayerLayer;
		Box(go, new Vector3(14f, 12f, 6f), true);
		Health health = go.AddComponent<Health>();
		health.damageSignals = Signal(go, "OnPlayerDamage");
		health.dieSignals = Signal(go, "OnPlayerDead");
		Player player = go.AddComponent<Player>();

		// The guns turn about Y on a mount that faces back down the road.
		GameObject goMount = Child("gunMount", go, new Vector3(0f, 1.5f, 0f));
		goMount.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		Weapons = new GameObject[Main.m_areWeapons.Length];
		for (int i = 0; i < Weapons.Length; i++)
		{
			GameObject goWeapon = Child("weapon_" + Main.m_areWeapons[i], goMount, Vector3.zero);
			foreach (string szState in new string[] { "100%", "75%", "50%", "25%" })
			{
				GameObject goState = Child(szState, goWeapon, Vector3.zero);
				goState.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			}
			GameObject goMuzzle = Child("muzzle", goWeapon, new Vector3(0f, 0f, 1f));
			AutoFire fire = goMuzzle.AddComponent<AutoFire>();
			fire.bulletPrefab = Bullet;
			fire.coneAngle = 0f;
			goMuzzle.AddComponent<PerFrameRaycast>();
			goWeapon.AddComponent<CarController>().m_autoFire = fire;
			Weapons[i] = goWeapon;
		}
		player.m_arWeapon = Weapons;
		return player;
	}

	private static SignalSender Signal(GameObject goReceiver, string szAction)
	{
		return new SignalSender { receivers = new SignalSender.ReceiverItem[] { new SignalSender.ReceiverItem { receiver = goReceiver, action = szAction } } };
	}

	private GameObject BulletPrefab()
	{
		GameObject go = Prefab("bullet");
		go.layer = iBulletLayer;
		Box(go, new Vector3(0.5f, 0.5f, 3f), true);
		go.AddComponent<SimpleBullet>().speed = 60f;
		return go;
	}

	private GameObject SpecialBulletPrefab(string szName, bool bSlow)
	{
		GameObject go = Prefab(szName);
		Box(go, new Vector3(0.5f, 0.5f, 2f), true);
		MissleBullet bullet = bSlow ? go.AddComponent<SlowMissleBullet>() : go.AddComponent<MissleBullet>();
		bullet.speed = 40f;
		return go;
	}
	#endregion

	#region enemies
	/// <summary>The body an enemy's states drive: motor, rigidbody, collider, health, clips.</summary>
	private GameObject Body(string szName, float fSize, out NewAI ai)
	{
		GameObject go = Prefab(szName);
		go.layer = ZombieGameController.m_iMobLayer;
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<FreeMovementMotor>();
		Box(go, new Vector3(fSize, 3f, fSize), false);
		go.AddComponent<Health>();
		Animation anim = go.AddComponent<Animation>();
		anim.AddClip(Clip("run", 1f, true), "run");
		anim.AddClip(Clip("attack", 0.5f, false), "attack");
		anim.AddClip(Clip("hurt", 0.3f, false), "hurt");
		anim.AddClip(Clip("hit", 0.5f, false), "hit");
		anim.AddClip(Clip("appear", 1f, false), "appear");
		anim.AddClip(Clip("defense", 3f, false), "defense");
		anim.AddClip(Clip("support", 1f, false), "support");
		ai = go.AddComponent<NewAI>();
		return go;
	}

	/// <summary>A clip of a length, as an imported model carries (the stand-in makes them).</summary>
	private static AnimationClip Clip(string szName, float fLength, bool bLoop)
	{
		MethodInfo make = typeof(AnimationClip).GetMethod("FromLength", BindingFlags.NonPublic | BindingFlags.Static);
		return (AnimationClip)make.Invoke(null, new object[] { szName, fLength, bLoop });
	}

	private static T State<T>(GameObject goBody, NewAI ai, string szName) where T : NewAIState
	{
		GameObject go = Child(szName, goBody, Vector3.zero);
		T state = go.AddComponent<T>();
		state.enabled = false;
		// States with a private ai take their body's (the parent's) on Awake.
		FieldInfo field = typeof(T).GetField("ai");
		if (field != null)
		{
			field.SetValue(state, ai);
		}
		return state;
	}

	/// <summary>The first state starts on a spawn, iEndState once the game ends; the body's health
	/// signals (OnDamage, OnDead) reach the receiving state.</summary>
	private static void Wire(NewAI ai, NewAIState[] arStates, int iEndState, NewAIState receiver)
	{
		ai.m_states = arStates;
		ai.m_iActiveState = 0;
		ai.m_iEndState = iEndState;
		Health health = ai.GetComponent<Health>();
		health.damageSignals = Signal(receiver.gameObject, "OnDamage");
		health.dieSignals = Signal(receiver.gameObject, "OnDead");
	}

	/// <summary>A zombie that chases and bites (state 0), stands by once the game ends (1) and
	/// runs off after a bite (2); its health signals reach the chase state.</summary>
	private GameObject EnemyPrefab(string szName, float fSize)
	{
		NewAI ai;
		GameObject go = Body(szName, fSize, out ai);
		NewAIState_Normal_Move move = State<NewAIState_Normal_Move>(go, ai, "move");
		move.m_iNextState = 2;
		Wire(ai, new NewAIState[] { move, State<NewAIState_Normal_Idle>(go, ai, "idle"), State<NewAIState_Straight_Leave>(go, ai, "leave") }, 1, move);
		return go;
	}

	/// <summary>The boss: appears (0), trails and claws with a weak spot (1), flinches when the
	/// weak spot breaks (2) and trails once the game ends (3).</summary>
	private GameObject BossPrefab()
	{
		NewAI ai;
		GameObject go = Body("boss", 5f, out ai);
		// The states that keep their own speed take the prefab's, as fast as the table's boss.
		go.GetComponent<FreeMovementMotor>().walkingSpeed = 30f;
		NewAIState_Boss_Appear appear = State<NewAIState_Boss_Appear>(go, ai, "appear");
		appear.m_iNextState = 1;
		NewAIState_Boss_Move move = State<NewAIState_Boss_Move>(go, ai, "move");
		move.iAttackCount = 2;
		move.m_szDefenseAnime = "defense";
		move.m_iNextStage = 1;
		move.m_goWeakness = Weakness(go, move);
		NewAIState_Boss_Hurt hurt = State<NewAIState_Boss_Hurt>(go, ai, "hurt");
		hurt.m_iNextStage = 1;
		Wire(ai, new NewAIState[] { appear, move, hurt, State<NewAIState_Boss_Idle>(go, ai, "idle") }, 3, move);
		return go;
	}

	/// <summary>A weak spot in front of the body; its death tells the state that shows it.</summary>
	private static GameObject Weakness(GameObject goBody, NewAIState state)
	{
		GameObject goWeak = Child("weakness", goBody, new Vector3(0f, 1f, 2f));
		goWeak.layer = ZombieGameController.m_iMobLayer;
		Box(goWeak, Vector3.one, false);
		goWeak.AddComponent<Health>().dieSignals = Signal(state.gameObject, "OnWeaknessDead");
		return goWeak;
	}

	/// <summary>An enemy that starts in TFirst and goes on to TNext (1), standing by once the game
	/// ends (2); its health signals reach state iReceiver. A hider then chases, a thrower throws
	/// on the move; they take the mob bullet and stand by after a bite.</summary>
	private GameObject Kind<TFirst, TNext>(string szName, int iReceiver) where TFirst : NewAIState where TNext : NewAIState
	{
		NewAI ai;
		GameObject go = Body(szName, 2f, out ai);
		NewAIState[] arStates = { State<TFirst>(go, ai, "first"), State<TNext>(go, ai, "next"), State<NewAIState_Normal_Idle>(go, ai, "idle") };
		foreach (NewAIState state in arStates)
		{
			FieldInfo next = state.GetType().GetField("m_iNextState");
			if (next != null)
			{
				next.SetValue(state, state == arStates[0] ? 1 : 2);
			}
			FieldInfo bullet = state.GetType().GetField("bulletPrefab");
			if (bullet != null)
			{
				bullet.SetValue(state, MobBullet);
			}
		}
		Wire(ai, arStates, 2, arStates[iReceiver]);
		return go;
	}

	/// <summary>The second boss's states: rise (0) then call two minions (1), flinch (2), teleport
	/// with a weak spot and claw (3), shockwave with minions (4), evade with a weak spot (5),
	/// recover (6), a random one of shockwave and evade (7), stand by once the game ends (8). Its
	/// health signals reach the flinch; the weak spots' deaths lead to 2 and 4.</summary>
	private GameObject Boss2Prefab()
	{
		NewAI ai;
		GameObject go = Body("boss2", 5f, out ai);
		go.GetComponent<FreeMovementMotor>().walkingSpeed = 30f;
		string[] arszMinions = { "0\t1\t0.2\t0\t20\t30\t45\t10\t5\t0", "0\t2\t0.8\t0\t20\t40\t45\t10\t5\t0" };
		NewAIState_Boss_Rise rise = State<NewAIState_Boss_Rise>(go, ai, "rise");
		rise.iNextState = 1;
		NewAIState_Boss_CallMinion call = State<NewAIState_Boss_CallMinion>(go, ai, "call");
		call.iNextState = 3;
		call.iMobCount = 2;
		call.m_arszMinionData = arszMinions;
		NewAIState_Boss_TeleportMove tele = State<NewAIState_Boss_TeleportMove>(go, ai, "teleport");
		tele.m_mobGO = Child("model", go, Vector3.zero);
		tele.m_goWeakness = Weakness(go, tele);
		tele.iAttackCount = 2;
		tele.m_iNextStage = 5;
		NewAIState_Boss_Shockwave wave = State<NewAIState_Boss_Shockwave>(go, ai, "shockwave");
		wave.iNextState = 5;
		wave.m_arszMinionData = arszMinions;
		NewAIState_Boss_Evade evade = State<NewAIState_Boss_Evade>(go, ai, "evade");
		evade.m_goWeakness = Weakness(go, evade);
		NewAIState_Boss_Recover recover = State<NewAIState_Boss_Recover>(go, ai, "recover");
		recover.m_iNextState = 5;
		NewAIState_Boss_RandomState random = State<NewAIState_Boss_RandomState>(go, ai, "random");
		random.m_ariNextState = new int[] { 4, 5 };
		NewAIState_Boss_Hurt hurt = State<NewAIState_Boss_Hurt>(go, ai, "hurt");
		hurt.m_iNextStage = 3;
		Wire(ai, new NewAIState[] { rise, call, hurt, tele, wave, evade, recover, random, State<NewAIState_Boss_Idle>(go, ai, "idle") }, 8, hurt);
		return go;
	}
	#endregion
}
