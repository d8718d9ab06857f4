/*
 * Keeps one lazily created ACCOUNT instance whose RecordAccount holds the player's progress,
 * currencies, lives, chests, boosters, tools, actions, collections and settings, read from and
 * written to the encrypted file "account.save" through XMLStoreClass. Most static methods first
 * create the instance if it is missing, and the constructor loads the file or builds and saves
 * defaults. Some mutators save at once (results, money, lives, full version, tutorial flag,
 * rewarded date, ad lives), while the rest only change memory until Save or another saving call
 * runs. Reset drops the instance without saving, so the next call reloads from disk. Reward
 * helpers split a level's money, score or items across its three stars. The unlocked-level count
 * lives in a static field that is never written to the file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The private static field account is the single instance; nearly every public static method
/// repeats the null check before touching account.record, while GetData returns null instead of
/// creating one.
/// </summary>
public class ACCOUNT : XMLStoreClass
{

	/// <summary>
	/// Sent through Root.MessageManager after every money change made by AddMoney, which DecMoney
	/// also calls.
	/// </summary>
	public const string MESSAGE_CHANGED = "MESSAGE_ACCOUNT_CHANGED";

	public const string APP_ID = "ru.daldaza.rooms2";

	public const bool release = true; 
	
	/// <summary>
	/// Forwards the scene id and stars of a RecordResult to the saving overload below.
	/// </summary>
	public static void AddResults (RecordResult result) {
		AddResults (result.scene_id, result.stars);
	}

	/// <summary>
	/// Unlike most mutators here, this writes the file right after merging the result, so every
	/// finished level reaches disk.
	/// </summary>
	public static void AddResults (string scene_id, int stars) {
		if (account == null)
			account = new ACCOUNT ();
		account.addResults (scene_id, stars);
		account.save ();
	}

	/// <summary>
	/// Returns null when the scene has never been played or no results exist yet.
	/// </summary>
	public static RecordResult GetResults (string scene_id) {
		if (account == null)
			account = new ACCOUNT ();
		return account.getRecordResult (scene_id);
	}

	/// <summary>
	/// A scene never played reports 0 failures in a row.
	/// </summary>
	public static int GetFailsInRow (string scene_id) {
		if (account == null) 
			account = new ACCOUNT ();
		RecordResult record = account.getRecordResult (scene_id);
		if (record != null)
			return record.fails_inrow;
		else
			return 0;
	}

	/// <summary>
	/// Comes from LEVELS.GetCompleteLevelsCount, not from anything stored in the record.
	/// </summary>
	public static int GetLevel () {
		if (account == null)
			account = new ACCOUNT ();
		return account.getLevel ();
	}

	//XML
	private RecordAccount record;
	/// <summary>
	/// Both save and load use this name, so they always address the same file.
	/// </summary>
	private string getFileName () { return "account.save"; }

	//Score
	public static int GetScore () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.score;
	}
	public static void AddScore (int count) {
		if (account == null)
			account = new ACCOUNT ();
		// Score changes stay in memory and reach disk only on a later save call.
		account.record.score += count;
	}

	//Money
	public static void AddMoney (Money dMoney) {
		if (account == null)
			account = new ACCOUNT ();

		// The value Money.Add returns is stored back into the record; DecMoney reaches here with
		// negated amounts.
		account.record.money = account.record.money.Add (dMoney);

		// The file is written before the message goes out, so listeners react to an already saved
		// balance.
		account.save ();
				
		// When ObjBase.ROOT is null the change is still saved but no change message is sent.
		if (ObjBase.ROOT != null)
			ObjBase.ROOT.GetComponent<Root> ().MessageManager (MESSAGE_CHANGED);

	}

	public static void DecMoney (Money dMoney) {
		if (account == null)
			account = new ACCOUNT ();
		
		// Each of the three currency fields is negated and routed through AddMoney, so a spend
		// also saves and broadcasts; nothing here checks that the balance stays at or above zero.
		Money subtractMoney = new Money ();
		subtractMoney.ingame = -dMoney.ingame;
		subtractMoney.real = -dMoney.real;
		subtractMoney.special = -dMoney.special;

		AddMoney (subtractMoney);

	}
		
	public static Money GetMoney () {
		if (account == null)
			account = new ACCOUNT ();

		return account.record.money;
	}

	public static void AddAward (RecordAward award) {
		if (account == null)
			account = new ACCOUNT ();
		if (award != null) {
			// AddMoney saves before AddWeapon runs, and AddWeapon does not save, so the booster
			// reaches disk only on a later save.
			AddMoney (award.money);
			// An award with no booster (NONE) pays only its money and adds no weapon.
			if (award.person != Match3Item.Type.NONE) {
                AddWeapon(award.person, 1);
			}
		}
	}

	public static void AddChest (RecordChest chest) {
		if (account == null)
			account = new ACCOUNT ();
		if (chest != null) {
			// As in AddAward, the booster is added after the money save and is not written by this
			// call.
			AddMoney (chest.money);
			if (chest.personType !=  Match3Item.Type.NONE) {
				AddWeapon (chest.personType, 1);
			}
		}
	}

	public static void RestartChest (RecordChest.Type type) {
		// The open time is now plus the chest type's maximum wait; for example 3600 seconds gives
		// a time one hour from now in UTC.
		int seconds = BALLANCE.GetChestOpenTimeMax (type);
		DateTime openTime = DateTime.UtcNow.AddSeconds (seconds);

		RestartChest (type, openTime);
	}

	public static void RestartChest (RecordChest.Type type, DateTime openTime) {
		if (account == null)
			account = new ACCOUNT ();
		// Stored as a Windows file time (100-nanosecond ticks since 1601 UTC) in a long so it can
		// be serialized.
		long fileTime = openTime.ToFileTimeUtc();
		bool modify = false;

		// Every entry of that type gets the new time; an entry is added only if none matched. The
		// change is not saved here.
		foreach (RecordChestTime chestTime in account.record.chest_times) {
			if (chestTime.type == type) {
				modify = true;
				chestTime.time = fileTime;
			}
		}
			
		if (!modify) {
			RecordChestTime time = new RecordChestTime ();
			time.type = type;
			time.time = fileTime;
			account.record.chest_times.Add (time);
		}
	}

	public static DateTime GetChestOpenTime (RecordChest.Type type) {
		if (account == null)
			account = new ACCOUNT ();

		foreach (RecordChestTime chestTime in account.record.chest_times) {
			if (chestTime.type == type) {
				return DateTime.FromFileTimeUtc (chestTime.time);
			}
		}

		// DateTime.MaxValue means no timer is stored for that type.
		return DateTime.MaxValue;
	}

	//Life
	public static int GetLife () {
		if (account == null)
			account = new ACCOUNT ();

		return account.record.life;
	}

	public static void SpendLife () {
		if (account == null)
			account = new ACCOUNT ();
		// The spend time is stamped only when dropping from full, so the timer starts when the
		// player first falls below LIFE_MAX.
		if (account.record.life == BALLANCE.LIFE_MAX)
			SetSpendLifeTime ();
		// Clamped so spending at 0 lives keeps 0 rather than going negative.
		account.record.life = Mathf.Max (account.record.life - 1, 0); 
		account.save ();
		NotificationsManager.Push ();
	}

	public static void SetSpendLifeTime () {
		SetSpendLifeTime (DateTime.UtcNow);
	}

	public static void SetSpendLifeTime (DateTime time) {
		if (account == null)
			account = new ACCOUNT ();
		account.record.life_spend_time = time.ToFileTimeUtc ();
	}

	public static void AddLife () {
		AddLife (1);
	}

	public static void AddLife (int dlife) {
		if (account == null)
			account = new ACCOUNT ();
		// Clamped at LIFE_MAX; for example life 4, LIFE_MAX 5 and dlife 3 give 5.
		account.record.life = Mathf.Min(account.record.life + dlife, BALLANCE.LIFE_MAX); 
		account.save ();

		Debug.Log ("----- add life! ----- dlife=" + dlife + " life=" + account.record.life);
		NotificationsManager.Push ();
	}

	
	public static long GetLifeSpendTime () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.life_spend_time;
	}

	/// <summary>
	/// Turns the stored file time back into a UTC DateTime.
	/// </summary>
	public static DateTime GetLifeSpendDate () {
		return DateTime.FromFileTimeUtc (GetLifeSpendTime ());
	}

	//Scenes	
	public static uint GetCompleteSceneCount () {
		if (account == null)
			account = new ACCOUNT ();
		return account.getCompleteSceneCount();
	}

	//XK
	public static bool GetXK () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.xk;
	}


    //VERSION
    private static int LEVELS_UNLOCKED = -1; // минимальное количество доступных уровней
    /// <summary>
    /// With the single entry 999, UpdateLevelsUnlocked's loop never runs and the unlocked count
    /// always becomes 999.
    /// </summary>
    public static int[] FREE_LEVELS_COUNTS = { 999 }; // сколько уровней обычно бесплатно

	public static bool IsFull () {
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.version == RecordAccount.Version.FULL)
			return true;
        return false;
	}

	/// <summary>
	/// SetFull saves at once, while SetVersion below changes memory only.
	/// </summary>
	public static void SetFull () {
		if (account == null)
			account = new ACCOUNT ();
		account.record.version = RecordAccount.Version.FULL;
		account.save ();
	}

	public static RecordAccount.Version GetVersion () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.version;
	}

	public static void SetVersion (RecordAccount.Version version) {
		if (account == null)
			account = new ACCOUNT ();
		account.record.version = version;
	}
	
	//VERSION 

	//Arena
	private static int GetMoney(int money, int stars, int starsLast) {
		// Gives each new star a third of money and gives the third star the remainder; with money
		// 10 the step is 3, going 0 to 2 stars pays 6 and 1 to 3 pays 10 - 3 = 7.
		if (stars > starsLast) {
			// money / 3 is integer division, so the floor happens before FloorToInt.
			int rewardPerStar = Mathf.FloorToInt(money / 3);
			if (stars < 3)
				return rewardPerStar * (stars - starsLast);
			return money - rewardPerStar * starsLast;
		}
		// With no new stars the replay pays a tenth of money per star, at least 1; for example 2
		// stars and money 10 pay 2.
		return Mathf.Max (1 /*WIN_MONEY_MIN*/, Mathf.FloorToInt (stars * money / 10));
    }


	private static int GetScore (int scoreBase, int stars, int starsLast) {
		// With scoreBase 100 each of the first two stars is worth 33 and the third 34, so 0 to 1
		// to 2 to 3 adds 33 + 33 + 34 = 100.
		int scorePerStar = Mathf.FloorToInt(scoreBase / 3);
		int scorePerOverStar = scoreBase - scorePerStar * 2;
		if (stars > starsLast) {
			int dstars = stars - starsLast;
			if (dstars == 3)
				return scoreBase;
			else if (stars < 3) {
				if (dstars < 2)
					return scorePerStar;
				else if (dstars < 3)
					return scorePerStar * 2;
			}
			else {
				// Reaching 3 stars pays the over-star part, plus one normal star when two stars
				// are new; from 1 star that is 33 + 34 = 67.
				if (dstars == 1)
					return scorePerOverStar;
				else if (dstars == 2) 
					return scorePerStar + scorePerOverStar;
			}
		}
		// A replay without new stars gives stars * scoreBase / 9 in integers; 3 stars and 100 give
		// 33.
		return Mathf.FloorToInt (stars * scoreBase / 9);
	}

	/// <summary>
	/// Same thirds split as GetMoney, but a replay with no new stars gives no items.
	/// </summary>
	private static int GetItemCount (int count, int stars, int starsLast) {
		if (stars > starsLast) {
			int rewardPerStar = Mathf.FloorToInt(count / 3);
			if (stars < 3)
				return rewardPerStar * (stars - starsLast);
			return count - rewardPerStar * starsLast;
		}
		return 0;
	}
	

	/// <summary>
	/// -1 means the index has no level; 0 means a known level without stars.
	/// </summary>
	public static int GetStars (int level_index) {
		RecordLevel record = LEVELS.GetLevel (level_index);
		if (record != null)
			return GetStars (record.id);
		else return -1;
	}

	public static int GetStars (string arena_id) {
		if (account == null)
			account = new ACCOUNT ();
		return account.getStars (arena_id);
	}

	/// <summary>
	/// Sums stars over all results, counting negative values as 0.
	/// </summary>
	public static int GetStars () {
		if (account == null)
			account = new ACCOUNT ();
		return account.getStars ();
	}

	//Sound
	public static bool GetMusicState () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.musicOn;
	}

	/// <summary>
	/// Music, sound and language setters change memory only; Save persists them.
	/// </summary>
	public static void SetMusicState (bool on) {
		if (account == null)
			account = new ACCOUNT ();
		account.record.musicOn = on;
	}

	public static bool GetSoundState () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.soundOn;
	}

	public static void SetSoundState (bool on) {
		if (account == null)
			account = new ACCOUNT ();
		account.record.soundOn = on;
	}

	//Language
	public static void SetLanguage (Language language) {
		if (account == null)
			account = new ACCOUNT ();
		account.record.language = language;
	}

	//DateTime
	private static float getSeconds (DateTime dateTime) {
		// Month and year are ignored; for example the 2nd at 00:00:10 gives 10 + 2 * 86400 =
		// 172810.
		return dateTime.Second + dateTime.Minute * 60 + dateTime.Hour * 3600 + dateTime.Day * 3600 * 24;
	}

	public static int GetSolvedNumber () {
		if (account == null)
			account = new ACCOUNT ();

		// Counts results with at least one star; no results array gives 0.
		if (account.record.results == null)
			return 0;
		
		int count = 0;
		foreach (RecordResult result in account.record.results)
			if (result.stars > 0)
				count++;
		return count;
	}

	public static int GetLevelsUnlocked () {
		// LEVELS_UNLOCKED starts at -1 and is not saved, so it is computed on first use and cached
		// until UpdateLevelsUnlocked or SetLevelsUnlocked changes it.
		if (LEVELS_UNLOCKED < 0) // данное значение установлено ранее чистым?
			UpdateLevelsUnlocked ();
		return LEVELS_UNLOCKED;
	}


	public static void UpdateLevelsUnlocked () {
		if (account == null)
			account = new ACCOUNT ();
		int lastLevelIndex = LEVELS.GetLastLevelIndex ();
        UpdateLevelsUnlocked(lastLevelIndex);
	}


    public static void UpdateLevelsUnlocked(int maxLevelIndex)
    {
        int n = 0;

        // Picks the last threshold index i that maxLevelIndex exceeds, then unlocks
        // FREE_LEVELS_COUNTS[i + 1]; the final entry is never used as a threshold.
        for (int i = 0; i < FREE_LEVELS_COUNTS.Length - 1; i++)
        {
            if (maxLevelIndex > FREE_LEVELS_COUNTS[i])
                n = i + 1;
        }
        SetLevelsUnlocked(FREE_LEVELS_COUNTS[n]);
    }


	public static bool IsAdsAvailable () {
		// With the shown array the unlocked count is 999, which is not above 999, so this is true
		// only if SetLevelsUnlocked stored more.
		if (GetLevelsUnlocked () > FREE_LEVELS_COUNTS[0] && GetVersion () != RecordAccount.Version.FULL)
			return true;
		return false;
	}

	public static void SetLevelsUnlocked (int n) {
		LEVELS_UNLOCKED = n;
	}

	public static bool IsAdsMode () {
		// FULL never shows ads and LITE, the default for new accounts, always does; any other
		// version depends on the unlocked count.
		if (GetVersion () == RecordAccount.Version.FULL)
			return false;
		if (GetVersion () == RecordAccount.Version.LITE)
			return true;
		if (GetLevelsUnlocked () > FREE_LEVELS_COUNTS[0])
			return true;
		return false;
	}

	//Weapon

	public static List<RecordWeapon> GetWeapon () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.weapon;
	}

	public static int GetWeapon (Match3Item.Type type) {
		if (account == null)
			account = new ACCOUNT ();

		if (account.record.weapon != null)		
		foreach (RecordWeapon recordWeapon in account.record.weapon) {
			if (recordWeapon != null && recordWeapon.type == type)
				return recordWeapon.count;
		}
		// -1 means no entry for this booster type, which differs from an entry holding 0.
		return -1;
	}

	public static void AddWeapon (Match3Item.Type type, int count) {
		if (account == null)
			account = new ACCOUNT ();

		RecordWeapon newWeapon = new RecordWeapon ();
		newWeapon.type = type;
		newWeapon.count = count;

		// An existing entry of the same type is increased; otherwise the new entry is appended.
		// Nothing here saves.
		if (account.record.weapon != null) {
			bool add = false;
			foreach (RecordWeapon recordWeapon in account.record.weapon) {
				if (recordWeapon != null && recordWeapon.type == type) {
					recordWeapon.count += count;
					add = true;
					break;
				}
			}
			if (!add)
				account.record.weapon.Add (newWeapon);				
		} else {
			// The list is created on the first booster ever gained, which also turns on
			// person_tutorial.
			account.record.weapon = new List<RecordWeapon> ();
			account.record.weapon.Add (newWeapon);
			account.record.person_tutorial = true;
			Debug.Log ("-------->>> person_tutorial = true <<<-------");
		}
	}

    public static bool PersonTutorRequired()
    {
        if (account == null)
            account = new ACCOUNT();
        return account.record.person_tutorial;
    }

    public static void PersonTutorUsed()
    {
        if (account == null)
            account = new ACCOUNT();
        account.record.person_tutorial = false;
        // Clearing the tutorial flag is saved at once.
        account.save();
    }

    //Misc

    public static bool IsAvailableLevel (RecordLevel level) {
		// A level is open when it already has stars, or when it has no previous level or the
		// previous one has stars.
		if (level == null)
			return false;
		if (GetStars (level.id) > 0)
			return true;
		RecordLevel prev = LEVELS.GetPreviousLevel (level.id);
		if (prev == null || GetStars (prev.id) > 0)
			return true;

		return false;
	}

	public static void SetLastRewardedDate () {
		if (account == null)
			account = new ACCOUNT ();
		// Saved at once; new accounts start with their creation time here.
		account.record.rewarded_time = DateTime.UtcNow.ToFileTimeUtc ();
		account.save ();
	}

	public static DateTime GetLastRewardedDate () {
		if (account == null)
			account = new ACCOUNT ();
		return (DateTime.FromFileTimeUtc (account.record.rewarded_time));
	}

	//LocationState

	public static void SetLocationState (RecordLocationState locationState) {
		if (account == null)
			account = new ACCOUNT ();
		// Replaces the first state with the same location id, or appends; not saved.
		account.setLocationState (locationState);
	}

	public static void RemoveLocationState (string location_id) {
		if (account == null)
			account = new ACCOUNT ();
		account.removeLocationState (location_id);
	}

	public static RecordLocationState GetLocationState (string location_id) {
		if (account == null)
			account = new ACCOUNT ();
		return account.getLocationState (location_id);
	}

	//Tools

	public static List<ToolType> GetTools () {
		if (account == null)
			account = new ACCOUNT ();
		return account.record.tools;
	}

	public static void RemoveTools (List<ToolType> tools) {
		if (tools != null)
			foreach (ToolType tool in tools)
				RemoveTool (tool);
	}

	public static void RemoveTool (ToolType tool) {
		if (account == null)
			account = new ACCOUNT ();
		// AddTool keeps the list free of duplicates, so removing one occurrence removes the tool.
		if (account.record.tools != null && account.record.tools.Contains (tool))
			account.record.tools.Remove (tool);
	}

	public static void AddTool (List<ToolType> tools) {
		if (tools != null)
			foreach (ToolType tool in tools)
				AddTool (tool);
	}

	public static void AddTool (ToolType tool) {
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.tools == null)
			account.record.tools = new List<ToolType> ();
		if (!account.record.tools.Contains (tool))
			account.record.tools.Add (tool);
	}

	public static bool HasTool (ToolType tool) {
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.tools != null)
			return account.record.tools.Contains (tool);
		return false;
	}

	public static bool HasTools (List<ToolType> tools) {
		if (account == null)
			account = new ACCOUNT ();
		// A null request means nothing is needed; a player with no tool list fails any non-null
		// request, even an empty one.
		if (tools == null)
			return true;
		if (account.record.tools != null) {
			foreach (ToolType tool in tools) {
				if (!account.record.tools.Contains (tool))
					return false;
			}
			return true;
		}
		return false;
	}

	//Actions

	public static void AddActionCompleted (string action_id) {
		if (account == null)
			account = new ACCOUNT ();
		// Marking an action completed also clears its restarted mark, so IsActionRestarted then
		// returns false.
		if (account.record.actions_completed == null)
			account.record.actions_completed = new List<string> ();
		if (!account.record.actions_completed.Contains (action_id))
			account.record.actions_completed.Add (action_id);
		if (account.record.actions_restarted != null && account.record.actions_restarted.Contains (action_id))
			account.record.actions_restarted.Remove (action_id);
	} // удалить completed из restarted

	public static bool IsActionCompleted (string action_id) {
		if (account == null)
			account = new ACCOUNT ();

		var actions = account.record.actions_completed;
		if (actions != null)
			return actions.Contains (action_id);
		return false;
	}

	public static bool IsActionCompleted (int action_index) {
		// An index that LOCATIONS does not resolve counts as not completed.
		RecordAction action = LOCATIONS.GetAction (action_index);
		if (action != null)
			return IsActionCompleted (action.id);
		return false;
	}

	public static void RestartAction (string action_id) {

		// A null id is ignored and an id already marked restarted is not added twice; completed
		// marks are left unchanged.
		if (action_id == null)
			return;

		if (account == null)
			account = new ACCOUNT ();

		if (account.record.actions_restarted == null)
			account.record.actions_restarted = new List<string> ();

		if (!account.record.actions_restarted.Contains (action_id))
			account.record.actions_restarted.Add (action_id);
	}

	public static bool IsActionRestarted (int action_index) {
		RecordAction action = LOCATIONS.GetAction (action_index);
		if (action != null)
			return IsActionRestarted (action.id);
		return false;
	}

	public static bool IsActionRestarted (string action_id) {
		if (account == null)
			account = new ACCOUNT ();

		var actions = account.record.actions_restarted;
		if (actions != null)
			return actions.Contains (action_id);
		return false;
	}

	//								

	public static void SpendSpecial (int dspecial) {
		if (account == null)
			account = new ACCOUNT ();

		// Clamped at 0, for example 3 special minus 5 gives 0; not saved and no change message is
		// sent.
		account.record.money.special = Mathf.Max (0, account.record.money.special - dspecial);
	}

	//LifeAds

	public static int LifeAdsCount () { // сколько жизней можно накопить рекламой
		if (account == null)
			account = new ACCOUNT ();

		if (account.record.life_ads_count < 1) { // все закончилось
			if (account.record.life_ads_date == 0) { // сюда мы не должны попадать, пока не будет первой инициализации
				account.record.life_ads_count = BALLANCE.BUY_LIFE_ADS_COUNT;
				account.save ();
			}
			else 
			{
				// life_ads_date holds the latest WithdrawLifeAds call, so the refill wait runs
				// from the last withdrawal.
				DateTime last = DateTime.FromFileTimeUtc (account.record.life_ads_date);
				DateTime now = DateTime.UtcNow;
				if ((now - last).TotalHours >= BALLANCE.BUY_LIFE_ADS_DELAY) { // если прошло достаточно времени, то жизни приходят заново
					account.record.life_ads_count = BALLANCE.BUY_LIFE_ADS_COUNT;
					account.save ();
				}
			}
		}
		return account.record.life_ads_count;
	}

	public static void WithdrawLifeAds () { // снять жизнь при начале уровня
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.life_ads_count > 0)
			account.record.life_ads_count--;
		// The date is restamped on every withdrawal, even at 0, which restarts the refill wait.
		account.record.life_ads_date = DateTime.UtcNow.ToFileTimeUtc ();
		account.save ();
	}

	//Global score

	public static void AddGlobalScore (Match3Score score) {
		if (account == null)
			account = new ACCOUNT ();

		if (account.record.global_score == null)
			account.record.global_score = new List<RecordScore> ();

		// Each incoming type is added to every stored entry of that type, or appended if none
		// matches; not saved here.
		List<RecordScore> scores = score.GetRecordScores ();
		if (scores != null) {
			if (scores.Count > 0) {
				foreach (RecordScore record in scores) {
					bool add = false;
					foreach (RecordScore account_record in account.record.global_score) {
						if (account_record != null && account_record.type == record.type) {
							account_record.count += record.count;
							add = true;
						}
					}
					if (!add)
						account.record.global_score.Add (record);
				}
			}
		}
	}

	/// <summary>
	/// Appends one UTF-8 line to text-global-score.txt: last level id or "none", each score, the
	/// current location id if any, and whole seconds since startup rounded up.
	/// </summary>
	private static void SaveGlobalScore (List<RecordScore> scores) {
		if (scores != null) {
			RecordLevel level = LEVELS.GetLevel (LEVELS.GetLastLevelIndex ());
			string data = ((level != null) ? level.id : "none") + ": ";
			for (int i = 0; i < scores.Count; i++) {
				data += scores [i].ToString () + " ";
			}
			if (Location.GetCurrLocation () != null) {
				data += " " + Location.GetCurrLocation ().id;
			}
			data += " t=" + Mathf.CeilToInt (Time.realtimeSinceStartup);
			data += "\n";
			string path = getPath () + "text-global-score.txt";
			File.AppendAllText (path, data, Encoding.UTF8);
		}
	}

	public static Match3Score GetGlobalScore () {
		if (account == null)
			account = new ACCOUNT ();
		// global_score stays null until AddGlobalScore first runs.
		return new Match3Score (account.record.global_score);
	}

	//Collection

	public static RecordCollectionState StartCollection (RecordCollection collection) {
		// Returns the stored state for this collection if present; otherwise adds a new one with
		// id "<collection id>-state", start time now and completion from collection.IsComplete().
		// Not saved.
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.collections == null)
			account.record.collections = new List<RecordCollectionState> ();
		foreach (RecordCollectionState collectionState in account.record.collections) {
			if (collectionState != null && collectionState.collection_id == collection.id)
				return collectionState;
		}
		DateTime now = DateTime.UtcNow;
		long time = now.ToFileTimeUtc ();
		RecordCollectionState state = new RecordCollectionState ();
		state.id = collection.id + "-state";
		state.collection_id = collection.id;
		state.complete = collection.IsComplete ();
		state.start_date = time;
		account.record.collections.Add (state);

		return state;
	}

	public static void SetCollection (RecordCollectionState state) {
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.collections == null)
			account.record.collections = new List<RecordCollectionState> ();
		// Every state with the same collection id is replaced; the new state is appended only when
		// none matched.
		int index = -1;
		for (int i = 0; i < account.record.collections.Count; i++) {
			if (account.record.collections [i] != null && account.record.collections [i].collection_id == state.collection_id) {
				index = i;
				account.record.collections [i] = state;
			}
		}
		if (index < 0)
			account.record.collections.Add (state);
	}

	public static RecordCollectionState GetCollectionState (string collection_id) {
		if (account == null)
			account = new ACCOUNT ();
		if (account.record.collections != null) {
			foreach (RecordCollectionState collection in account.record.collections) {
				if (collection != null && collection.collection_id == collection_id)
					return collection;
			}
		}
		// null means the collection was never started or set.
		return null;
	}

	//Payment
	public static bool HasPayments {
		get {
			if (account == null)
				account = new ACCOUNT ();
			return account.record.has_payments;
		}
		// The flag changes memory only; Save writes it.
		set {
			if (account == null)
				account = new ACCOUNT ();
			account.record.has_payments = value;
		}
	}

	//Save
	public static void Save () {
		if (account == null)
			account = new ACCOUNT ();
		// Writes every unsaved in-memory change, such as score, tools, chest times and settings.
		account.save ();
	}

	//Reset
	public static void Reset () {
		// Unsaved changes are dropped; the next call builds a new instance that reloads the file.
		if (account != null)
			account = null;
	}

	//Private
	private static ACCOUNT account = null;

	public ACCOUNT () {
		// Constructing always loads, so the first static call reads the file.
		load ();
	}

	public void save () {
		// Writes the whole record with SaveToEncrypted under the same file name load reads.
		SaveToEncrypted (record, getFileName ());
		fileExist = true;
	}

	public void load () {
		object obj = LoadFromEncrypted (typeof(RecordAccount), getFileName ());
		if (obj != null) {
			record = (RecordAccount)obj;
			fileExist = true;
		}
		// record is null on a new instance, so a failed or empty load leads to defaults that are
		// saved right away.
		if (record == null) {
			create ();
			save ();
		}
		if (record.language != Language.RUS_ENG)
			PUBLIC.language = record.language;
	}

	/// <summary>
	/// The constructor's load either reads the file or calls save, so Exist is true for any
	/// constructed instance.
	/// </summary>
	private bool fileExist;

	public bool Exist () {
		return fileExist;
	}

	/// <summary>
	/// Sets defaults in memory: full lives, LITE, music and sound on, tutorial on, each chest's
	/// first opening at now plus its constant, and the rewarded time now. load saves afterwards.
	/// </summary>
	public void create () {
		record = new RecordAccount (); 
		record.money = new Money ();
		record.money = new Money ();
		record.money.ingame = 0;
		record.money.special = 0;
		record.chest_times = new List<RecordChestTime> ();
		record.chest_times.Add (new RecordChestTime () { type = RecordChest.Type.COOPER, time = DateTime.UtcNow.AddSeconds (BALLANCE.CHEST_COOPER_TIME).ToFileTimeUtc () });
		record.chest_times.Add (new RecordChestTime () { type = RecordChest.Type.SILVER, time = DateTime.UtcNow.AddSeconds (BALLANCE.CHEST_SILVER_TIME).ToFileTimeUtc () });
		record.chest_times.Add (new RecordChestTime () { type = RecordChest.Type.GOLDEN, time = DateTime.UtcNow.AddSeconds (BALLANCE.CHEST_GOLDEN_TIME).ToFileTimeUtc () });
		record.life = BALLANCE.LIFE_MAX;
		record.version = RecordAccount.Version.LITE;
		record.musicOn = true;
		record.soundOn = true;
		record.person_tutorial = true;
		record.xk = false;

		record.rewarded_time = DateTime.UtcNow.ToFileTimeUtc ();

		PUBLIC.OutDebug ("--->> ACCOUNT.create: " + record.ToString ());
	}

    public RecordResult getRecordResult(string sceneID)
    {
        // Linear search by scene id; null when no results exist or none match.
        if (record.results == null) return null;
        foreach (RecordResult result in record.results) if (result.scene_id == sceneID) return result;
        return null;
    }

    public int getStars (string arena_id) {
		RecordResult result = getRecordResult (arena_id);
		if (result != null)
			return result.stars;
		return 0;
	}

	public int getStars () {
		int stars = 0;
		if (record.results != null)
			foreach (RecordResult result in record.results) 
				if (result != null)
					stars += Mathf.Max (0, result.stars);
		return stars;
	}

	public int getLevel () { // количество пройденных уровней
		return LEVELS.GetCompleteLevelsCount ();
	}

	public void addResults (string scene_id, int stars) {
		Debug.Log ("addResults: scene_id=" + scene_id + " stars=" + stars);
		// An existing result keeps its best stars; a loss (stars below 1) adds one to fails_inrow
		// and a win resets it, so 2 stored stars and a 0-star retry keep 2 stars and give 1 fail.
		RecordResult newResult = getRecordResult (scene_id);
		if (newResult != null) {
			newResult.stars = Mathf.Max (newResult.stars, stars);
            if (stars < 1) newResult.fails_inrow++;
            else newResult.fails_inrow = 0;
        }
		else {
            // A first result gets first_win_time now even when it is a loss, with fails_inrow 1
            // for a loss and 0 for a win.
            if (stars < 1) newResult = new RecordResult { scene_id = scene_id, stars = stars, first_win_time = DateTime.UtcNow.ToFileTimeUtc(), fails_inrow = 1 };
            else newResult = new RecordResult { scene_id = scene_id, stars = stars, first_win_time = DateTime.UtcNow.ToFileTimeUtc(), fails_inrow = 0 };
            if (record.results == null)
				record.results = new RecordResult[1]{ newResult };
			else {
				// The array grows by one each time a new scene is recorded, copying the old
				// entries first.
				RecordResult[] array = new RecordResult[record.results.Length + 1];
				record.results.CopyTo (array, 0);
				array [array.Length - 1] = newResult;
				record.results = array;
			}
		}
	}

	public uint getCompleteSceneCount () {
		if (record.results == null)
			return 0;
		uint completeScene = 0;
		for (int j = 0; j < record.results.Length; j++) {
			RecordResult result = this.record.results [j];
			if (result != null && result.stars > 0)
				completeScene++;
		}
		return completeScene;
	}

	public void setLocationState (RecordLocationState recordLocation) {
		if (record.locations == null)
			record.locations = new List<RecordLocationState> ();
		foreach (RecordLocationState location in record.locations) {
			// The loop stops right after Remove because changing the list would break the ongoing
			// enumeration.
			if (location != null && location.location_id == recordLocation.location_id) {
				record.locations.Remove (location);
				break;
			}
		}
		record.locations.Add (recordLocation);
	}

	public void removeLocationState (string location_id) {
		// Matches are collected first and removed afterwards, so every match is removed without
		// changing the list while enumerating it.
		List<RecordLocationState> locations = new List<RecordLocationState> ();
		if (record.locations != null)
			foreach (RecordLocationState locationState in record.locations) {
				if (locationState.location_id == location_id)
					locations.Add (locationState);
			}
		if (locations.Count > 0)
			foreach (RecordLocationState locationState in locations) {
				Debug.Log ("remove location state: " + locationState.location_id);
				record.locations.Remove (locationState);
			}
	}

	public RecordLocationState getLocationState (string location_id) {
		if (record.locations != null) {
			foreach (RecordLocationState location in record.locations) {
				if (location != null && location.location_id == location_id)
					return location;
			}
		}
		return null;
	}

	/// <summary>
	/// Declared with new, so it hides object.ToString and runs only when called through an ACCOUNT
	/// reference.
	/// </summary>
	public new string ToString () {
		return "ACCOUNT[ money=" + record.money + "]";
	}

	//RecordData - данные игры/уровня.
	//Эти данные не имеют отношения к аккаунту, поэтому были перенесены сюда.
	
	public static RecordData GetData () {
		// Returns null when no instance exists yet, unlike SetData, which creates one; SetData
		// does not save.
		if (account != null)
		return account.record.data;
		return null;
	}
	
	public static void SetData (RecordData data) {
		if (account == null)
			account = new ACCOUNT ();
		account.record.data = data;
	}





}
