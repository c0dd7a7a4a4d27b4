using System;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	/// <summary>
	/// The scripted events of the levels that hold them. The prologue is its tutorial chain; the insane demo opens with
	/// a camera pan and ends in the survival finale; the farm's levels keep chickens that die when the level is cleared;
	/// the last level brings in the scientist once all friends are saved.
	/// </summary>
	private static void LevelEvents(int env, int level, bool demo)
	{
		if (env == 0) PrologueEvents();
		else if (demo) DemoEvents();
		else
		{
			if (env == 1) Chickens();
			if (env == PlayerPrefsManager.MAX_ENV && level == PlayerPrefsManager.LEVELS_PER_ENV) ScientistFinale();
		}
	}

	/// <summary>A chain of events: a ScriptedEventCounter over the numbered children "0", "1", ... in that order.</summary>
	private static GameObject Chain(string name, params Func<Transform, EventBase>[] steps)
	{
		GameObject chain = Obj(name);
		Add<ScriptedEventCounter>(chain);
		for (int i = 0; i < steps.Length; i++) steps[i](Obj(i.ToString(), chain.transform).transform);
		return chain;
	}

	/// <summary>One event of a chain, with its inspector values.</summary>
	private static Func<Transform, EventBase> Step<T>(Action<T> init = null) where T : EventBase
	{
		return t => Add<T>(t.gameObject, init);
	}

	/// <summary>The blinking click pointers of the tutorial (its hint boxes and speech bubbles come with the round).</summary>
	private static void Hints()
	{
		GameObject pointer = Engine.NewPrefab("Mouse Click Hint");
		Add<GUIStaticSprite>(pointer, s => { s._rect = new Rect(0, 0, 75, 75); s.image = Tex("Click Hint Ring", 75, 75); });
		Add<GUIAnimatedSprite>(pointer, s =>
		{
			s._rect = new Rect(0, 0, 50, 50);
			s.packedSpritesSheet = Tex("Click Hint Hand", 100, 50);
			s.spriteWidth = s.spriteHeight = 50;
			s.numberOfColumn = s.numberOfFrames = 2;
			s.fps = 4;
			s.animate = true;
		});
		Add<MouseClickHintManager>(Obj("Mouse Click Hint Manager"), m => m.mouseClickHintPrefab = pointer);
	}

	/// <summary>A character's named sprite animations ("idle", "alert"), played by name through a SpriteAnimator.</summary>
	private static void Poses(Transform character)
	{
		Transform sprite = Obj("Sprite", character).transform;
		Add<SpriteAnimator>(sprite.gameObject);
		Sprite("idle", sprite, 0f, 0.5f, 0f, true);
		Sprite("alert", sprite, 0f, 0.5f, 0f, true);
	}

	/// <summary>A friend standing in the field; its HP bar is not pointed at (the events hide it), so a click on it reaches its own collider.</summary>
	private static GameObject FieldFriend(Friend.Type type, float x, float z)
	{
		GameObject friend = (GameObject)Object.Instantiate(FriendPrefab(type).gameObject);
		friend.name = type.ToString();
		friend.transform.position = new Vector3(x, 0f, z);
		friend.transform.Find("HP Sensor").gameObject.layer = Physics.IgnoreRaycastLayer;
		Poses(friend.transform);
		return friend;
	}

	/// <summary>
	/// The scientist, waiting out of sight until an event wakes him: an enemy that the monster must not let near, of
	/// that strength (hit points twice as many). Beating him clears the level (EnemyManager): the last level's end.
	/// </summary>
	private static Enemy Scientist(Vector3 at, int strength)
	{
		GameObject scientist = (GameObject)Object.Instantiate(EnemyPrefab(Enemy.Type.Space_Scientist, false, strength).gameObject);
		scientist.name = "Scientist";
		scientist.transform.position = at;
		scientist.active = false;
		return scientist.GetComponent<Enemy>();
	}

	/// <summary>
	/// The scientist's UFOs, waiting off the right of the field: the big one, then the small ones; aerial enemies that
	/// drop nothing, which fly off to the side they are told and go.
	/// </summary>
	private static GameObject[] ScientistUfos(int small)
	{
		GameObject[] ufos = new GameObject[1 + small];
		for (int i = 0; i < ufos.Length; i++)
		{
			ufos[i] = Plane(i == 0 ? "Scientist UFO" : "Small UFO " + i, null, 15f, 2f, i == 0 ? 3f : 0.5f);
			Add<AerialEnemy>(ufos[i]);
		}
		return ufos;
	}

	/// <summary>
	/// The prologue. The UFO comes down (the puzzle camera starts below it, and stops 4.5 lower than in the other levels,
	/// so the board shows 421.875 pixels higher) and drops the monster left of the field; the cow and the cat wait in the field and each gives a lesson: the cow the puzzle
	/// (the board opens, a bomber hits the monster, crashes refill its energy), the cat the battle (a building is
	/// beaten to free a friend). Then one more crash, the portal, the interrupted teleport, the scientist, the friends
	/// taken away and the survival finale, which leads to the intro movie. The evil flower, whose enemies come out before
	/// the game goes back to the main menu, is the chain's old ending: it follows the finale, which leaves the level first.
	/// </summary>
	private static void PrologueEvents()
	{
		Hints();
		GameObject.Find("Puzzle Camera").transform.position = new Vector3(PuzzleX, -16f, -10f);
		// the stash shows as much higher, and its hint arrows beside it
		GameObject.Find("Puzzle/Puzzle UFO/Puzzle Stash").GetComponent<PuzzleStash>()._rect.y -= 421.875f;
		// the landing, where the UFO drops the monster: floor left of the ground and in front of it, the kerbs round both
		Transform stage = GameObject.Find("Stage").transform;
		GameObject landing = Obj("Landing", stage);
		landing.tag = "Stage";
		Box(landing, 12.25f, 1f, 7f, -1.875f, -0.5f, 1f);
		Edges(stage, -8f, -2.5f);
		// the freed friends' HP bars are not pointed at either, so that a click on one reaches the friend
		foreach (Friend prefab in GameObject.Find("Managers/Friend Manager").GetComponent<FriendManager>().prefabs)
		{
			prefab.transform.Find("HP Sensor").gameObject.layer = Physics.IgnoreRaycastLayer;
		}

		FirstTutorial();
		GameObject monster = GameObject.FindWithTag("Monster");
		Poses(monster.transform);
		GameObject cow = FieldFriend(Friend.Type.Cow, -0.5f, 0.5f), cat = FieldFriend(Friend.Type.Cat, 1.5f, 0.5f);
		PortalMonster portal = GameObject.Find("Portal Monster").GetComponent<PortalMonster>();
		Vector3 puzzleSpot = new Vector3(-2.5f, 0f, 0.5f);
		Transform buildings = GameObject.Find("Entities/Buildings").transform;

		// the puzzle lesson: a bomber passes over the monster's spot under the UFO
		Transform bombTarget = Obj("Bomb Target", null, puzzleSpot.x, puzzleSpot.y, puzzleSpot.z).transform;
		GameObject bomber = Plane("Bomber", null, 6f, 4f, puzzleSpot.z);
		Add<MoveLeftRight>(bomber, m => { m.jumpHeight = 0f; m.moveSpeed = -4f; m.minDistance = m.maxDistance = 1000f; });
		bomber.active = false;
		GameObject bomb = Engine.NewPrefab("Bomb");
		bomb.layer = Physics.IgnoreRaycastLayer;
		Plane("Sprite", bomb.transform);
		Box(bomb, 0.4f, 0.4f, 0.4f, trigger: true);
		Add<Rigidbody>(bomb, r => { r.isKinematic = true; r.useGravity = false; });
		VerticalBombEnemy bombEnemy = Add<VerticalBombEnemy>(bomb, b => { b.attackDamage = 2; b.fallSpeed = 4f; });
		GameObject spaceship = Chain("Tutorial Spaceship",
			Step<EventStartPuzzle>(),
			Step<EventDropBomb>(e => { e.bombPrefab = bombEnemy; e.target = bombTarget; e.fakeBomber = bomber; }),
			Step<EventHealthBar>(e => e.textKey = "TUT_PUZZLE_ENERGY"),
			Step<EventEndPuzzle>());
		spaceship.active = false;

		// the battle lesson: the cat shows the first building, which a spinning portal brings in
		Transform target = buildings.Find("Building 1");
		GameObject spin = Obj("Tutorial Portal", null, target.position.x, 0.05f, target.position.z - 1.2f);
		Add<SpinTransition>(Plane("Swirl", spin.transform));
		spin.active = false;
		Add<TutorialFriendHutManager>(Obj("Friend Hut", null, -3.8f, 0f, 4f), h => h.hut = h.transform);
		GameObject battle = Chain("Tutorial Battlefield",
			Step<EventFriendDialog>(e => { e.friend = cat; e.textKey = "TUT_BATTLE_1"; e.delayBeforeTalk = 0.5f; e.duration = 2f; }),
			Step<EventAttackBuilding>(e =>
			{
				e.friend1 = cat;
				e.friend2 = monster;
				e.catDestPoint = Obj("Cat Destination", null, 0.5f, 0f, 1.5f).transform;
				e.monsterDestPoint = Obj("Monster Destination", null, -1f, 0f, 1.5f).transform;
				e.targetBuilding = target.GetComponent<Building>();
				e.targetBuilding2 = e.targetBuilding3 = buildings.Find("Building 2").GetComponent<Building>();
				e.portal = spin.transform;
				e.textKey = new[] { "TUT_BATTLE_2", "TUT_BATTLE_3", "TUT_BATTLE_4", "TUT_BATTLE_4" };
			}),
			Step<EventEndBattlefield>());
		battle.active = false;

		// the finale: the scientist and his UFOs, and the enemies' waves (the field's spawner first)
		GameObject[] ufos = ScientistUfos(2);
		Enemy scientist = Scientist(new Vector3(15f, 2f, 2f), SurvivalStrength);
		EnemySpawnPoint wave1 = GameObject.Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>();
		EnemySpawnPoint wave2 = Add<EnemySpawnPoint>(Obj("Enemy Spawner 2", wave1.transform.parent, 4f, 0f, 0.7f), s =>
		{
			s.enemyType = Enemy.Type.Town_Tractor;
			s.spawnInterval = 8f;
			s.waveInterval = 20f;
			s.maxGroupCount = 2;
		});
		wave1.enabled = wave2.enabled = false;
		GameObject plane = Effect("Crop Duster");
		FlyByObject wave3 = Add<FlyByObject>(Obj("Fly-by"), f =>
		{
			f.flyingObjectPrefab = plane;
			f.minStartPosition = new Vector3(-10f, 6f, 3f);
			f.maxStartPosition = new Vector3(10f, 7f, 4f);
			f.minSpeed = 0.06f;   // units a 50th of a second: 3 to 5 a second, some 5 seconds across
			f.maxSpeed = 0.1f;
			f.flightDirection = FlyByObject.Direction.Right;
			f.minWaitDelay = 5f;
			f.maxWaitDelay = 10f;
		});
		wave3.enabled = false;
		MainGame round = GameObject.Find("Main Game").GetComponent<MainGame>();

		GameObject events = Chain("Scripted Events",
			Step<EventInit>(),
			Step<EventUFODrop>(e =>
			{
				e.waitBeforeUfoDescend = 0.5f;
				e.ufoDescendSpeedMultiplier = 0.5f;
				e.waitBeforeDroppingMonster = 1f;
				e.waitBeforeMonsterGetsUp = 1f;
				e.waitBeforeFriendChangeEmoticon = 1f;
				e.monsterFall = Clip("Monster Fall");
			}),
			Step<EventWaitForDecision>(e => { e.cow = cow; e.cat = cat; e.startPosForPuzzle = puzzleSpot; }),
			Step<EventPuzzleMatch3>(e =>
			{
				e.friend1 = cow;
				e.friend2 = cat;
				e.monster = monster;
				e.textKey = new[] { "", "TUT_MATCH3_1", "TUT_MATCH3_2", "TUT_MATCH3_3", "TUT_MATCH3_4" };
			}),
			Step<EventOpenPortal>(e => { e.portal = portal; e.cow = cow; e.cat = cat; }),
			Step<EventInterrupted>(e =>
			{
				e.WaitBeforeInterrupt = 1f;
				e.WaitBeforeMove = 0.5f;
				e.WaitBeforeEnd = 1f;
				e.portal = portal;
				e.moveToPosition = new[] { new Vector3(-1.5f, 0f, 1.5f) };
				e.bossMusic = Clip("Music Boss", 60f);
			}),
			Step<EventScientistEntry>(e =>
			{
				e.ufo = ufos;
				e.scientist = scientist.gameObject;
				e.cow = cow;
				e.cat = cat;
				e.ufoSpeedMultiplier = 0.5f;
				e.scientistLaugh = Clip("Scientist Laugh");
			}),
			Step<EventFriendsExit>(e =>
			{
				e.mainUfo = ufos[0];
				e.ufo = new[] { ufos[1], ufos[2] };
				e.monsterFriend = new[] { cow, cat };
				e.friendCryForHelp = new[] { Clip("Cow Cry"), Clip("Cat Cry") };
				e.ufoSpeedMultiplier = 0.5f;
				e.monsterFriendSpeedMultiplier = 1f;
				e.waitBeforeEnd = 1f;
			}),
			Survival(round, scientist, wave1, wave2, new[] { wave3 }),
			Step<EventEvilFlower>(e =>
			{
				e.evilFlower = Plane("Evil Flower", null, 2.6f, 0f, 4.6f);
				BuildingObject("Evil Flower Building", null, new Vector2(2.6f, 4.6f), Building.Droppable.Token, Friend.Type.Cow, Enemy.Type.Town_Farmer);
				e.evilFlowerReplacement = GameObject.Find("Evil Flower Building").GetComponent<Building>();
				e.evilFlowerReplacement.gameObject.active = false;
				e.numberOfEnemies = 3;
				e.explosionPrefab = OneShot("Flower Explosion");
				e.cutsceneMusic = Clip("Music Cutscene", 10f);
			}));
		Add<ScriptedEventManager>(events, m => { m.tutorialSpaceship = spaceship; m.tutorialBattlefield = battle; });
	}

	/// <summary>
	/// The first tutorial: once the round is set up a welcome popup, centred at y 460 where an error popup stops
	/// (OK closes it); the first blue crash brings a two-page popup on the ability meter (centred, at y 655, its
	/// button at (1230, 782)) with an arrow, the first dropped token one on tokens (Next, then OK).
	/// </summary>
	private static void FirstTutorial()
	{
		GameObject tutorial = Obj("First Tutorial");
		GameObject popup = Engine.NewPrefab("Tutorial Popup");
		PopUpDialog dialog = Add<PopUpDialog>(popup, d =>
		{
			d._rect = new Rect(0, 0, 750, 172);
			d.cardBox = Tex("Tutorial Card", 750, 172);
			d.textRect = new Rect(19, 16, 712, 75);
			d.textStyle = new GUIStyle();
			d.buttonNext = Button("Button Next", popup.transform, 560, 96, 170, 62, "OK");
		});
		GameObject arrow = Engine.NewPrefab("Tutorial Arrow");
		GUIAnimatedSprite pointing = Add<GUIAnimatedSprite>(arrow, a =>
		{
			a._rect = new Rect(0, 0, 75, 75);
			a.packedSpritesSheet = Tex("Tutorial Arrow", 150, 75);
			a.spriteWidth = a.spriteHeight = 75;
			a.numberOfColumn = a.numberOfFrames = 2;
			a.fps = 4;
		});
		Add<TutorialLevel1>(tutorial, t => { t.popUpPrefab = dialog; t.arrowPointingPrefab = pointing; });
		ErrorPopup intro = ErrorPopup(), message = ErrorPopup();
		intro._rect.y = message._rect.y = 460;
		intro.msgError.text = "Welcome! Your friends need you. Get ready...";
		Add<TutorialBase>(tutorial, t =>
		{
			t.introPopup = intro;
			t.messagePopup = message;
			t.arrowPointingPrefab = Add<GUIAnimatedSprite>(Obj("Tutorial Base Arrow", tutorial.transform), a =>
			{
				a._rect = new Rect(0, 0, 75, 75);
				a.packedSpritesSheet = Tex("Tutorial Arrow", 75, 75);
			});
		});
	}

	/// <summary>The round's timer (the round's own where it has one).</summary>
	private static GameTimer RoundTimer()
	{
		GameTimer timer = (GameTimer)Object.FindObjectOfType(typeof(GameTimer));
		return timer != null ? timer : Add<GameTimer>(Obj("Game Timer"), t =>
		{
			t.m_rect = new Rect(1695, 94, 195, 50);
			t.m_timerDisplay = Tex("Timer", 195, 50);
			t.m_style = new GUIStyle();
		});
	}

	/// <summary>The insane demo: the camera pans over the field, the monster is stopped, the scientist comes and the survival finale follows, which leads to the loading screen.</summary>
	private static void DemoEvents()
	{
		GameObject camera = GameObject.FindWithTag("MainCamera");
		Vector3 home = camera.transform.position;
		Add<PositionAnimator>(camera, a => { a.fromPosition = home + new Vector3(6f, 0f, 0f); a.toPosition = home; });
		GameObject[] ufos = ScientistUfos(0);
		Enemy scientist = Scientist(new Vector3(15f, 2f, 2f), SurvivalStrength);
		EnemySpawnPoint wave1 = GameObject.Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>();
		EnemySpawnPoint wave2 = GameObject.Find("Entities/Enemies/Enemy Spawner 2").GetComponent<EnemySpawnPoint>();
		wave1.enabled = wave2.enabled = false;
		MainGame round = GameObject.Find("Main Game").GetComponent<MainGame>();
		GameObject events = Chain("Scripted Events",
			Step<EventPanCamera>(e => e.duration = 2f),
			Step<EventInterrupted>(e =>
			{
				e.WaitBeforeInterrupt = 1f;
				e.WaitBeforeMove = 0.5f;
				e.WaitBeforeEnd = 1f;
				e.moveToPosition = new[] { new Vector3(-1f, 0f, 1.5f) };
				e.bossMusic = Clip("Music Boss", 60f);
			}),
			Step<EventScientistEntry>(e =>
			{
				e.ufo = ufos;
				e.scientist = scientist.gameObject;
				e.ufoSpeedMultiplier = 0.5f;
				e.scientistLaugh = Clip("Scientist Laugh");
			}),
			Survival(round, scientist, wave1, wave2, new FlyByObject[0]));
		Add<ScriptedEventManager>(events);
	}

	/// <summary>
	/// The strength of the survival finale's scientist: 20000 hit points, which the monster's blows (a hit point each
	/// 0.6 s) take over three hours to wear down, so that the survival runs until the monster's energy is out.
	/// </summary>
	private const int SurvivalStrength = 10000;

	/// <summary>The survival finale: the round's countdown, then the enemy waves, timed by the round's timer.</summary>
	private static Func<Transform, EventBase> Survival(MainGame round, Enemy scientist, EnemySpawnPoint wave1, EnemySpawnPoint wave2, FlyByObject[] wave3)
	{
		return Step<EventReleaseEnemies>(e =>
		{
			Add<AudioSource>(e.gameObject);
			e.textFriendsToSave = round.textFriendsToSave;
			e.countdownDigit = round.countdownDigit;
			e.scientist = scientist;
			e.waitBeforeFade = 2f;
			e.enemyWave1 = new[] { wave1 };
			e.enemyWave2 = new[] { wave2 };
			e.enemyWave3 = wave3;
			e.sfxCount = Clip("Count");
			e.gameTimer = RoundTimer();
		});
	}

	/// <summary>The farm's chickens: a coop that lets out Town_Chicken enemies, and their death cry when the level is cleared.</summary>
	private static void Chickens()
	{
		Enemy chicken = EnemyPrefab(Enemy.Type.Town_Chicken, false, 1);
		Add<Chicken>(chicken.gameObject);
		EnemyManager manager = GameObject.Find("Managers/Enemy Manager").GetComponent<EnemyManager>();
		Enemy[] prefabs = manager.prefabs;
		Array.Resize(ref prefabs, prefabs.Length + 1);
		prefabs[prefabs.Length - 1] = chicken;
		manager.prefabs = prefabs;
		GameObject coop = Obj("Chicken Coop", GameObject.Find("Entities/Enemies").transform, 4f, 0f, 3.5f);
		coop.tag = "EnemySpawner";
		Add<EnemySpawnPoint>(coop, s => { s.enemyType = Enemy.Type.Town_Chicken; s.spawnInterval = 3f; s.waveInterval = 20f; s.maxGroupCount = 2; });
		GameObject cry = Obj("Chicken Cry");
		Add<AudioSource>(cry);
		Add<ChickenDeathOnClear>(cry, c => c.sfxDie = Clip("Chicken Die"));
	}

	/// <summary>The last level's finale: once all friends are saved, the scientist comes in his UFO, which flies away, and the enemies' spawners wake.</summary>
	private static void ScientistFinale()
	{
		GameObject[] ufos = ScientistUfos(0);
		Enemy scientist = Scientist(new Vector3(15f, 2f, 2f), 5);
		Add<EventScientistEntryFinale>(Obj("Scientist Finale"), e =>
		{
			e.ufo = ufos;
			e.scientist = scientist.gameObject;
			e.ufoSpeedMultiplier = 0.5f;
			e.scientistLaugh = Clip("Scientist Laugh");
		});
	}
}
