using UnityEngine;

/// <summary>
/// The part of the save game (PlayerPrefsManager.cs) that keeps a round's result: it reads the round's friends counter,
/// so it builds once FriendsSavedCounter does.
/// </summary>
public static partial class PlayerPrefsManager
{
	/// <summary>
	/// Keeps the result of the round that just ended when it was won (justWon) in an environment: the level's completion
	/// (the share of its friends saved, as the scoring page counts it) when it beats the best so far, with the growth for
	/// the world map to show; the environment's boss as beaten after its last level; and the next level unlocked, with
	/// the abilities and power-ups that come with it, for the world map to announce.
	/// </summary>
	public static void CompareScores()
	{
		bool won = justWon;
		justWon = false;
		if (!won || CurrentEnv == 0)
		{
			return;
		}

		int env = CurrentEnv;
		int lvl = CurrentLevel;
		FriendsSavedCounter counter = (FriendsSavedCounter)Object.FindObjectOfType(typeof(FriendsSavedCounter));
		int completion = (int)(counter.savedCount * 100.0f / counter.maxCount);
		int best = GetLevelCompletion(env - 1, lvl - 1);
		if (completion > best)
		{
			SetInt("Completion" + (env - 1) + "_" + (lvl - 1), completion);
			SetInt("ConversionEnv", env);
			SetInt("ConversionLvl", lvl);
			SetInt("ConversionOld", best);
			SetInt("ConversionNew", completion);
			DoConvert = 1;
		}

		if (lvl == LEVELS_PER_ENV)
		{
			SetBit("Bosses", env - 1, true);
		}

		int nextEnv = lvl < LEVELS_PER_ENV ? env : env + 1;
		int nextLvl = lvl < LEVELS_PER_ENV ? lvl + 1 : 1;
		int nextBit = GetLevelBit(nextEnv - 1, nextLvl - 1);
		if (nextEnv <= MAX_ENV && (Levels & nextBit) == 0)
		{
			SetInt("Levels", Levels | nextBit);
			HasNew = true;
			UnlockEnv = nextEnv;
			UnlockLvl = nextLvl;
			HasNewLevel = nextLvl;
			SpecialEventsList.DoUnlockSkillsAndBoosters(nextEnv - 1, nextLvl - 1);
		}
	}
}
