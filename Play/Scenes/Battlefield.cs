using UnityEngine;

public static partial class Scenes
{
	/// <summary>The enemies of each environment (0 is the prologue's farm): a soldier, a vehicle that leaves a wreck, and what an aerial carrier drops (none on the farm).</summary>
	private static readonly Enemy.Type[][] ourEnemies =
	{
		new[] { Enemy.Type.Town_Farmer, Enemy.Type.Town_Tractor },
		new[] { Enemy.Type.Town_Farmer, Enemy.Type.Town_Tractor },
		new[] { Enemy.Type.City_Police, Enemy.Type.City_PoliceCar, Enemy.Type.City_SWAT },
		new[] { Enemy.Type.Space_Alien, Enemy.Type.Space_Robot, Enemy.Type.Space_Astronaut },
	};

	/// <summary>The friends waiting in the buildings of each environment.</summary>
	private static readonly Friend.Type[][] ourFriends =
	{
		new[] { Friend.Type.Cow, Friend.Type.Cat },
		new[] { Friend.Type.Cow, Friend.Type.Cat },
		new[] { Friend.Type.Cat, Friend.Type.Monkey },
		new[] { Friend.Type.Monkey, Friend.Type.Bear },
	};

	/// <summary>The building places (x, z), left to right along the back of the ground, the last one in front.</summary>
	private static readonly Vector2[] ourBuildingPlaces = { new Vector2(-1.2f, 3.5f), new Vector2(0.8f, 3.5f), new Vector2(2.8f, 3.5f), new Vector2(3.2f, 1.2f) };

