/*
 * Wraps Unity's PlayerPrefs in static helpers: the common ones key values by the PrefKey enum's
 * name, and the progress ones store game state under a literal prefix plus the current GameMode
 * name, sometimes followed by a level number. Each progress call first asks GetGameMode, which
 * itself reads PrefKey.GameMode, so calling SetGameMode switches which set of saved lives, coins,
 * scores and levels every later call sees. Level numbers turn into checkpoints, world labels and
 * scene names by grouping levels in fours for Classic and threes for Modern.
 */
using System;
using UnityEngine;

public class PrefManager : MonoBehaviour
{
	#region common

	public static void SetString(PrefKey key, string value)
	{
		PlayerPrefs.SetString(key.ToString (), value);
	}
	
	public static string GetString(PrefKey key, string defaulValue)
	{
		return PlayerPrefs.GetString(key.ToString(), defaulValue);
	}
	
	public static void SetInt(PrefKey key, int value)
	{
		PlayerPrefs.SetInt(key.ToString (), value);
	}
	
	public static int GetInt(PrefKey key, int defaulValue)
	{
		return PlayerPrefs.GetInt(key.ToString(), defaulValue);
	}
	
	public static void SetBool(PrefKey key, bool value)
	{
		// Bools are kept as ints 1 or 0; GetBool treats only a stored 1 as true, so any other int
		// reads back as false.
		PlayerPrefs.SetInt(key.ToString (), value ? 1 : 0);
	}
	
	public static bool GetBool(PrefKey key, bool defaulValue)
	{
		return PlayerPrefs.GetInt (key.ToString (), defaulValue ? 1 : 0) == 1;
	}
	
	public static void SetFloat(PrefKey key, float value)
	{
		PlayerPrefs.SetFloat(key.ToString (), value);
	}
	
	public static float GetFloat(PrefKey key, float defaulValue)
	{
		return PlayerPrefs.GetFloat(key.ToString(), defaulValue);
	}
	
	public static DateTime GetDate(PrefKey key)
	{
		string prefKey = key.ToString ();
		// The date is spread over six int keys made by suffixing the key name; with none stored
		// this yields 1970-01-01 00:00:00, and the result is always marked Utc.
		return new DateTime (PlayerPrefs.GetInt (prefKey + "sYear", 1970), PlayerPrefs.GetInt (prefKey + "sMonth", 1), PlayerPrefs.GetInt (prefKey + "sDate", 1), 
		                     PlayerPrefs.GetInt (prefKey + "sHour", 0), PlayerPrefs.GetInt (prefKey + "sMinute", 0), PlayerPrefs.GetInt (prefKey + "sSeconde", 0), DateTimeKind.Utc);
	}
	
	public static void SetDate(PrefKey key, DateTime utcDate)
	{
		string prefKey = key.ToString ();
		// Fields are written as they are with no conversion, so the caller should pass a UTC value
		// to match how GetDate labels it; milliseconds are dropped.
		PlayerPrefs.SetInt (prefKey + "sYear", utcDate.Year);
		PlayerPrefs.SetInt (prefKey + "sMonth", utcDate.Month);
		PlayerPrefs.SetInt (prefKey + "sDate", utcDate.Day);
		PlayerPrefs.SetInt (prefKey + "sHour", utcDate.Hour);
		PlayerPrefs.SetInt (prefKey + "sMinute", utcDate.Minute); 
		PlayerPrefs.SetInt (prefKey + "sSeconde", utcDate.Second);
	}
	#endregion

    #region progress

