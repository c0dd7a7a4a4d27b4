/*
 * Drives Level1-1's puzzle board with the Driver's click, move and wait commands and reads the
 * results straight from PuzzleBoard.Instance. StartRound sets the loadout and marks both how-to
 * popups as seen before loading. Lay replaces the board with a fixed layout and turns row shifting
 * off. Rows reads the board back in the same letters, so layouts compare as strings. Cell turns a
 * board position into the screen point that move and click take.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The puzzle half of a level and the board's rules, through Play's level scene.</summary>
public class PuzzleTests : Driver
{
	/// <summary>Where the board's cell is on the screen, as "x y".</summary>
	private static string Cell(int col, int row)
	{
		// x grows and y falls by 63.28125 per cell from column 0, row 0; Cell(1, 0) gives "196.875
		// 885.9375".
		return (133.59375f + 63.28125f * col) + " " + (885.9375f - 63.28125f * row);
	}

	/// <summary>Starts Level1-1 with the loadout and waits for the end of the countdown.</summary>
	private void StartRound(int booster = -1, int token = -1)
	{
		PlayerPrefsManager.boosterLastUsed = booster;
		PlayerPrefsManager.tokenLastUsed = token;
		// With both popups marked seen, the 8.5 second wait is expected to end with player control
		// already on.
		PlayerPrefsManager.SetSeenHowToUseAbility(true);
		PlayerPrefsManager.SetSeenHowToUsePowerUp(true);
		Start("Level1-1");
		Run("wait 8.5");
		Assert.True(PuzzleBoard.Instance.playerControlEnabled);
	}

	/// <summary>Empties the board, stops the rows coming, and lays the rows out (bottom row first; B P Y G a block, . none).</summary>
	private static void Lay(params string[] rows)
	{
		PuzzleBoard board = PuzzleBoard.Instance;
		// Shifting off keeps new rows from pushing up under the laid-out blocks; tests that need
		// rising rows turn it back on after Lay.
		board.shiftEnabled = false;
		board.RemoveAllBlocks();
		for (int row = 0; row < rows.Length; row++)
		{
			for (int col = 0; col < rows[row].Length; col++)
			{
				// Any character outside BPYG, such as '.', gives -1 and leaves the cell empty;
				// Rows maps block types back through the same string.
				int type = "BPYG".IndexOf(rows[row][col]);
				if (type >= 0) board.PutBlockAt(BlockManager.Instance.GetBlock((Block.Type)type), col, row);
			}
		}
	}

	/// <summary>The board's rows, bottom first, as Lay takes them.</summary>
	private static string[] Rows(int count)
	{
		// Trailing empty cells are trimmed, so a row left as "...BB" reads back that way, and an
		// empty row reads as "".
		return Enumerable.Range(0, count).Select(row => new string(Enumerable.Range(0, PuzzleBoard.NCOL).Select(col =>
		{
			Block b = PuzzleBoard.Instance.GetBlockAt(col, row);
			return b == null ? '.' : "BPYG"[(int)b.type];
		}).ToArray()).TrimEnd('.')).ToArray();
	}

	private static int BlinkingCount()
	{
		return PuzzleBoard.Instance.allBlocksInPlay.Count(b => b.blink);
	}

	[Fact]
	public void StashPushesRowsAndAClickOnAGroupCrashesItAndFeedsTheMonster()
	{
		StartRound();
		MonsterEnergy energy = GameObject.FindWithTag("Monster").GetComponent<MonsterEnergy>();
		energy.currentEnergy = 50;
		// The click at 450 966 pushes the stash; the count is taken after one push, and a second
		// push must add exactly NCOL blocks.
		Run("click 450 966");
		Run("wait 0.5");
		int rows = PuzzleBoard.Instance.allBlocksInPlay.Count;
		Run("click 450 966");
		Run("wait 0.5");
		Assert.Equal(rows + PuzzleBoard.NCOL, PuzzleBoard.Instance.allBlocksInPlay.Count);
		Lay("YYYBB");
		Run("move " + Cell(1, 0));
		Run("click " + Cell(1, 0));
		Run("wait 1");
		Assert.Equal(new[] { "...BB" }, Rows(1));
		// Crashing the three yellows raised the energy from 50 to 53.
		Assert.Equal(53, energy.currentEnergy);
	}

	[Fact]
	public void HoverFindsTheSameColourGroupAcrossButNotDiagonally()
	{
		StartRound();
		// Hovering (1,1) joins it to (1,0) and (0,0), which makes three blues; the blues at (0,2)
		// and (2,2) touch that group only diagonally and stay out; the yellow column is a separate
		// group of three.
		Lay("BBPY", "PBPY", "BPBY");
		Run("move " + Cell(1, 1));
		Assert.Equal(3, BlinkingCount());
		Assert.True(PuzzleBoard.Instance.GetBlockAt(0, 0).blink && PuzzleBoard.Instance.GetBlockAt(1, 0).blink && PuzzleBoard.Instance.GetBlockAt(1, 1).blink);
		// objects prints them cut from the sheet's blue column and lit row, the yellows from its plain row
		string objects = Run("objects");
		Assert.Equal(3, Regex.Matches(objects, @"Puzzle Board/Block.* Block cut 0 0\.25\]").Count);
		Assert.Equal(3, Regex.Matches(objects, @"Puzzle Board/Block.* Block cut 0\.5 0\.75\]").Count);
		Run("move " + Cell(3, 2));
		Assert.Equal(3, BlinkingCount());
		// Cell(8, 8) holds no block, so moving there clears every blink.
		Run("move " + Cell(8, 8));
		Assert.Equal(0, BlinkingCount());
	}

	[Fact]
	public void GroupsUnderThreeStayAndNineOrMoreShakeTheBoard()
	{
		StartRound();
		// (0,0) belongs to the bottom row's two blues, below three, so nothing lights and the
		// click leaves all 18 blocks; the nine yellows of the right three columns form one group.
		Lay("BBPYYY", "PPPYYY", "GGGYYY");
		Run("move " + Cell(0, 0));
		Assert.Equal(0, BlinkingCount());
		Run("click " + Cell(0, 0));
		Run("wait 0.5");
		Assert.Equal(18, PuzzleBoard.Instance.allBlocksInPlay.Count);
		Run("move " + Cell(4, 1));
		Run("click " + Cell(4, 1));
		Run("wait 0.1");
		Assert.True(PuzzleBoard.Instance.GetComponent<PuzzleBoardShaker>().IsAnimating());
		Run("wait 1");
		Assert.Equal(new[] { "BBP", "PPP", "GGG" }, Rows(3));
	}

	[Fact]
	public void BlocksAboveFallAndAnEmptyColumnClosesUpTowardsTheSmallerSide()
	{
		StartRound();
		Lay("BPPPG", "YBBBG", "YGYBG");
		Run("move " + Cell(2, 0));
		Run("click " + Cell(2, 0));
		Run("wait 1");
		// The bottom row's three purples crashed, and the blocks above each of them fell one row.
		Assert.Equal(new[] { "BBBBG", "YGYBG", "Y...G" }, Rows(3));
		// This blue group has five blocks: the bottom row's four plus the one above column 3.
		// Crashing it empties column 3, with one column to its right and three to its left.
		Run("move " + Cell(1, 0));
		Run("click " + Cell(1, 0));
		Run("wait 1.5");
		// the emptied column closes up: the smaller side (the right column) moves left
		Assert.Equal(new[] { "YGYG", "Y..G", "...G" }, Rows(3));
	}

	[Fact]
	public void TheTopReachedFreezesTheBoardThenCrashesItAndAScientistHitFreezesItForAWhile()
	{
		StartRound();
		// No two touching cells share a colour, along a row or up a column, so nothing can be
		// crashed and a pushed row meets the top.
		Lay(Enumerable.Range(0, PuzzleBoard.NROW).Select(r => r % 2 == 0 ? "BPYGBPYGBPY" : "YGBPYGBPYGB").ToArray());
		// Lay turned shifting off, and the stash click needs it on to push a row.
		PuzzleBoard.Instance.shiftEnabled = true;
		Run("click 450 966");
		Run("wait 0.1");
		Assert.False(PuzzleBoard.Instance.playerControlEnabled);
		Assert.True(PuzzleBoard.Instance.allBlocksInPlay.All(b => b.paralyzed));
		Run("wait 3.5");
		// After the crash, at most one row's worth of blocks is left.
		Assert.True(PuzzleBoard.Instance.allBlocksInPlay.Count <= PuzzleBoard.NCOL);
		Lay("YYY");
		// After this message the board is frozen: the click 0.1 s later leaves all three yellows
		// in place.
		new ScientistHitMessage();
		Run("wait 0.1");
		Run("move " + Cell(0, 0));
		Run("click " + Cell(0, 0));
		Run("wait 1");
		Assert.Equal(3, PuzzleBoard.Instance.allBlocksInPlay.Count);
		Run("wait 3");
		// Shifting goes off again so that no new row lands before the board is checked for
		// emptiness.
		PuzzleBoard.Instance.shiftEnabled = false;
		Run("move " + Cell(1, 0));
		Run("click " + Cell(1, 0));
		Run("wait 1");
		Assert.Empty(PuzzleBoard.Instance.allBlocksInPlay);
	}

	[Fact]
	public void AGameOverWhileTheTopReachedFreezesTheBoardStopsItForGood()
	{
		StartRound();
		Lay(Enumerable.Range(0, PuzzleBoard.NROW).Select(r => r % 2 == 0 ? "BPYGBPYGBPY" : "YGBPYGBPYGB").ToArray());
		PuzzleBoard.Instance.shiftEnabled = true;
		Run("click 450 966");
		Run("wait 0.1");
		// The energy drops to zero while the board is still frozen from reaching the top.
		GameObject.FindWithTag("Monster").GetComponent<MonsterEnergy>().currentEnergy = 0;
		Run("wait 3.5");
		// the frozen board has crashed; after the game over no rows come up and the mouse lights nothing
		Assert.Empty(PuzzleBoard.Instance.allBlocksInPlay);
		Run("wait 7");
		Assert.Empty(PuzzleBoard.Instance.allBlocksInPlay);
		Assert.False(PuzzleBoard.Instance.playerControlEnabled);
	}

	[Fact]
	public void CrashesOfTheAbilitysColourChargeItAndItFires()
	{
		StartRound(booster: (int)Block.Type.Blue);
		// With a maximum of six, crashing the six blues fills the blue ability, while crashing the
		// six purples first leaves the speed unchanged.
		BoosterEnergyManager.Instance.FindBoosterEnergyOfType(Block.Type.Blue).maxEnergy = 6;
		Platformer3DController monster = GameObject.FindWithTag("Monster").GetComponent<Platformer3DController>();
		float speed = monster.movement.walkSpeed;
		Lay("BBBPPP", "BBBPPP");
		Run("move " + Cell(4, 0));
		Run("click " + Cell(4, 0));
		Run("wait 2");
		Assert.Equal(speed, monster.movement.walkSpeed);
		Run("move " + Cell(0, 0));
		Run("click " + Cell(0, 0));
		Run("wait 2.5");
		// The ability raises walkSpeed by half (checked to three decimals), and ten seconds later
		// it is back to normal.
		Assert.Equal(speed * 1.5f, monster.movement.walkSpeed, 3);
		Run("wait 10");
		Assert.Equal(speed, monster.movement.walkSpeed, 3);
	}

	[Fact]
	public void CollectedTokensChargeThePowerUpAndAFireBlastBurnsTheBoard()
	{
		StartRound(token: (int)Token.Type.FireBlast);
		// Five rows of eleven alternating colours make 55 blocks with no group that a click could
		// crash.
		Lay("BPYGBPYGBPY", "YGBPYGBPYGB", "BPYGBPYGBPY", "YGBPYGBPYGB", "BPYGBPYGBPY");
		Transform monster = GameObject.FindWithTag("Monster").transform;
		for (int i = 0; i < 3; i++)
		{
			// Three tokens are woken 0.1 s apart, each one just above the monster.
			TokenManager.Instance.GetToken().Wake(monster.position + Vector3.up);
			Run("wait 0.1");
		}
		Run("wait 6");
		// The blast removed at least 20 of the 55 blocks.
		Assert.True(PuzzleBoard.Instance.allBlocksInPlay.Count <= 55 - 20);
		Assert.True(PuzzleBoard.Instance.IsCheckComplete);
	}

	[Fact]
	public void InfiniteCrashLetsSingleBlocksCrashAndSlowBoardSlowsTheStash()
	{
		StartRound(token: (int)Token.Type.InfiniteCrash);
		Lay("BPY");
		new TokenEffectTriggeredMessage(Token.Type.InfiniteCrash);
		Run("wait 0.5");
		Assert.Equal(CustomCursor.State.Special, CustomCursor.Instance.state);
		Run("move " + Cell(1, 0));
		Run("click " + Cell(1, 0));
		Run("wait 1");
		Assert.Equal(2, PuzzleBoard.Instance.allBlocksInPlay.Count);
		// at its end the board's backlight stops blinking and fades out before the plain one comes back
		Material backlight = PuzzleBoard.Instance.transform.Find("Grid Backlight").renderer.material;
		float alpha = 1f;
		// The loop runs for at most 600 waits of 0.02 s while the backlight keeps the same
		// material, and it reads the alpha before each wait. The alpha kept is therefore the last
		// one seen before the plain material replaced it.
		for (int frame = 0; frame < 600 && PuzzleBoard.Instance.transform.Find("Grid Backlight").renderer.material == backlight; frame++)
		{
			alpha = backlight.GetColor("_TintColor").a;
			Run("wait 0.02");
		}
		Assert.True(alpha < 0.1f, "the backlight was at " + alpha + " when the plain one came back");
		Run("wait 10");
		// Ten seconds on, the minimum group size is back to three.
		Assert.Equal(3, PuzzleBoard.Instance.minBlocksToCrash);
		Assert.Empty(Engine.errors);

		StartRound(token: (int)Token.Type.Slow);
		new TokenEffectTriggeredMessage(Token.Type.Slow);
		Run("wait 0.5");
		// Slow sets the stash's fillDelay to 5, and it returns to 0.5 after ten seconds.
		Assert.Equal(5f, PuzzleStash.Instance.fillDelay, 3);
		Run("wait 10");
		Assert.Equal(0.5f, PuzzleStash.Instance.fillDelay, 3);
	}
}