	/// <summary>
	/// The battlefield of a level, seen by the main camera on the right of the screen (x from 900): an orthographic
	/// view looking down 30 degrees, 100 pixels a world unit. The ground is 8.5 wide (x -4.25 to 4.25) and 5 deep
	/// (z -0.5 to 4.5), its top at y 0, kerbs round it (in the prologue round its landing too); a ground point
	/// (x, 0, z) is at (1410 + 100 x, 1133 - 50 z) on the screen, a point h above it 86.6 h higher.
	/// The monster starts at the left, with the portal at its left and the portal monster behind that; the buildings stand at the
	/// back (friends, tokens, enemy groups), the enemies come from the right, and the house, the cow and the tree
	/// stand behind the ground.
	/// </summary>
	private static void Battlefield(int env, int level, bool demo, Transform managers)
	{
		GameObject mainCamera = MainCamera(0f, 15f, -15.3205f);
		mainCamera.transform.rotation = Quaternion.Euler(new Vector3(30f, 0f, 0f));
		Camera camera = mainCamera.GetComponent<Camera>();
		camera.orthographic = true;
		// The orthographic size is half the view's height in world units, so the 1200 pixel screen
		// spans 12 units, which gives 100 pixels a unit.
		camera.orthographicSize = 6f;
		// The view starts at PuzzleViewWidth of the screen's width, which leaves the left part to
		// the puzzle.
		camera.rect = new Rect(PuzzleViewWidth, 0f, 1f - PuzzleViewWidth, 1f);
		camera.cullingMask = ~(1 << EdgeLayer);   // the kerbs are not drawn, so they take no clicks

		GameObject stage = Obj("Stage");
		// Movement is kept within x -4 to 4, inside the ground's 4.25 half width.
		Add<StageManager>(stage, s => { s.xMin = -4f; s.xMax = 4f; });
		GameObject ground = Obj("Ground", stage.transform);
		ground.tag = "Stage";
		// The box is 1 high with its centre at y -0.5, so its top lies at y 0. It is 5 deep around
		// z 2, which gives z -0.5 to 4.5.
		Box(ground, 8.5f, 1f, 5f, 0f, -0.5f, 2f);
		// Only the prologue (env 0) gets no kerbs here.
		if (env != 0) Edges(stage.transform, -4.25f, -0.5f);

		Enemy.Type[] enemyTypes = ourEnemies[env];
		Friend.Type[] friendTypes = ourFriends[env];
		// The prologue, with level 0, is never a boss level.
		bool boss = level == PlayerPrefsManager.LEVELS_PER_ENV;
		// the buildings: friends first, then tokens, then an enemy group; the prologue has only its two friends
		Building.Droppable[] drops = env == 0 ? new[] { Building.Droppable.Friend, Building.Droppable.Friend }
			: boss ? new[] { Building.Droppable.Friend, Building.Droppable.Enemy, Building.Droppable.Token, Building.Droppable.Friend }
			: level == 1 ? new[] { Building.Droppable.Friend, Building.Droppable.Token, Building.Droppable.Friend }
			: new[] { Building.Droppable.Friend, Building.Droppable.Token, Building.Droppable.Enemy, Building.Droppable.Friend };

		// managers
		Enemy[] enemyPrefabs = new Enemy[enemyTypes.Length];
		// The second type of each row in ourEnemies is the vehicle. Strength 2 doubles hit points:
		// a soldier goes from 2 to 4 and a vehicle from 4 to 8.
		for (int i = 0; i < enemyTypes.Length; i++) enemyPrefabs[i] = EnemyPrefab(enemyTypes[i], i == 1, boss || demo ? 2 : 1);
		GameObject enemyManager = Obj("Enemy Manager", managers);
		Add<AudioSource>(enemyManager);
		Add<EnemyManager>(enemyManager, m => m.prefabs = (Enemy[])enemyPrefabs.Clone());
		GameObject friendManager = Obj("Friend Manager", managers);
		Add<AudioSource>(friendManager);
		Friend[] friendPrefabs = new Friend[friendTypes.Length];
		for (int i = 0; i < friendTypes.Length; i++) friendPrefabs[i] = FriendPrefab(friendTypes[i]);
		Add<FriendManager>(friendManager, m => m.prefabs = friendPrefabs);
		Token[] tokens = new Token[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject token = Effect("Token " + (Token.Type)i);
			token.tag = "Token";
			// Ignore Raycast is outside the control mask, so clicks go through a token to what
			// lies behind it.
			token.layer = Physics.IgnoreRaycastLayer;
			Box(token, 2.4f, 3f, 2.4f, trigger: true);
			// The loop variable is copied because every lambda would otherwise share the one i,
			// which ends at 4.
			Token.Type type = (Token.Type)i;
			tokens[i] = Add<Token>(token, t => t.type = type);
		}
		Add<TokenManager>(Obj("Token Manager", managers), m => m.prefabs = tokens);
		Add<BulletManager>(Obj("Bullet Manager", managers), m =>
		{
			m.bulletPrefab1 = BulletPrefab("Bullet Dot", Bullet.Type.Dot);
			m.bulletPrefab2 = BulletPrefab("Bullet Water", Bullet.Type.Water);
			m.MaxBullet1 = m.MaxBullet2 = 5;
		});
		Add<BoosterEffectManager>(Obj("Booster Effect Manager", managers), m => m.boosterPrefabs = BoosterPrefabs());
		GameObject control = Obj("Control Manager", managers);
		Add<ControlManager>(control, c =>
		{
			c.attackIndicator = Hidden(Sprite("Attack Indicator"));
			c.positionIndicator = Hidden(Sprite("Position Indicator"));
			// Bit 1 is the Default layer, where the ground lies. The Monster, Friend and Edge
			// layers are left out, so clicks never stop on them.
			c.mask = 1 | (1 << EnemyLayer) | (1 << BuildingLayer) | (1 << PortalLayer);
		});
		GameObject highlight = Plane("Highlight", control.transform);
		highlight.tag = "Highlight";
		Add<Highlight>(highlight);
		GameObject counter = Obj("Friends Saved Counter");
		counter.tag = "FriendCounter";
		Add<FriendsSavedCounter>(counter, f =>
		{
			// The counter runs from x 1695 to 1890 on the 1920 wide screen, which leaves a 30
			// pixel margin on the right.
			f.rect = new Rect(1695, 25, 195, 62);
			f.background = Tex("Friends Saved", 195, 62);
			f.style = new GUIStyle();
		});

		Monster(-1.8f, 1.2f);
		// The portal gets one use per friend building, which is 2 in every layout above.
		Portal(System.Array.FindAll(drops, d => d == Building.Droppable.Friend).Length);

		// the entities: buildings and the enemies' spawners
		Transform entities = Obj("Entities").transform;
		Transform buildings = Obj("Buildings", entities).transform;
		int friend = 0;
		for (int i = 0; i < drops.Length; i++)
		{
			Building.Droppable drop = drops[i];
			// The type is taken before the count moves on, so the first friend building gets
			// friendTypes[0] and the second friendTypes[1]. Buildings that drop no friend are
			// handed the next type but do not use it.
			Friend.Type friendType = friendTypes[friend % friendTypes.Length];
			if (drop == Building.Droppable.Friend) friend++;
			// An enemy building always drops the soldier type, enemyTypes[0]. The drops can number
			// at most four, one for each entry in ourBuildingPlaces.
			BuildingObject("Building " + (i + 1), buildings, ourBuildingPlaces[i], drop, friendType, enemyTypes[0]);
		}
		Transform enemies = Obj("Enemies", entities).transform;
		int spawners = boss || demo ? 2 : 1;
		for (int i = 0; i < spawners; i++)
		{
			// The spawners stand at the right end of the stage (x 4), the first at z 2.2 and the
			// second at z 0.7.
			GameObject spawner = Obj("Enemy Spawner " + (i + 1), enemies, 4f, 0f, 2.2f - 1.5f * i);
			// the survival's waves (prologue, insane demo) wait for EventReleaseEnemies: no pause's end turns them on
			if (env != 0 && !demo) spawner.tag = "EnemySpawner";
			// The first spawner sends soldiers and the second vehicles.
			Enemy.Type type = enemyTypes[i % 2];
			Add<EnemySpawnPoint>(spawner, s => { s.enemyType = type; s.spawnInterval = 8f; s.waveInterval = 20f; s.maxGroupCount = 2; });
		}
		// Only rows with a third type, which here are the city and space rows, get a carrier.
		if (enemyTypes.Length > 2)
		{
			// an aerial carrier that drops more enemies as it flies to and fro over the ground
			GameObject carrier = Plane("Aerial Carrier", null, -2f, 5f, 2f);
			Add<MoveLeftRight>(carrier, m => { m.moveSpeed = 1.5f; m.minDistance = 2f; m.maxDistance = 4f; m.stayTime = 1f; });
			Add<AerialEnemy>(carrier, a =>
			{
				// Dropped enemies have strength 1 even on a boss level.
				a.droppedEnemy = EnemyPrefab(enemyTypes[2], false, 1);
				a.maxDropped = 2;
				a.dropInterval = 10f;
				a.dropOffset = new Vector3(0f, -0.5f, 0f);
				a.minX = -4f;
				a.maxX = 4f;
			});
		}

		Scenery(env);
	}

