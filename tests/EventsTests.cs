using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The prologue's tutorial chain, the scripted events of the levels and the first tutorial (jobs 15, 16 and 20), through Play's level scenes.</summary>
public class EventsTests : Driver
{
	/// <summary>Where the ground point (x, 0, z) is on the screen, as "x y" (raised by the lift, in world units).</summary>
	private static string Ground(float x, float z, float lift = 0f)
	{
		return (752f + 64f * x) + " " + (725.1f - 32f * z - 55.4f * lift);
	}

	/// <summary>Where the board's cell is on the screen, as "x y" (the prologue's puzzle camera stops 4.5 below the others: 270 pixels higher).</summary>
	private static string Cell(int col, int row, bool prologue = true)
	{
		return (37.5f + 40.5f * col) + " " + (567f - (prologue ? 270f : 0f) - 40.5f * row);
	}

	private const string Cow = "720 695", Cat = "848 695";

	/// <summary>Stops the rows coming and lays a bottom row on the emptied board (B P Y G a block, . none).</summary>
	private static void Lay(string row)
	{
		PuzzleBoard.Instance.shiftEnabled = false;
		PuzzleBoard.Instance.RemoveAllBlocks();
		for (int col = 0; col < row.Length; col++)
		{
			int type = "BPYG".IndexOf(row[col]);
			if (type >= 0) PuzzleBoard.Instance.PutBlockAt(BlockManager.Instance.GetBlock((Block.Type)type), col, 0);
		}
	}

	private static GameObject Find(string path)
	{
		return GameObject.Find(path);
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
		Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("Click Hint Hand")));
		Assert.False(PuzzleBoard.Instance.enabled);

		Run("click " + Cow);
		Run("wait 6");
		Assert.True(Events.IsPlayingTutorialSpaceship);
		Assert.Equal(-2.5f, monster.transform.position.x, 1);
		Assert.True(PuzzleBoard.Instance.enabled && PuzzleBoard.Instance.playerControlEnabled);
		MonsterEnergy energy = monster.GetComponent<MonsterEnergy>();
		Assert.True(energy.currentEnergy < 100);
		Assert.Contains("fill your energy bar again", Run("screen"));

		Lay("BBBBBBYYYYY");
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
}
