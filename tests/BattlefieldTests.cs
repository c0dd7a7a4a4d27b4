/*
 * Drives whole level scenes through the Driver's text commands ("click", "move", "wait", "screen",
 * "objects") and then reads the game's objects and managers directly to check the battlefield
 * rules. Ground and BuildingAt turn world places into the fixed screen points those commands take.
 * StartRound must run first in most tests: it sets the saved loadout, starts the level, waits out
 * the countdown and stores the monster in myMonster for the asserts that follow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The battlefield half of a level and its rules, through Play's level scenes.</summary>
public class BattlefieldTests : Driver
{
	/// <summary>Where the ground point (x, 0, z) is on the screen, as "x y".</summary>
	private static string Ground(float x, float z)
	{
		// A fixed linear map of 100 pixels per unit of x and 50 per unit of z: Ground(0, 1.5)
		// gives "1410 1058".
		return (1410f + 100f * x) + " " + (1133f - 50f * z);
	}

	/// <summary>The body of building 1, 2 or 3 on the screen.</summary>
	private static string BuildingAt(int number)
	{
		// Only 1, 2 and 3 are valid; any other number indexes outside the array and throws.
		// BuildingAt(2) gives "1490 884".
		return (new[] { 1290, 1490, 1690 }[number - 1]) + " 884";
	}

	private const string PortalAt = "1090 1066";

	/// <summary>
	/// Set by StartRound; tests that call Start themselves do not set it.
	/// </summary>
	private Monster myMonster;

	/// <summary>Starts the level with no loadout and waits for the end of the countdown.</summary>
	private void StartRound(string level = "Level1-1")
	{
		// The prefs are written before Start so that the level it starts is given this loadout.
		PlayerPrefsManager.boosterLastUsed = -1;
		PlayerPrefsManager.tokenLastUsed = (int)Token.Type.FireBlast;
		PlayerPrefsManager.SetSeenHowToUsePowerUp(true);
		Start(level);
		Run("wait 8.5");
		myMonster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		// Control being enabled shows the 8.5 seconds covered the countdown.
		Assert.True(ControlManager.Instance.controlCharacterEnabled);
	}

	private static Building Building(int number)
	{
		return GameObject.Find("Entities/Buildings/Building " + number).GetComponent<Building>();
	}

	private static T[] Active<T>() where T : Object
	{
		// Every object of type T that FindObjectsOfType returns, cast to T.
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	[Fact]
	public void AClickOnTheGroundWalksTheMonsterAndOneOnABuildingAttacksIt()
	{
		StartRound();
		Run("click " + Ground(0f, 1.5f));
		Run("wait 1.5");
		// Precision 0 compares after rounding to whole units, so the monster only has to stop near
		// the clicked point.
		Assert.Equal(0f, myMonster.transform.position.x, 0);
		Assert.Equal(1.5f, myMonster.transform.position.z, 0);
		// a building's HP bar, shown under the mouse, is full before its first hit
		Run("move " + BuildingAt(2));
		// A full fill is 64 pixels wide.
		Assert.Contains("[1458,785,64,10] \"HP Fill\"", Run("screen"));
		Run("click " + BuildingAt(2));
		Run("wait 2");
		Assert.Equal(Monster.State.Attack, myMonster.state);
		Assert.True(Building(2).hitPoints < 5);
		// its HP bar, shown under the mouse, is filled as wide as the HP left: the fill is cut to its group
		Assert.Contains("," + (64f * Building(2).hitPoints / 5).ToString("0") + ",10] \"HP Fill\"", Run("screen"));
	}

	[Fact]
	public void BeatenBuildingsFreeTheirFriendsWhoFollowIntoTheOpenPortalAreCountedAndSpendIt()
	{
		StartRound();
		Run("click " + BuildingAt(1));
		Run("wait 5");
		Assert.Equal(global::Building.State.Peaceful, Building(1).CurrentState);
		// Single also checks that beating the building freed exactly one friend.
		Friend friend = Active<Friend>().Single();
		Assert.Equal(Friend.State.Follow, friend.state);
		Portal portal = GameObject.FindWithTag("Portal").GetComponent<Portal>();
		Assert.Equal(Portal.State.Usable, portal.state);
		Run("click " + PortalAt);
		Run("wait 4");
		Assert.Equal(1, FriendsSavedCounter.Instance.savedCount);
		Assert.Contains("1/2", Run("screen"));
		// the second friend: the portal stays open while it goes in, and is spent once it has
		Run("click " + BuildingAt(3));
		Run("wait 8");
		friend = Active<Friend>().Single();
		Assert.Equal(Friend.State.Follow, friend.state);
		Run("click " + PortalAt);
		// Polls in 0.02 second steps for at most 300 steps (6 seconds) so the check lands while
		// the friend is still going in.
		for (int i = 0; i < 300 && friend.state != Friend.State.Teleport; i++) Run("wait 0.02");
		Assert.Equal(Friend.State.Teleport, friend.state);
		Run("wait 0.5");
		Assert.Equal(Portal.State.Active, portal.state);
		Run("wait 1");
		Assert.Contains("2/2", Run("screen"));
		// Written with == rather than Assert.Null so any equality operator the Object type defines
		// decides it.
		Assert.True(portal == null);
	}

	[Fact]
	public void EnemiesComeInWavesHuntTheMonsterAndDieDroppingTokensAndACarrierDropsMore()
	{
		StartRound("Level2-1");
		Run("wait 4");
		MeleeEnemy police = Active<MeleeEnemy>().First(e => e.type == Enemy.Type.City_Police);
		Assert.Equal(Enemy.State.Hunt, police.state);
		Assert.Contains(Active<MeleeEnemy>(), e => e.type == Enemy.Type.City_SWAT);
		// A chance of 1 makes every police kill drop a token, so drops can only match or outnumber
		// kills.
		police.chanceToDropToken = 1f;
		MonsterEnergy energy = myMonster.GetComponent<MonsterEnergy>();
		int killed = 0, dropped = 0;
		Messenger.Listen(typeof(EnemyKilledMessage), m => { if (((EnemyKilledMessage)m).source == police) killed++; });
		Messenger.Listen(typeof(TokenDroppedMessage), m => dropped++);
		Run("wait 8");
		// Energy below 100 shows the enemies reached and hit the monster.
		Assert.True(energy.currentEnergy < 100);
		Assert.True(killed > 0);
		Assert.True(dropped >= killed);
	}

	[Fact]
	public void TheEnemiesOfABeatenBuildingLandOnTheGroundAndFight()
	{
		StartRound("Level2-3");
		Run("click " + BuildingAt(3));
		Run("wait 5.5");
		MeleeEnemy[] police = Active<MeleeEnemy>().Where(e => e.type == Enemy.Type.City_Police).ToArray();
		Assert.True(police.Length >= 2);
		// Precision 1 lets each y be off by up to about a twentieth of a unit, so they are on the
		// ground, not left at the building's height.
		Assert.All(police, e => Assert.Equal(0f, e.transform.position.y, 1));
		Assert.All(police, e => Assert.Equal(Enemy.State.Attack, e.state));
	}

	[Fact]
	public void TheMonstersEnergyRunningOutEndsTheRound()
	{
		StartRound();
		myMonster.GetComponent<MonsterEnergy>().currentEnergy = 0;
		Run("wait 0.5");
		Assert.False(PuzzleBoard.Instance.playerControlEnabled);
		Assert.False(myMonster.enabled);
		Assert.True(BGM.Instance == null);
		Run("click " + Ground(0f, 1.5f));
		Run("wait 1");
		// The click, which walks a live monster to x 0, leaves this one near x -1.8.
		Assert.Equal(-1.8f, myMonster.transform.position.x, 1);
	}

	[Fact]
	public void TheHouseTheCowAndTheTreePlayTheirGags()
	{
		StartRound();
		Run("click 1170 803");
		Run("click 1580 847");
		Run("click 1800 786");
		Run("wait 0.1");
		string objects = Run("objects");
		Assert.Contains("Running Man(Clone)", objects);
		Assert.Contains("Flying Cow(Clone)", objects);
		// The trailing space matches only the object named exactly "Cow" under Scenery.
		Assert.DoesNotContain("Scenery/Cow ", objects);
		Assert.Contains("Note ", objects);
	}

	[Fact]
	public void TheFlyingCowClickedWhereItShowsOverTheBackKerbGoesUpInSmoke()
	{
		StartRound();
		Run("click 1580 847");
		// The 0.06 second wait lets the cow move to the point clicked next.
		Run("wait 0.06");
		Run("click 1590 861");
		Run("wait 0.1");
		string objects = Run("objects");
		Assert.DoesNotContain("Flying Cow(Clone)", objects);
		Assert.Equal(2, objects.Split('\n').Count(l => l.StartsWith("Smoke(Clone)")));
	}

	/// <summary>The sounds played on the smoke clouds there are now.</summary>
	private static int SmokeSounds()
	{
		// Sums the one-shot sounds played on each smoke cloud still present.
		return Active<AudioSource>().Where(a => a.name == "Smoke(Clone)").Sum(a => a.oneShots);
	}

	[Fact]
	public void ABirdTheRunningManAndTheFlyingCowClickedGoUpInSmokeThatPlaysTheirSoundAfterThem()
	{
		StartRound();
		Run("click 960 194");
		Assert.Null(GameObject.Find("Scenery/Bird 1"));
		Assert.Equal(1, SmokeSounds());
		Run("click 1170 803");
		Run("wait 1.3");
		Run("click 1380 862");
		Run("click 1580 847");
		Run("wait 0.06");
		Run("click 1590 861");
		Assert.Empty(Active<RunningMan>());
		Assert.Empty(Active<FlyingCow>());
		Assert.Equal(2, SmokeSounds());
	}

	[Fact]
	public void BuildingsEnemiesAndFriendsTakeDamageUntilTheyDie()
	{
		StartRound();
		Building tokenBuilding = Building(2);
		// Building 2 starts with 5 HP: 4 damage leaves it hostile, and the fifth point beats it
		// and drops the tokens counted below.
		tokenBuilding.ApplyDamage(4);
		Assert.Equal(global::Building.State.Hostile, tokenBuilding.CurrentState);
		tokenBuilding.ApplyDamage(1);
		Assert.Equal(global::Building.State.Peaceful, tokenBuilding.CurrentState);
		Assert.Equal(2, Active<Token>().Length);
		tokenBuilding.ApplyDamage(1);
		// Damage past zero leaves hitPoints at 0, not below.
		Assert.Equal(0, tokenBuilding.hitPoints);

		Building(1).ApplyDamage(5);
		Run("wait 0.1");
		Friend friend = Active<Friend>().Single();
		Assert.Equal(Friend.State.Follow, friend.state);
		int lost = 0;
		Messenger.Listen(typeof(FriendLostMessage), m => lost++);
		// Ten damage kills the friend; the death counter and the lost message must each count it
		// once.
		friend.ApplyDamage(10);
		Run("wait 1.5");
		Assert.False(friend.gameObject.active);
		Assert.Equal(1, FriendsSavedCounter.Instance.deathCount);
		Assert.Equal(1, lost);

		EnemySpawnPoint spawner = GameObject.Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>();
		MeleeEnemy farmer = (MeleeEnemy)spawner.Spawn();
		Run("wait 0.1");
		// A chance of 0 means this kill must drop nothing, so the token count stays at 2; the next
		// farmer, with a chance of 1, adds the third.
		farmer.chanceToDropToken = 0f;
		farmer.ApplyDamage(farmer.hitPoints);
		Assert.Equal(Enemy.State.Dead, farmer.state);
		Run("wait 0.1");
		Assert.False(farmer.gameObject.active);
		Assert.Equal(2, Active<Token>().Length);
		farmer = (MeleeEnemy)spawner.Spawn();
		Run("wait 0.1");
		farmer.chanceToDropToken = 1f;
		farmer.ApplyDamage(farmer.hitPoints);
		Run("wait 0.1");
		Assert.Equal(3, Active<Token>().Length);
	}

	[Fact]
	public void AFriendThatDiesBeforeItFollowsLeavesTheFirstPlaceBehindTheMonsterToTheNext()
	{
		StartRound();
		// Moved out of reach, so the first friend dies before it ever follows.
		myMonster.transform.position = new Vector3(3.5f, 0f, 0.5f);
		Building(1).ApplyDamage(5);
		Friend first = Active<Friend>().Single();
		first.ApplyDamage(10);
		Run("wait 1.5");
		Assert.False(first.gameObject.active);
		Run("click " + BuildingAt(3));
		Run("wait 8");
		Friend second = Active<Friend>().Single();
		Assert.Equal(Friend.State.Follow, second.state);
		// The dead friend is not counted, so the second becomes the only follower.
		Assert.Equal(1, FriendManager.Instance.GetNumberOfFollowers());
		// it follows the monster up to the first place, within a unit of it
		Run("click " + Ground(0f, 1.5f));
		Run("wait 4");
		Assert.True((second.transform.position - myMonster.transform.position).magnitude < 1.2f);
	}

	[Fact]
	public void FriendsFollowOnlyANearMonsterAndGetLostWhenItGoesFar()
	{
		StartRound();
		Building(1).ApplyDamage(5);
		Friend friend = Active<Friend>().Single();
		myMonster.transform.position = new Vector3(3.5f, 0f, 0.5f);
		Run("wait 0.5");
		// At (3.5, 0, 0.5) the monster is too far for the freed friend to follow; at (-1.2, 0,
		// 1.5) it is near enough.
		Assert.Equal(Friend.State.Idle, friend.state);
		myMonster.transform.position = new Vector3(-1.2f, 0f, 1.5f);
		Run("wait 0.5");
		Assert.Equal(Friend.State.Follow, friend.state);
		Run("click " + Ground(3.5f, 0.5f));
		Run("wait 0.5");
		Assert.Equal(Friend.State.Follow, friend.state);
		myMonster.transform.position = new Vector3(4f, 0f, 0f);
		// StopMove keeps the walk started by the click above from carrying the monster back after
		// the jump.
		myMonster.StopMove();
		friend.transform.position = new Vector3(-3.5f, 0f, 3.5f);
		Run("wait 0.2");
		Assert.Equal(Friend.State.Idle, friend.state);
		Assert.Equal(0, FriendManager.Instance.GetNumberOfFollowers());
		// the lost friend wanders up to the ground's edges, which keep it on the ground
		Vector3[] wandered = new Vector3[60];
		for (int i = 0; i < wandered.Length; i++)
		{
			Run("wait 1");
			wandered[i] = friend.transform.position;
		}
		Assert.All(wandered, p => Assert.Equal(0f, p.y, 1));
		// One sample past x -3.9 shows the friend reached the ground's edge, while the y checks
		// show it stayed on the ground.
		Assert.Contains(wandered, p => p.x < -3.9f);
	}

	[Fact]
	public void AnAbilityActsOnItsTargetsAndIsUndoneWhenItsTimeIsUp()
	{
		PlayerPrefsManager.SetSeenHowToUseAbility(true);
		PlayerPrefsManager.boosterLastUsed = (int)Block.Type.Green;
		Start("Level1-1");
		Run("wait 8.5");
		Building(1).ApplyDamage(5);
		Friend friend = Active<Friend>().Single();
		friend.ApplyDamage(8);
		BoosterEnergyManager.Instance.Add(Block.Type.Blue, 100);
		// Blue is not the booster in the loadout, so its energy stays at 0.
		Assert.Equal(0, BoosterEnergyManager.Instance.FindBoosterEnergyOfType(Block.Type.Blue).energy);
		BoosterEnergyManager.Instance.Add(Block.Type.Green, 30);
		Run("wait 2");
		// The friend was left at 7 HP or less by the 8 damage; the heal started by the green
		// energy has brought it to 7.
		Assert.Equal(7, friend.hitPoints);
		Assert.Single(Active<BoosterHealFriends>());
		Run("wait 10");
		Assert.Empty(Active<BoosterHealFriends>());

		// Checked before the restart so errors from the first run are not mixed with the second.
		Assert.Empty(Engine.errors);
		PlayerPrefsManager.boosterLastUsed = (int)Block.Type.Yellow;
		Start("Level1-1");
		Run("wait 8.5");
		MonsterEnergy energy = GameObject.FindWithTag("Monster").GetComponent<MonsterEnergy>();
		BoosterEnergyManager.Instance.Add(Block.Type.Yellow, 30);
		Run("wait 2");
		energy.SendMessage("ApplyDamage", 10);
		// While the yellow ability is on, the 10 damage does not lower the energy; once it has
		// ended the same hit takes it to 90.
		Assert.Equal(100, energy.currentEnergy);
		Run("wait 10");
		energy.SendMessage("ApplyDamage", 10);
		Assert.Equal(90, energy.currentEnergy);
	}
}