	/// <summary>
	/// The stage's edges: low kerbs round its floor, from the left and front ends given to x 4.25 and z 4.5, that keep
	/// what walks there on it; clicks go through them.
	/// </summary>
	private static void Edges(Transform stage, float left, float front)
	{
		GameObject edges = Obj("Edges", stage);
		edges.layer = EdgeLayer;
		// With left -4.25 and front -0.5, the width is 8.5 and the depth 5, the full ground.
		float width = 4.25f - left, depth = 4.5f - front;
		// Each kerb is 0.2 thick and 0.5 high with its centre at y 0.25, so it stands from y 0 to
		// 0.5. Its centre sits 0.1 outside the ground's edge, so its inner face is flush with that
		// edge.
		Box(edges, 0.2f, 0.5f, depth, left - 0.1f, 0.25f, front + depth / 2f);
		Box(edges, 0.2f, 0.5f, depth, 4.35f, 0.25f, front + depth / 2f);
		Box(edges, width, 0.5f, 0.2f, left + width / 2f, 0.25f, front - 0.1f);
		Box(edges, width, 0.5f, 0.2f, left + width / 2f, 0.25f, 4.6f);
	}

	/// <summary>The monster: walks where the ground is clicked, attacks what is clicked, charged by the puzzle.</summary>
	private static void Monster(float x, float z)
	{
		GameObject monster = Obj("Monster", null, x, 0f, z);
		Transform m = monster.transform;
		monster.tag = "Monster";
		monster.layer = MonsterLayer;
		// A height of 2 with its centre at y 1 puts the controller's bottom on the ground at y 0.
		Add<CharacterController>(monster, c => { c.height = 2f; c.radius = 0.5f; c.center = new Vector3(0f, 1f, 0f); });
		Add<Platformer3DController>(monster, p => p.movement.walkSpeed = 3f);
		// Paths only go round the Building layer, which holds the building bodies and not their
		// zones.
		Add<PathFinding>(monster, p => { p.updateInterval = 0.2f; p.maxLoop = 5; p.margin = 0.6f; p.minDistance = 0.1f; p.mask = 1 << BuildingLayer; });
		Add<AudioSource>(monster);
		Add<Animation>(monster);
		Add<Renderer>(monster);
		GameObject waypoint = Engine.NewPrefab("Waypoint");
		Add<Monster>(monster, s =>
		{
			s.hitPoints = 100;
			s.attackLayerMask = (1 << EnemyLayer) | (1 << BuildingLayer) | (1 << PortalLayer);
			s.attackRange = 1f;
			s.attackDamage = 1;
			s.attackDelay = 0.6f;
			s.minDistanceThreshold = 0.15f;
			s.waypointPrefab = waypoint.transform;
			s.sfxAttackBuilding = new[] { Clip("Attack Building") };
			s.sfxAttackEnemy = new[] { Clip("Attack Enemy") };
			s.sfxAttackBooster = new[] { Clip("Attack Booster") };
		});
		Add<MonsterEnergy>(monster, e => { e.maxEnergy = 100; e.minEnergyBeforeWarning = 30; e.sfxHealthBar = Clip("Health Bar"); });
		Add<HitFeedback>(monster, h =>
		{
			h.hitFeedbackPrefab = Add<PlaneSpriteAnimator>(Effect("Hit Feedback"));
			h.monsterHitColor = Color.red;
		});
		Add<MonsterParticles>(monster, p =>
		{
			p.attackParticles = Effect("Attack Particles");
			p.speedParticles = Effect("Speed Particles");
			p.leftHand = Obj("Left Hand", m, -0.6f, 1.2f, 0f);
			p.rightHand = Obj("Right Hand", m, 0.6f, 1.2f, 0f);
			p.back = Obj("Back", m, 0f, 1.2f, 0.5f);
		});
		// The emoticon sits 0.4 above the controller's 2 high top.
		Emoticon(m, 2.4f);
		// the antenna's signal: a pulse on each crash, a pulse that goes on while the monster is in danger
		GameObject antenna = Plane("Antenna Signal", m, 0f, 2f, 0f);
		Add<PulsingSphere>(antenna);
		Add<AntennaSignal>(antenna, a => { a.energyColor = new Color(0f, 0.5f, 1f); a.dangerColor = Color.red; });
		// The emitter starts off.
		Add<ParticleEmitter>(Obj("Particles", m), e => e.emit = false);
		Obj("Left Foot", m, -0.3f, 0f, 0f).tag = "MonsterFoot";
		Obj("Right Foot", m, 0.3f, 0f, 0f).tag = "MonsterFoot";
		Obj("Core", m, 0f, 1f, 0f).tag = "MonsterCore";
	}

