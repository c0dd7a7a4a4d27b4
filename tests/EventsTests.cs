/*
 * Drives the prologue, the scripted-event levels and the first tutorial through Play's host, and
 * checks the scene, the drawn screen text and live game objects. Each test starts a scene, moves
 * time on with wait commands and clicks screen points worked out by Ground and Cell. Some tests
 * set game flags or singletons directly to skip parts that other tests already cover. Progress
 * through a level's main chain is read back through Current, and WaitFor lets an event arrive
 * anywhere inside a time window instead of at one exact moment.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The prologue's tutorial chain, the scripted events of the levels and the first tutorial, through Play's level scenes.</summary>
public class EventsTests : Driver
{
	/// <summary>Where the ground point (x, 0, z) is on the screen, as "x y" (raised by the lift, in world units).</summary>
	private static string Ground(float x, float z, float lift = 0f)
	{
		// Maps world x and z linearly to pixels, and the lift moves the point up the screen. For
		// example, Ground(-1.2f, 3.5f, 0.8f) gives x = 1410 - 120 = 1290 and y = 1133 - 175 -
		// 69.28 = 888.72.
		return (1410f + 100f * x) + " " + (1133f - 50f * z - 86.6f * lift);
	}

	/// <summary>Where the board's cell is on the screen, as "x y" (the prologue's puzzle camera stops 4.5 below the others: 421.875 pixels higher).</summary>
	private static string Cell(int col, int row, bool prologue = true)
	{
		// Each cell is 63.28125 pixels on a side, and rows go up the screen. For example, Cell(0,
		// 0) in the prologue gives 133.59375 and 885.9375 - 421.875 = 464.0625, and Cell(6, 0)
		// moves x by six cells to 513.28125.
		return (133.59375f + 63.28125f * col) + " " + (885.9375f - (prologue ? 421.875f : 0f) - 63.28125f * row);
	}

	/// <summary>
	/// These are the screen points clicked to start a friend's lesson. Cat is 200 pixels to the
	/// right of Cow, which is two world units by Ground's scale.
	/// </summary>
	private const string Cow = "1360 1086", Cat = "1560 1086";

	/// <summary>Stops the rows coming and lays a bottom row on the emptied board (B P Y G a block, . none).</summary>
	private static void Lay(string row)
	{
		PuzzleBoard.Instance.shiftEnabled = false;
		PuzzleBoard.Instance.RemoveAllBlocks();
		for (int col = 0; col < row.Length; col++)
		{
			// The letter's position in "BPYG" is used as the Block.Type value, so B is 0 and G is
			// 3. Any other character gives -1, and its column is left empty.
			int type = "BPYG".IndexOf(row[col]);
			if (type >= 0) PuzzleBoard.Instance.PutBlockAt(BlockManager.Instance.GetBlock((Block.Type)type), col, 0);
		}
	}

	private static GameObject Find(string path)
	{
		return GameObject.Find(path);
	}

	/// <summary>Runs the game a tenth of a second at a time until the condition holds (at most that many seconds); says whether it came.</summary>
	private bool WaitFor(System.Func<bool> condition, float seconds)
	{
		// The condition is checked before each tenth-second step, so an event that already holds
		// costs no game time. A 5-second limit allows about 50 steps, give or take one from float
		// rounding.
		for (float t = 0f; t < seconds && !condition(); t += 0.1f) Run("wait 0.1");
		// The condition is checked once more after the loop, so an event that arrives on the last
		// step still counts.
		return condition();
	}

	private static ScriptedEventManager Events { get { return ScriptedEventManager.Instance; } }

	/// <summary>The main chain's current event (its number).</summary>
	private static int Current()
	{
		return Find("Scripted Events").GetComponent<ScriptedEventCounter>().GetCounter();
	}

	/// <summary>Starts the prologue and waits for the monster to land and get up.</summary>
	private void StartPrologue()
	{
		Start("Prologue");
		Run("wait 12");
		// The prologue's chain should be at event 2 once the 12 seconds are up. Later prologue
		// tests depend on starting from this point.
		Assert.Equal(2, Current());
	}

	[Fact]
	public void ThePrologueDropsTheMonsterPointsAtCowAndCatAndTheCowTeachesThePuzzle()
	{
		StartPrologue();
		Monster monster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		Assert.True(monster.controller.IsGrounded());
		Assert.True(ControlManager.Instance.controlCharacterEnabled);
		string screen = Run("screen");
		Assert.Contains("Click on a friend to start a lesson.", screen);
		Assert.Contains("Click me to learn the puzzle on the UFO!", screen);
		// The test expects exactly two lines naming the hint hand, one beside each friend.
		Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("Click Hint Hand")));
		Assert.False(PuzzleBoard.Instance.enabled);

		Run("click " + Cow);
		Run("wait 6");
		Assert.True(Events.IsPlayingTutorialSpaceship);
		// The cow's lesson should move the monster to x -2.5, checked to one decimal place.
		Assert.Equal(-2.5f, monster.transform.position.x, 1);
		Assert.True(PuzzleBoard.Instance.enabled && PuzzleBoard.Instance.playerControlEnabled);
		MonsterEnergy energy = monster.GetComponent<MonsterEnergy>();
		Assert.True(energy.currentEnergy < 100);
		Assert.Contains("fill your energy bar again", Run("screen"));

		// This lays six yellows in columns 0 to 5 and five greens in columns 6 to 10. The clicks
		// at Cell(0, 0) and then Cell(6, 0) each crash one whole group, and the test expects that
		// to bring the energy back to 100.
		Lay("YYYYYYGGGGG");
		Run("move " + Cell(0, 0));
		Run("click " + Cell(0, 0));
		Run("wait 1");
		Run("move " + Cell(6, 0));
		Run("click " + Cell(6, 0));
		Run("wait 2");
		Assert.Equal(100, energy.currentEnergy);
		Assert.True(Events.doneTutorialSpaceship);
		Assert.False(Events.IsPlayingTutorialSpaceship);
		Assert.True(ControlManager.Instance.controlCharacterEnabled);
		Assert.DoesNotContain("fill your energy bar again", Run("screen"));
		Assert.Equal(2, Current());
	}

	/// <summary>Starts the prologue where the cow's lesson has left it: the puzzle learnt and its board running.</summary>
	private void StartAfterPuzzleLesson()
	{
		StartPrologue();
		// The lesson's outcome is set directly instead of played: its done flag, and both the
		// board and the stash enabled and taking input.
		Events.doneTutorialSpaceship = true;
		PuzzleBoard.Instance.enabled = PuzzleStash.Instance.enabled = true;
		PuzzleBoard.Instance.playerControlEnabled = PuzzleStash.Instance.playerControlEnabled = true;
	}

	[Fact]
	public void TheCatsLessonBringsInABuildingWhoseBeatingFreesAFriendAndEndsTheChoice()
	{
		StartAfterPuzzleLesson();
		Building building = Find("Entities/Buildings/Building 1").GetComponent<Building>();
		Assert.False(building.visible);
		Run("click " + Cat);
		Run("wait 2");
		Assert.True(Events.IsPlayingTutorialBattle);
		Assert.Contains("Follow me, I'll show you how to fight!", Run("screen"));
		Run("wait 26");
		Assert.True(building.visible);
		Assert.Contains("Click the building to smash it and free our friend!", Run("screen"));
		// This clicks the point that Ground maps to about (1290, 888.72), where the building
		// should be drawn once it is visible.
		Run("click " + Ground(-1.2f, 3.5f, 0.8f));
		Run("wait 6");
		// Single throws unless exactly one Friend other than Cow and Cat exists, so this also
		// checks that exactly one friend was freed.
		Friend freed = Object.FindObjectsOfType(typeof(Friend)).Cast<Friend>().Single(f => f.name != "Cow" && f.name != "Cat");
		Assert.Equal(Friend.State.Follow, freed.state);
		Assert.True(Events.doneTutorialBattle);
		Assert.Equal(3, Current());
	}

	[Fact]
	public void AfterTheLessonsThePortalsTeleportIsInterruptedTheScientistTakesTheFriendsAndTheSurvivalLeadsToTheIntro()
	{
		StartAfterPuzzleLesson();
		// With both lessons marked done, the chain should move on by itself within 2 seconds and
		// ask for a group crash.
		Events.doneTutorialBattle = true;
		Run("wait 2");
		Assert.Contains("Click a group of 3 or more blocks of one colour.", Run("screen"));
		// Three greens is the smallest group the hint on screen asks for.
		Lay("GGG");
		Run("move " + Cell(0, 0));
		Run("click " + Cell(0, 0));
		Run("wait 8");
		Assert.Equal(4, Current());
		string screen = Run("screen");
		Assert.Contains("The portal is open! Let's go home!", screen);
		Assert.Contains("Click Hint Hand", screen);

		Monster monster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		GameObject cow = Object.FindObjectsOfType(typeof(Friend)).Cast<Friend>().Single(f => f.name == "Cow").gameObject;
		Run("click 1060 914");
		// Each later step of the chain is awaited with a window rather than a fixed wait, so small
		// timing shifts in the scripted events don't fail the test.
		Assert.True(WaitFor(() => Current() == 5, 5));
		Assert.Equal(Monster.State.StandBy, monster.state);
		Run("wait 1.1");
		Assert.Equal("Music Boss", BGM.Instance.audio.clip.name);
		Assert.NotNull(monster);
		Assert.True(WaitFor(() => Current() == 6, 5));
		Assert.InRange(monster.transform.position.x, -2f, -1f);
		Assert.True(WaitFor(() => Current() == 7, 5));
		Assert.Equal(0f, Find("Scientist UFO").transform.position.x, 1);
		GameObject cat = Object.FindObjectsOfType(typeof(Friend)).Cast<Friend>().Single(f => f.name == "Cat").gameObject;
		Assert.True(WaitFor(() => Run("screen").Contains("Wait for us!"), 5));
		// taken up, both cry for help
		Assert.Equal(1, cow.audio.oneShots);
		Assert.Equal(1, cat.audio.oneShots);
		Assert.True(WaitFor(() => Current() == 8, 10));
		// A destroyed Unity object compares equal to null, so this checks that the cow was removed
		// from the scene.
		Assert.True(cow == null);
		Assert.DoesNotContain(Object.FindObjectsOfType(typeof(Friend)).Cast<Friend>(), f => f.name == "Cat");
		Assert.True(WaitFor(() => Run("screen").Contains("Survive as long as you can!"), 1));

		Assert.True(WaitFor(() => ControlManager.Instance.controlCharacterEnabled, 7));
		Assert.True(PuzzleBoard.Instance.playerControlEnabled);
		Assert.Equal(Enemy.State.Hunt, Find("Scientist").GetComponent<Enemy>().state);
		GameTimer timer = (GameTimer)Object.FindObjectOfType(typeof(GameTimer));
		Assert.True(timer.m_bIsTiming);
		// the waves, the monster shielded: the field's farmers from 60 s, the tractors from 120 s, crop dusters crossing from 180 s
		monster.GetComponent<MonsterEnergy>().shieldEffect = true;
		EnemySpawnPoint wave1 = Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>(), wave2 = Find("Entities/Enemies/Enemy Spawner 2").GetComponent<EnemySpawnPoint>();
		// The waits bracket each threshold. 59 s is just before 60 and 61 s just after; the next
		// 60 s brings the total to 121 s, past 120; 58 s more gives 179 s, one second before the
		// crop dusters.
		Run("wait 59");
		Assert.False(wave1.enabled);
		Run("wait 2");
		Assert.True(wave1.enabled && !wave2.enabled);
		Run("wait 60");
		Assert.True(wave2.enabled);
		Run("wait 58");
		Assert.Null(Find("Crop Duster(Clone)"));
		Assert.True(WaitFor(() => Find("Crop Duster(Clone)") != null, 3));
		Transform duster = Find("Crop Duster(Clone)").transform;
		Run("wait 1");
		Assert.InRange(duster.position.x, -9f, -4f);
		Assert.True(WaitFor(() => duster.position.x > 9.9f, 6));
		Assert.InRange(duster.position.y, 6f, 7f);
		// Emptying the energy ends the survival. The test expects it to lead to the intro movie,
		// with the save moved to environment 1 and the tutorial marked finished.
		monster.GetComponent<MonsterEnergy>().currentEnergy = 0;
		Run("wait 4");
		Assert.Equal("IntroMovie", Run("scene"));
		Assert.Equal(1, PlayerPrefsManager.CurrentEnv);
		Assert.True(PlayerPrefsManager.justFinishedTutorial);
	}

	[Fact]
	public void TheInsaneDemoPansStopsTheMonsterFliesTheScientistInAndItsSurvivalRunsUntilTheMonstersEnergyIsOut()
	{
		Start("DemoInsaneLevel");
		Transform camera = Camera.main.transform;
		Run("wait 1");
		// One second in, the camera should still be to the right of x 0.5, and it should reach
		// about x 0 as the chain reaches event 1.
		Assert.True(camera.position.x > 0.5f);
		Assert.True(WaitFor(() => Current() == 1, 3));
		Assert.Equal(0f, camera.position.x, 1);
		Assert.False(ControlManager.Instance.controlCharacterEnabled);
		Assert.True(WaitFor(() => Current() == 2, 10));
		Assert.Equal("Music Boss", BGM.Instance.audio.clip.name);
		GameObject ufo = Find("Scientist UFO");
		Assert.True(WaitFor(() => Current() == 3, 10));
		Assert.True(WaitFor(() => ufo == null, 3));
		Assert.True(WaitFor(() => ControlManager.Instance.controlCharacterEnabled, 10));
		Enemy scientist = Find("Scientist").GetComponent<Enemy>();
		Assert.Equal(Enemy.State.Hunt, scientist.state);
		GameTimer timer = (GameTimer)Object.FindObjectOfType(typeof(GameTimer));
		Run("wait 12");
		Assert.True(scientist.gameObject.active);
		Assert.True(timer.m_bIsTiming);
		GameObject.FindWithTag("Monster").GetComponent<MonsterEnergy>().currentEnergy = 0;
		Run("wait 0.1");
		Assert.False(timer.m_bIsTiming);
		// The 12-second wait before the energy was emptied is why the elapsed time must be over 12
		// seconds.
		Assert.True(timer.ElapsedTime > 12f);
		Run("wait 4");
		Assert.Equal("LevelTransition", Run("scene"));
	}

	[Fact]
	public void TheLastLevelsScientistComesOnceAllFriendsAreSavedAndBeatingHimLeadsToTheEnding()
	{
		// The environment and level are set in the fresh save before the scene starts.
		PlayerPrefsManager.CurrentEnv = 3;
		PlayerPrefsManager.CurrentLevel = 4;
		PlayerPrefsManager.SetSeenHowToUsePowerUp(true);
		Start("Level3-4");
		Run("wait 8.5");
		GameObject ufo = Find("Scientist UFO");
		Assert.Equal(15f, ufo.transform.position.x, 1);
		// The message is only constructed and never sent by any visible call. The test then
		// expects the UFO to move from x 15 to below x 0.1 within 3 seconds.
		new AllFriendsSavedMessage();
		Assert.True(WaitFor(() => ufo.transform.position.x < 0.1f, 3));
		Enemy scientist = Find("Scientist").GetComponent<Enemy>();
		Assert.Equal(Enemy.State.Hunt, scientist.state);
		Assert.True(WaitFor(() => ufo == null, 4));
		Assert.True(Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>().enabled);
		// The damage equals the scientist's full hit points.
		scientist.ApplyDamage(scientist.hitPoints);
		Run("wait 6");
		Assert.Equal("Ending1", Run("scene"));
		Assert.True(PlayerPrefsManager.HasSeenEnding());
	}

	[Fact]
	public void TheFarmsChickensCryWhenTheLevelIsCleared()
	{
		PlayerPrefsManager.SetSeenHowToUsePowerUp(true);
		Start("Level1-1");
		AudioSource cry = Find("Chicken Cry").GetComponent<AudioSource>();
		Run("wait 14");
		Assert.Contains(Find("Entities/Enemies/Chicken Coop").GetComponentsInChildren<Chicken>(), c => c.gameObject.activeInHierarchy);
		// The clear message is constructed twice, yet only one cry is expected, so a repeated
		// clear must not play the cry again.
		new GameClearMessage(true);
		new GameClearMessage(true);
		Assert.Equal(1, cry.oneShots);
	}

	[Fact]
	public void TheEvilFlowerAfterTheProloguesFinaleLetsItsEnemiesOutAndGoesBackToTheMenu()
	{
		PlayerPrefsManager.CreateNewPlayer("Ann");
		Start("Prologue");
		ScriptedEventCounter counter = Find("Scripted Events").GetComponent<ScriptedEventCounter>();
		Run("wait 0.1");
		// The list is checked after one tenth of a second has run. Events before 9 are skipped
		// first, then event 9 is set and started.
		Assert.Equal(10, counter.GetEventList().Count);
		counter.SkipEventsBefore(9);
		counter.SetToAndStart(9);
		PlayerPrefsManager.CurrentEnv = PlayerPrefsManager.CurrentLevel = 1;
		Run("wait 3.1");
		Assert.Null(Find("Evil Flower"));
		Assert.NotNull(Find("Evil Flower Building"));
		Assert.Contains("Flower Explosion(Clone)", Run("objects"));
		Run("wait 4");
		Assert.NotEmpty(Find("Scripted Events/9").GetComponentsInChildren<Enemy>());
		Run("wait 4");
		Assert.Equal("MainMenu", Run("scene"));
	}

	[Fact]
	public void TheFirstTutorialWelcomesAndExplainsTheAbilityMeterOnTheFirstBlueCrash()
	{
		Start("Prologue");
		Run("wait 4");
		Assert.Contains("Welcome! Your friends need you.", Run("screen"));
		Run("click 960 750");
		Run("wait 0.1");
		Assert.DoesNotContain("Welcome!", Run("screen"));
		Run("wait 8");
		Run("click " + Cow);
		Run("wait 6");
		// Three blues followed by yellows: the click at column 0 crashes the blue group, which
		// should open the ability-meter explanation.
		Lay("BBBYYYYYYYY");
		Run("move " + Cell(0, 0));
		Run("click " + Cell(0, 0));
		Run("wait 0.5");
		string screen = Run("screen");
		Assert.Contains("Booster energy accumulates if you crash same color consecutively.", screen);
		Assert.Contains("Tutorial Arrow", screen);
		// While the explanation is open, the test expects both board input and the monster to be
		// off.
		Assert.False(PuzzleBoard.Instance.playerControlEnabled);
		Monster monster = GameObject.FindWithTag("Monster").GetComponent<Monster>();
		Assert.False(monster.enabled);
		// The first click at this point moves the explanation on to its second page, and the
		// second click closes it.
		Run("click 1230 782");
		Run("wait 0.1");
		Assert.Contains("Currently only blue booster is activated", Run("screen"));
		Run("click 1230 782");
		Run("wait 0.1");
		Assert.DoesNotContain("Currently only blue booster", Run("screen"));
		Assert.True(PuzzleBoard.Instance.playerControlEnabled);
		Assert.True(monster.enabled);
		// the survival's waves are not woken with the entities
		Assert.False(Find("Entities/Enemies/Enemy Spawner 1").GetComponent<EnemySpawnPoint>().enabled);
		Assert.False(Find("Entities/Enemies/Enemy Spawner 2").GetComponent<EnemySpawnPoint>().enabled);
	}
}
