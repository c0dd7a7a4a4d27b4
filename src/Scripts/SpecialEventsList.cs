using UnityEngine;

/// <summary>
/// Env and level are 1-based, and HasAlreadyHappened subtracts 1 from each before asking for the
/// level bit.
/// </summary>
public class SpecialEvent {
	int m_Env;
	int m_Level;
	SpecialEventsList.FriendIdx m_Friend;
	SpecialEventsList.BoosterIdx m_Booster;
	SpecialEventsList.SkillIdx m_Skill;
	int m_EncyNewBooster;
	int m_EncyNewSkill;
	int m_EncyNewEnemy;
	int m_EncyNewFriend;
	
	public SpecialEvent(int aEnv, int aLvl, SpecialEventsList.FriendIdx aFriend, SpecialEventsList.BoosterIdx aBooster, SpecialEventsList.SkillIdx aSkill,
		int aNewBooster, int aNewSkill, int aNewEnemy, int aNewFriend) {
		m_Env = aEnv;
		m_Level = aLvl;
		m_Friend = aFriend;
		m_Booster = aBooster;
		m_Skill = aSkill;
		m_EncyNewBooster = aNewBooster;
		m_EncyNewSkill = aNewSkill;
		m_EncyNewEnemy = aNewEnemy;
		m_EncyNewFriend = aNewFriend;
	}
	
	public bool IsThisLevel(int aEnv, int aLvl) {
		return m_Env == aEnv && m_Level == aLvl;
	}
	
	/// <summary>
	/// Called to check if this event has already been unlocked in the player's playback, to see if it should be included into the Encyclopedia
	/// </summary>
	public bool HasAlreadyHappened() {
		bool hasHappened = false;
		
		// Compared as numbers rather than masked, so the event counts once the stored value
		// reaches this level's bit.
		int encoded = PlayerPrefsManager.Levels;
		int targetBit = PlayerPrefsManager.GetLevelBit(m_Env-1, m_Level-1);
		if( targetBit <= encoded ) {
			hasHappened = true;
		}
		
		return hasHappened;
	}
	
	public SpecialEventsList.FriendIdx Friend { get { return m_Friend; } }
	public SpecialEventsList.BoosterIdx Booster { get { return m_Booster; } }
	public SpecialEventsList.SkillIdx Skill { get { return m_Skill; } }
	
	public int NewBooster { get { return m_EncyNewBooster; } }
	public int NewSkill { get { return m_EncyNewSkill; } }
	public int NewEnemy { get { return m_EncyNewEnemy; } }
	public int NewFriend { get { return m_EncyNewFriend; } }
}

//IMPORTANT: Make sure you add here every time you add new friend, boosters or skills!
public class SpecialEventsList {
	/// <summary>
	/// None is -1 so real entries start at 0 and can index arrays directly, as UnlockPopup does.
	/// </summary>
	public enum FriendIdx {
		None = -1,
		Cow,
		Cat,
		Monkey,
		Bear,
	}
	
	public enum BoosterIdx {
		None = -1,
		Speed,
		Attack,
		Shield,
		HealFriend,
	}
	
	public enum SkillIdx {
		None = -1,
		Fireblast,
		WildCard,
		Infinite,
		Slow,
	}
	
	/// <summary>
	/// The last four arguments are encyclopedia bit masks for new booster, skill, enemy and friend.
	/// Each bit should appear once per category, because the results are ORed together, and an int
	/// holds bits 0 to 30. For example, (1 &lt;&lt; 0) + (1 &lt;&lt; 1) = 3 marks enemies 0 and 1.
	/// Each env/level pair should appear only once, since lookups return the first match.
	/// </summary>
	static SpecialEvent[] specialEvents = new SpecialEvent[] {
		new SpecialEvent(1, 2, FriendIdx.Cow, BoosterIdx.Speed, SkillIdx.None,
			1, 0, (1 << 0) + (1 << 1), 1 << 0), //cow + speed
		new SpecialEvent(1, 3, FriendIdx.None, BoosterIdx.Attack, SkillIdx.Fireblast,
			1 << 1, 1 << 0, (1 << 2) + (1 << 3) + (1 << 4), 0 << 0), //attack + fireblast
		new SpecialEvent(2, 1, FriendIdx.Cat, BoosterIdx.None, SkillIdx.None,
			0 << 0, 0 << 0, 1 << 5, 1 << 1), //cat
		new SpecialEvent(2, 2, FriendIdx.None, BoosterIdx.None, SkillIdx.WildCard,
			0 << 0, 1 << 1, 1 << 6, 0 << 0), //wildcard
		new SpecialEvent(2, 3, FriendIdx.Monkey, BoosterIdx.HealFriend, SkillIdx.None,
			1 << 2, 0 << 0, 1 << 7, 1 << 2), //monkey + healfriend
		new SpecialEvent(2, 4, FriendIdx.None, BoosterIdx.None, SkillIdx.None,
			0 << 0, 0 << 0, (1 << 8) + (1 << 9), 0 << 0), //will have nothing
		new SpecialEvent(3, 1, FriendIdx.Bear, BoosterIdx.None, SkillIdx.Infinite,
			0 << 0, 1 << 2, 1 << 10, 1 << 3), //bear + infinite
		new SpecialEvent(3, 2, FriendIdx.None, BoosterIdx.None, SkillIdx.Slow,
			0 << 0, 1 << 3, 1 << 11, 0 << 0), //slow
		new SpecialEvent(3, 3, FriendIdx.None, BoosterIdx.Shield, SkillIdx.None,
			1 << 3, 0 << 0, (1 << 12) + (1 << 13) + (1 << 14), 0 << 0), //shield
		new SpecialEvent(3, 4, FriendIdx.None, BoosterIdx.None, SkillIdx.None,
			0 << 0, 0 << 0, (1 << 15) + (1 << 16), 0 << 0), //nothing
	};
	