	/// <summary>The friends' emoticon over a character.</summary>
	private static FriendEmoticon Emoticon(Transform parent, float y)
	{
		return Add<FriendEmoticon>(Obj("Emoticon", parent, 0f, y, 0f), e =>
		{
			e.icons = new[] { Mat("Emoticon Lost"), Mat("Emoticon Safe"), Mat("Emoticon Alert") };
			e.blinkInterval = 0.5f;
		});
	}

	/// <summary>An HP bar of the GUI over a character or building, shown while its sensor has the mouse; full until a hit.</summary>
	private static HPBar HealthBar(Transform parent, float y)
	{
		return Add<HPBar>(Obj("HP Bar", parent, 0f, y, 0f), h =>
		{
			h._rect = new Rect(0, 0, 64, 10);
			h.value = 1f;
			h.emptyImage = Tex("HP Empty", 64, 10);
			h.fillImage = Tex("HP Fill", 64, 10);
		});
	}

	/// <summary>
	/// The portal that the friends go through, once each (it is spent when the last has), and the portal monster that
	/// takes the monster home: its middle (0.75 above the ground) is its place, so that the tutorial's pointer, 0.495 below
	/// it, shows on its body.
	/// </summary>
	private static void Portal(int uses)
	{
		GameObject portal = Obj("Portal", null, -3.2f, 0f, 1f);
		Transform p = portal.transform;
		portal.tag = "Portal";
		portal.layer = PortalLayer;
		Add<AudioSource>(portal, a => { a.clip = Clip("Portal Hum", 2f); a.loop = true; });
		// The trigger spans y -0.1 to 0.2, a flat pad at ground level.
		Box(portal, 1.6f, 0.3f, 1.6f, 0f, 0.05f, 0f, true);
		Add<Portal>(portal, s =>
		{
			s.portalMonsterArrow = Plane("Arrow", p, 0f, 1.5f, 0f);
			s.portalAreaGlow = Plane("Area Glow", p, 0f, 0.05f, 0f);
			s.portalButton = Plane("Button", p, 0f, 0f, 0f);
			s.sfxPortalIndicator = Clip("Portal Indicator");
			s.maxUse = uses;
		});
		GameObject portalMonster = Obj("Portal Monster", null, -3.5f, 0.75f, 3.9f);
		portalMonster.tag = "PortalMonster";
		// The box is 1.5 high with its centre at the object's origin (y 0.75), so it spans the
		// ground up to y 1.5.
		Box(portalMonster, 0.8f, 1.5f, 0.8f, trigger: true);
		Add<PortalMonster>(portalMonster, s => s.arrowAnimation = Hidden(Sprite("Arrow", portalMonster.transform, 0f, 1.25f, 0f)));
	}