    public static void SavePlayerState(Player player) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("body" + mode.ToString(), (player.bodyState == BodyState.LARGE) ? 1 : 0);
        PlayerPrefs.SetInt("flower" + mode.ToString(), player.IsFlowerBonus ? 1 : 0);
        // Body and flower state are kept per mode, but the shot count goes to the shared
        // PrefKey.CurrentShot key and is the same for both modes.
        SetInt(PrefKey.CurrentShot, player.maxShotCount);
    }

    public static bool IsFlowerBonus() {
        GameMode mode = GetGameMode();
        // No default is passed, so a missing key reads as 0 and gives false; IsLargeBody behaves
        // the same way.
        return PlayerPrefs.GetInt("flower" + mode.ToString()) == 1;
    }

    public static bool IsLargeBody() {
        GameMode mode = GetGameMode();
        return PlayerPrefs.GetInt("body" + mode.ToString()) == 1;
    }

    public static GameMode GetGameMode() {
        // When the mode was never saved, the default of true makes Modern the mode.
        return GetBool(PrefKey.GameMode, true) ? GameMode.Modern : GameMode.Classic;
    }

    public static void SetGameMode(GameMode mode) {
        SetBool(PrefKey.GameMode, mode == GameMode.Modern);
    }

    public static int CurrentLife() {
        GameMode mode = GetGameMode();
        // The default of 3 lives in Classic and 6 in Modern matches what ResetLife writes.
        return PlayerPrefs.GetInt("currentLife" + mode.ToString(), (mode == GameMode.Classic) ? 3 : 6);
    }

    public static void SaveCurrentLife(int life) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("currentLife" + mode.ToString(), life);
    }

    public static int CurrentCoin() {
        GameMode mode = GetGameMode();
        return PlayerPrefs.GetInt("currentCoin" + mode.ToString(), 0);
    }
    public static void SaveCurrentCoin(int coin) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("currentCoin" + mode.ToString(), coin);
    }
    public static int CurrentScore() {
        GameMode mode = GetGameMode();
        return PlayerPrefs.GetInt("currentScore" + mode.ToString(), 0);
    }
    public static void SaveCurrentScore(int score) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("currentScore" + mode.ToString(), score);
    }
    public static void ResetLife() {
        GameMode mode = GetGameMode();
        if (mode == GameMode.Classic) {
            SaveCurrentLife(3);
        }
        else {
            SaveCurrentLife(6);
        }
    }

    public static int GetCurrentLevel() {
        GameMode mode = GetGameMode();
        return PlayerPrefs.GetInt("currentlevel" + mode.ToString(), 1);
    }

    public static bool WorldClear() {
        int currentLevel = GetCurrentLevel();
        // Only the level number is checked, whatever the mode: levels 4, 8 and 12 give true.
        if ((currentLevel % 4 == 0)) {
            return true;
        }
        return false;
    }
    public static int GetCheckPoint() {
        GameMode mode = GetGameMode();
        if (mode == GameMode.Classic) {
            int currentLevel = GetCurrentLevel();
            // Classic groups levels by four: level 6 gives (6-1)/4+1 = 2, and level 4 gives 1.
            return (currentLevel - 1) / 4 + 1;
        }
        else {
            int currentLevel = GetCurrentLevel();
            // Modern groups levels by three: level 6 gives 5/3+1 = 2, and level 7 gives 6/3+1 = 3.
            return (currentLevel - 1) / 3 + 1;
        }
    }
    //Get First Level in current checkpoint
    public static int FirstCheckPointLevel() {
        int checkPoint = GetCheckPoint();
        GameMode mode = GetGameMode();
        if (mode == GameMode.Classic) {
            // This inverts GetCheckPoint: Classic level 6 is in checkpoint 2, whose first level is
            // (2-1)*4+1 = 5.
            return (checkPoint - 1) * 4 + 1;
        }
        else {
            return (checkPoint - 1) * 3 + 1;
        }
       
    }
    public static string LevelToWorld(int levelInt) {
        GameMode mode = GetGameMode();
        if (mode == GameMode.Classic) {
            int line = 4;
            // Level 6 gives section 2 and item 2, so the label is "2x2" here and the scene name is
            // "Level_2.2" in LevelToSceneName.
            int section = (levelInt - 1) / line + 1;
            int item = (levelInt - 1) % line + 1;
            return section + "x" + item;
        }
        else {
            // Modern levels keep their plain number, for example "J x 6", and the scene name is
            // "Level6".
            return "J x " + levelInt;
        }
    }
    public static string LevelToSceneName(int levelInt) {
        GameMode mode = GetGameMode();
        if (mode == GameMode.Classic) {
            int line = 4;
            int section = (levelInt - 1) / line + 1;
            int item = (levelInt - 1) % line + 1;
            return "Level_" + section + "." + item;
        }
        else {
            return "Level" + levelInt;
        }
    }
    public static void SaveCurrentLevel(int level) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("currentlevel" + mode.ToString(), level);
    }
    public static int GetCurrentCheckPoint() {
        GameMode mode = GetGameMode();
        // Returns the stored value, which is separate from the checkpoint that GetCheckPoint works
        // out from the current level.
        return PlayerPrefs.GetInt("currentCheckpoint" + mode.ToString(), 1);
    }
    public static void SaveCurrentCheckPoint(int level) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("currentCheckpoint" + mode.ToString(), level);
    }
    public static void SaveLevelHighScore(int score, int level) {
        GameMode mode = GetGameMode();
        int highScore = PlayerPrefs.GetInt("highscore" + mode.ToString() + level, 0);
        // Only a higher score replaces the stored best; the key is written back even when its
        // value stays the same.
        if (highScore < score) {
            highScore = score;
        }
        PlayerPrefs.SetInt("highscore" + mode.ToString() + level, highScore);
    }
    public static int GetLevelHighScore(int level) {
        GameMode mode = GetGameMode();
        return PlayerPrefs.GetInt("highscore" + mode.ToString() + level, 0);
    }
    public static void SaveScore(int score) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("score" + mode.ToString(), score);
    }
    public static int GetScore() {
        GameMode mode = GetGameMode();
        return PlayerPrefs.GetInt("score" + mode.ToString(), 0);
    }

    public static void SaveLife(int level, int life) {
        GameMode mode = GetGameMode();
        PlayerPrefs.SetInt("life" + mode.ToString() + level, life);
    }
    public static int GetLife(int level) {
        GameMode mode = GetGameMode();
        // The default of 6 lives applies in both modes, unlike CurrentLife, which uses 3 for
        // Classic.
        return PlayerPrefs.GetInt("life" + mode.ToString() + level, 6);
    }

    #endregion
}