	/// <summary>
	/// Grab back a FriendIdx of the friend that was unlocked at the given stage and level
	/// </summary>
	public static FriendIdx FriendUnlockedFor(int aEnv, int aLvl) {
		// Linear scan where the first event for the pair wins. A pair with no event gives None.
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].Friend;
			}
		}
		
		return FriendIdx.None; //didn't find an event
	}
	
	/// <summary>
	/// Grab back a BoosterIdx of the booster that was unlocked at the given stage and level
	/// </summary>
	public static BoosterIdx BoosterUnlockedFor(int aEnv, int aLvl) {
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].Booster;
			}
		}
		
		return BoosterIdx.None; //didn't find an event
	}
	
	/// <summary>
	/// Grab back a SkillIdx of the skill that was unlocked at the given stage and level
	/// </summary>
	public static SkillIdx SkillUnlockedFor(int aEnv, int aLvl) {
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].Skill;
			}
		}
		
		return SkillIdx.None; //didn't find an event
	}
	
	
	//Newly Unlocked stuff
	public static int NewBoosterFor(int aEnv, int aLvl) {
		// A level with no event has no new entries, so this returns 0.
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].NewBooster;
			}
		}
		
		return 0;
	}
	
	public static int NewSkillFor(int aEnv, int aLvl) {
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].NewSkill;
			}
		}
		
		return 0;
	}
	
	public static int NewEnemyFor(int aEnv, int aLvl) {
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].NewEnemy;
			}
		}
		
		return 0;
	}
	
	public static int NewFriendFor(int aEnv, int aLvl) {
		for(int i = 0; i < specialEvents.Length; ++i) {
			if(specialEvents[i].IsThisLevel(aEnv, aLvl)) {
				return specialEvents[i].NewFriend;
			}
		}
		
		return 0;
	}
	
	/// <summary>
	/// Doesn't quite do what it says on the tin, since it marks a ability/skill
	/// as 'new' instead of unlocked.
	/// </summary>
	/// <param name='aEnv'>
	/// A zero based index for the stage number that we just completed
	/// </param>
	/// <param name='aLvl'>
	/// A zero based index for the level that we just completed
	/// </param>
	public static void DoUnlockSkillsAndBoosters(int aEnv, int aLvl) {
		aEnv += 1; aLvl += 1; //these methods are dependent on the values
		              //we happen to use in the editor (1-indexed)
		
		int boostUnlock = (int)BoosterUnlockedFor(aEnv, aLvl);
		int tokenUnlock = (int)SkillUnlockedFor(aEnv, aLvl);
		// Index 0 is Speed, the first booster, and unlocking it clears the ability seen-how-to-use
		// flag.
		if(boostUnlock != (int)BoosterIdx.None) {
			if(boostUnlock == 0) {
				PlayerPrefsManager.SetSeenHowToUseAbility(false);
			}
			PlayerPrefsManager.SetBoosterNewAtIndex(boostUnlock, true);
			PlayerPrefsManager.SetBoosterLockedAtIndex(boostUnlock, false);
		}
		
		// Skills are stored under the token settings. Index 0 is Fireblast, and unlocking it
		// clears the power-up seen flag.
		if(tokenUnlock != (int)SkillIdx.None) {
			if(tokenUnlock == 0) {
				PlayerPrefsManager.SetSeenHowToUsePowerUp(false);
			}
			PlayerPrefsManager.SetTokenNewAtIndex(tokenUnlock, true);
			PlayerPrefsManager.SetTokenLockedAtIndex(tokenUnlock, false);
		}
	}
	
	//Encyclopedia stuff
	
	//Booster
	public static int GetUnlockedEntriesBooster() {
		// Starts empty, so if no event has happened the result is 0.
		int result = 0;
		
		for(int i = 0; i < specialEvents.Length; ++i) {
			if( specialEvents[i].HasAlreadyHappened() ) {
				result |= specialEvents[i].NewBooster;
			}
		}
		
		return result;
	}
	
	//Skill
	public static int GetUnlockedEntriesSkill() {
		int result = 0;
		
		for(int i = 0; i < specialEvents.Length; ++i) {
			if( specialEvents[i].HasAlreadyHappened() ) {
				result |= specialEvents[i].NewSkill;
			}
		}
		
		return result;
	}
	
	//Enemy
	public static int GetUnlockedEntriesEnemy() {
		int result = 0;
		
		for(int i = 0; i < specialEvents.Length; ++i) {
			if( specialEvents[i].HasAlreadyHappened() ) {
				result |= specialEvents[i].NewEnemy;
			}
		}
		
		return result;
	}
	
	//Friend
	public static int GetUnlockedEntriesFriend() {
		int result = 0;
		
		for(int i = 0; i < specialEvents.Length; ++i) {
			if( specialEvents[i].HasAlreadyHappened() ) {
				result |= specialEvents[i].NewFriend;
			}
		}
		
		return result;
	}
}