	/// <summary>
	/// A building: its zone (a trigger, on Ignore Raycast, that makes it hop while the monster is at it), its body
	/// (clicked, hit and gone round), its HP bar, and the spawn point of what it drops.
	/// </summary>
	private static void BuildingObject(string name, Transform parent, Vector2 place, Building.Droppable drop, Friend.Type friendType, Enemy.Type enemyType)
	{
		GameObject building = Obj(name, parent, place.x, 0f, place.y);
		Transform b = building.transform;
		building.tag = "Building";
		Add<AudioSource>(building);
		Add<BuildingSquashedAnimator>(building, s => { s.duration = 0.3f; s.scaleModifier = new Vector3(0.1f, 0.1f, 0f); });
		Add<BuildingFlyAnimator>(building, f =>
		{
			f.duration = 0.4f;
			f.distance = 0.3f;
			// This fills five slots, so sfxBuildingFly must already hold at least five.
			for (int i = 0; i < 5; i++) f.sfxBuildingFly[i] = Clip("Building Fly " + i);
			f.sfxBuildingLand = Clip("Building Land");
		});
		// Five hit points against the monster's attack damage of 1 means five hits bring a
		// building down.
		Add<Building>(building, s => { s.hitPoints = 5; s.droppable = drop; s.maxTokenToSpawn = 2; });
		GameObject zone = Obj("Zone", b);
		// The zone is on Ignore Raycast, which lets clicks reach the body and, by the collision
		// rules in Level, lets characters walk into the zone.
		zone.layer = Physics.IgnoreRaycastLayer;
		// The zone spans 1.8 wide and 0 to 3 high, larger than the 1.2 wide body, so the monster
		// reaches it before touching the body.
		Box(zone, 1.8f, 3f, 1.8f, 0f, 1.5f, 0f, true);
		Add<BuildingCollisionHandler>(zone);
		GameObject body = Obj("Body", b);
		body.tag = "Building";
		body.layer = BuildingLayer;
		// The body spans y 0.05 to 1.65.
		Box(body, 1.2f, 1.6f, 1.2f, 0f, 0.85f, 0f);
		HPBar bar = HealthBar(b, 2f);
		Add<HPBarMouseSensor>(body, s => s.hpBar = bar);
		if (drop == Building.Droppable.Friend)
		{
			// The spawn point sits 1.2 in front (lower z) of the building's centre, just past the
			// body's 0.6 half depth.
			Add<FriendSpawnPoint>(Obj("Friend Spawn Point", b, 0f, 0f, -1.2f), s => s.friendType = friendType);
		}
		else if (drop == Building.Droppable.Enemy)
		{
			Add<EnemySpawnPoint>(Obj("Enemy Spawn Point", b, 0f, 0f, -1.2f), s => { s.enemyType = enemyType; s.maxGroupCount = 2; });
		}
	}

	/// <summary>
	/// A melee enemy: walks to the nearest monster or friend and hits it; clicked on its body (a child on the Enemy
	/// layer, round its controller and the last collider), it drops a token when beaten, a vehicle leaves a wreck.
	/// </summary>
	private static Enemy EnemyPrefab(Enemy.Type type, bool vehicle, int strength)
	{
		GameObject enemy = Engine.NewPrefab(type.ToString());
		Transform e = enemy.transform;
		enemy.tag = "Enemy";
		enemy.layer = EnemyLayer;
		// The controller spans y 0 to 1 and is 0.6 wide, inside the 0.9 by 1.2 body trigger below.
		Add<CharacterController>(enemy, c => { c.height = 1f; c.radius = 0.3f; c.center = new Vector3(0f, 0.5f, 0f); });
		Add<Platformer3DController>(enemy, p => p.movement.walkSpeed = 1f);
		Add<PathFinding>(enemy, p => { p.updateInterval = 0.3f; p.maxLoop = 5; p.margin = 0.4f; p.minDistance = 0.1f; p.mask = 1 << BuildingLayer; });
		Add<AudioSource>(enemy);
		Add<EnemySFX>(enemy, s =>
		{
			s.sfxHurt = new[] { Clip(type + " Hurt") };
			s.sfxAttack = new[] { Clip(type + " Attack") };
			s.sfxKill = new[] { Clip(type + " Kill") };
		});
		// hidden until the enemy shows the one it plays
		PlaneSpriteAnimator walk = Hidden(Sprite("Walk", e, 0f, 0.5f, 0f, true)), attack = Hidden(Sprite("Attack", e, 0f, 0.5f, 0f, true)), die = Hidden(Sprite("Die", e, 0f, 0.5f, 0f));
		HPBar bar = HealthBar(e, 1.4f);
		GameObject body = Obj("Body", e);
		body.tag = "Enemy";
		body.layer = EnemyLayer;
		Box(body, 0.9f, 1.2f, 0.9f, 0f, 0.6f, 0f, true);
		Add<HPBarMouseSensor>(body, s => s.hpBar = bar);
		GameObject wreck = null;
		if (vehicle)
		{
			// thrown up, it comes down to rest on the ground; clicks and characters go through it
			wreck = Effect(type + " Wreck");
			wreck.layer = Physics.IgnoreRaycastLayer;
			Box(wreck, 1f, 0.6f, 0.8f, 0f, 0.3f, 0f);
			Add<Rigidbody>(wreck);
			Add<AudioSource>(wreck);
		}
		return Add<MeleeEnemy>(enemy, m =>
		{
			m.type = type;
			// Against the monster's attack damage of 1, a soldier takes 2 hits and a vehicle 4,
			// and twice that at strength 2.
			m.hitPoints = (vehicle ? 4 : 2) * strength;
			m.attackDamage = vehicle ? 4 : 2;
			m.attackDelay = 1f;
			m.attackRange = 0.9f;
			m.chanceToDropToken = 0.5f;
			m.wreckable = vehicle;
			m.wreckPrefab = wreck;
			m.animWalk = walk;
			m.animAttack = attack;
			m.animDie = die;
		});
	}

	/// <summary>A friend: once freed, wanders in front of its building until the monster comes in sight, follows it, and goes into the open portal.</summary>
	private static Friend FriendPrefab(Friend.Type type)
	{
		GameObject friend = Engine.NewPrefab("Friend " + type);
		Transform f = friend.transform;
		friend.tag = "Friend";
		friend.layer = FriendLayer;
		Add<CharacterController>(friend, c => { c.height = 1f; c.radius = 0.3f; c.center = new Vector3(0f, 0.5f, 0f); });
		Add<Platformer3DController>(friend, p => p.movement.walkSpeed = 2.5f);
		Add<PathFinding>(friend, p => { p.updateInterval = 0.2f; p.maxLoop = 5; p.margin = 0.4f; p.minDistance = 0.1f; p.mask = 1 << BuildingLayer; });
		Add<AudioSource>(friend);
		FriendEmoticon emoticon = Emoticon(f, 1.5f);
		HPBar bar = HealthBar(f, 1.3f);
		GameObject sensor = Obj("HP Sensor", f);
		sensor.layer = FriendLayer;
		Box(sensor, 0.8f, 1.2f, 0.8f, 0f, 0.6f, 0f, true);
		Add<HPBarMouseSensor>(sensor, s => s.hpBar = bar);
		return Add<FriendWanderer>(friend, s =>
		{
			s.type = type;
			// The heal booster's 5 points restore half of this.
			s.hitPoints = 10;
			s.sightRange = 2.5f;
			s.maxDistanceToMonster = 6f;
			s.emoticon = emoticon;
			s.wayPointPrefab = Engine.NewPrefab("Friend Waypoint").transform;
			s.sfxFriendDie = Clip("Friend Die");
		});
	}

	/// <summary>A bullet of the pool: a trigger that hurts the monster or a friend.</summary>
	private static GameObject BulletPrefab(string name, Bullet.Type type)
	{
		GameObject bullet = Engine.NewPrefab(name);
		bullet.tag = "Bullet";
		bullet.layer = Physics.IgnoreRaycastLayer;
		Box(bullet, 0.2f, 0.2f, 0.2f, trigger: true);
		Plane("Sprite", bullet.transform);
		Add<Bullet>(bullet, b => { b.type = type; b.speed = 4f; });
		return bullet;
	}

	/// <summary>The abilities, one a block colour in the order of the world map's ability slots: speed up, attack up, shield, heal friends.</summary>
	private static BoosterEffect[] BoosterPrefabs()
	{
		GameObject speed = Engine.NewPrefab("Booster Speed Up"), attack = Engine.NewPrefab("Booster Attack Up");
		GameObject shield = Engine.NewPrefab("Booster Shield"), heal = Engine.NewPrefab("Booster Heal Friends");
		Add<AudioSource>(speed);
		Add<AudioSource>(heal);
		// The order matches the world map's ability slots. Only the speed and heal boosters get an
		// AudioSource, since they are the ones given sounds.
		return new BoosterEffect[]
		{
			Add<BoosterSpeedupMonster>(speed, b =>
			{
				b.blockType = Block.Type.Blue;
				b.targetType = TargetHelper.Type.Monster;
				b.sfxBoosterSpeed = Clip("Booster Speed");
				b.footTrailPrefab = Effect("Foot Trail").transform;
			}),
			Add<BoosterAttackupMonster>(attack, b => { b.blockType = Block.Type.Purple; b.targetType = TargetHelper.Type.Monster; }),
			Add<BoosterShieldMonster>(shield, b => { b.blockType = Block.Type.Yellow; b.targetType = TargetHelper.Type.Monster; }),
			Add<BoosterHealFriends>(heal, b =>
			{
				b.blockType = Block.Type.Green;
				b.targetType = TargetHelper.Type.AllFriends;
				b.amountHealed = 5;
				b.sfxBoosterHeal = Clip("Booster Heal");
				b.healingParticlesPrefab = OneShot("Healing Particles");
			}),
		};
	}

	/// <summary>
	/// The scenery behind the ground: the house (a running man comes out once the round has started), the cow (flies
	/// off), the tree (sings), two birds, the clouds and the props that play as the level starts.
	/// </summary>
	private static void Scenery(int env)
	{
		Transform scenery = Obj("Scenery").transform;
		GameObject smoke = OneShot("Smoke");
		// the running man, the flying cow and the birds play their explode sound on their smoke, which outlives them
		Add<AudioSource>(smoke);
		GameObject runningMan = Effect("Running Man");
		Box(runningMan, 0.4f, 0.8f, 0.4f, 0f, 0.4f, 0f);
		Add<AudioSource>(runningMan);
		Add<RunningMan>(runningMan, r => { r.moveSpeed = 1.5f; r.smokePrefab = smoke; r.sfxPropExplode = Clip("Prop Explode"); });
		// The house, cow and tree stand at z 5.2, behind the ground's back edge at 4.5.
		GameObject house = Plane("House", scenery, -2.4f, 0f, 5.2f);
		Box(house, 1.2f, 1.6f, 1f, 0f, 0.8f, 0f);
		Add<AudioSource>(house);
		Add<StormTheHouse>(house, h => { h.runningManPrefab = runningMan; h.minRepeatTime = 2f; h.sfxBuildingPoke = Clip("Building Poke"); });

		GameObject flyingCow = Effect("Flying Cow");
		Box(flyingCow, 0.6f, 0.5f, 0.4f, 0f, 0.25f, 0f);
		Add<AudioSource>(flyingCow);
		Add<FlyingCow>(flyingCow, c => { c.flySpeed = 1.5f; c.smokePrefab = smoke; c.sfxPropCowPoo = Clip("Cow Poo"); c.sfxPropCowFly = Clip("Cow Fly"); });
		GameObject cow = Plane("Cow", scenery, 1.7f, 0f, 5.2f);
		Box(cow, 0.5f, 0.6f, 0.4f, 0f, 0.3f, 0f);
		Add<StormTheCow>(cow, c => { c.flyingCowPrefab = flyingCow; c.smokePrefab = smoke; });

		GameObject tree = Plane("Tree", scenery, 3.9f, 0f, 5.2f);
		Box(tree, 0.8f, 2f, 0.8f, 0f, 1f, 0f);
		Add<AudioSource>(tree);
		Add<StormTheTree>(tree, t =>
		{
			t.musicalNotes = new[] { OneShot("Note 1"), OneShot("Note 2") };
			t.sfxPropTreeSing = new[] { Clip("Tree Sing 1"), Clip("Tree Sing 2"), Clip("Tree Sing 3") };
		});

		for (int i = 0; i < 2; i++)
		{
			// The birds are placed at x 2 and 3.5, y 7.5 and 8.
			GameObject bird = Plane("Bird " + (i + 1), scenery, 2f + 1.5f * i, 7.5f + 0.5f * i, 6f);
			Box(bird, 0.4f, 0.3f, 0.3f);
			Add<AudioSource>(bird);
			Add<FlyingBird>(bird, b => { b.flySpeed = 1f; b.respawnDelay = 3f; b.waveDepth = 0.3f; b.waveSpeed = 2f; b.smokePrefab = smoke; b.sfxPropExplode = Clip("Prop Explode"); });
		}
		for (int i = 0; i < 3; i++)
		{
			// The clouds are placed at x -3, 0.5 and 4.
			Add<MovingCloud>(Plane("Cloud " + (i + 1), scenery, -3f + 3.5f * i, 9f, 8f), c => c.moveSpeed = -0.2f);
		}

		// the props that play as the level starts: a bush that grows
		Transform props = Obj("Props", scenery).transform;
		Add<AnimateProps>(props.gameObject);
		Add<LerpScale>(Plane("Bush", props, 0.2f, 0f, 5.2f), l => { l.duration = 1f; l.endScaleFactor = 1.5f; });
	}
}
