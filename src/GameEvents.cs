/*
 * Turns gameplay happenings into persistent PlayerPrefs counters, platform achievement progress
 * and GameAnalytics events. Most event methods raise one or more counters through IncrementKey and
 * pass each new value to CheckAchivements. CheckAchivements reports the ratio to the target in
 * objectives through GameCenter and, when a target is hit exactly, counts an unlocked achievement
 * by re-entering the same path. Other methods only send resource, progression or design events.
 * StartNewMatch opens each match: it clears per-match boss streaks, updates the daily-play streak
 * and raises the match count that EndCurrentMatch reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class GameEvents
{
    private string achievementPrefix = "example.gamestudio.magiccarpet.";
    private GameCenter gameCenter;
    private GameManager gameManager;

    /// <summary>
    /// Target count per counter key; a key reaches full progress when its counter equals this
    /// value. Keys built by the event methods but absent here, such as total_kill_boss or
    /// total_share_on_&lt;social&gt;, are still counted but report no achievement.
    /// </summary>
    private Dictionary<string, int> objectives = new Dictionary<string, int>()
    {
        {"unlocked_carpet", 9},
        {"unlocked_skin", 12},
        {"unlocked_achivements", 34},
        {"consecutive_daily_match", 15 },
        {"roulette_spin", 50 },
        {"carpet_spin", 10000 },
        {"super_punch", 12 },
        {"cat_on_the_table", 1 },
        {"total_share", 1 },
        {"consecutive_boss_fight",10},
        {"consecutive_boss_fight_with_skin_walterwhite",5},
        {"consecutive_boss_fight_with_skin_chucknorris",5},
        {"total_kill", 10000},
        {"total_kill_with_skin_hulk", 10000},
        {"total_kill_with_skin_madmax", 1000},
        {"total_kill_boss_forbicione",1},
        {"total_kill_boss_discostu",1},
        {"total_kill_boss_pasqualo",1},
        {"total_kill_boss_gaga",1},
        {"total_kill_boss_scienziato",1},
        {"total_kill_boss_discostu_with_skin_hendrix",1},
        {"total_kill_boss_gaga_with_skin_hendrix",1},
        {"total_kill_boss_forbicione_with_skin_drugo",1},
        {"total_kill_enemy_vecchietta",100},
        {"total_kill_enemy_miley",100},
        {"total_kill_enemy_elefante",100},
        {"total_kill_enemy_gallina",100},
        {"total_kill_enemy_skater",100},
        {"total_kill_enemy_soldato_with_skin_bluesman",100},
        {"total_kill_enemy_nazitettona_with_skin_geek",100},
        {"total_kill_enemy_lizard_with_skin_defaultplayer",100},
        {"total_kill_enemy_gorilla_with_skin_clown",100},
        {"total_kill_enemy_mimo_with_skin_clown",100},
        {"total_kill_enemy_avvoltoio_with_skin_biker",100},
        {"total_kill_enemy_ladro_with_skin_poliziotto",100},
    };

    /// <summary>
    /// Maps objectives keys to the achievement identifiers passed to GameCenter. CheckAchivements
    /// indexes this map with any key found in objectives, so a key added there needs an entry here
    /// too, or the lookup throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, string> objectivesAndroidKey = new Dictionary<string, string>()
    {
        {"unlocked_carpet","YOUR_ACHIEVEMENT_ID_UNLOCKED_CARPET"},
        {"unlocked_skin","YOUR_ACHIEVEMENT_ID_UNLOCKED_SKIN"},
        {"unlocked_achivements","YOUR_ACHIEVEMENT_ID_UNLOCKED_ACHIVEMENTS"},
        {"consecutive_daily_match","YOUR_ACHIEVEMENT_ID_CONSECUTIVE_DAILY_MATCH"},
        {"roulette_spin","YOUR_ACHIEVEMENT_ID_ROULETTE_SPIN"},
        {"carpet_spin","YOUR_ACHIEVEMENT_ID_CARPET_SPIN"},
        {"super_punch","YOUR_ACHIEVEMENT_ID_SUPER_PUNCH"},
        {"cat_on_the_table","YOUR_ACHIEVEMENT_ID_CAT_ON_THE_TABLE"},
        {"total_share","YOUR_ACHIEVEMENT_ID_TOTAL_SHARE"},
        {"consecutive_boss_fight","YOUR_ACHIEVEMENT_ID_CONSECUTIVE_BOSS_FIGHT"},
        {"consecutive_boss_fight_with_skin_walterwhite","YOUR_ACHIEVEMENT_ID_CONSECUTIVE_BOSS_FIGHT_WALTERWHITE"},
        {"consecutive_boss_fight_with_skin_chucknorris","YOUR_ACHIEVEMENT_ID_CONSECUTIVE_BOSS_FIGHT_CHUCKNORRIS"},
        {"total_kill", "YOUR_ACHIEVEMENT_ID_TOTAL_KILL"},
        {"total_kill_with_skin_hulk", "YOUR_ACHIEVEMENT_ID_TOTAL_KILL_HULK"},
        {"total_kill_with_skin_madmax", "YOUR_ACHIEVEMENT_ID_TOTAL_KILL_MADMAX"},
        {"total_kill_boss_forbicione", "YOUR_ACHIEVEMENT_ID_BOSS_FORBICIONE"},
        {"total_kill_boss_discostu", "YOUR_ACHIEVEMENT_ID_BOSS_DISCOSTU"},
        {"total_kill_boss_pasqualo", "YOUR_ACHIEVEMENT_ID_BOSS_PASQUALO"},
        {"total_kill_boss_gaga", "YOUR_ACHIEVEMENT_ID_BOSS_GAGA"},
        {"total_kill_boss_scienziato", "YOUR_ACHIEVEMENT_ID_BOSS_SCIENZIATO"},
        {"total_kill_boss_discostu_with_skin_hendrix", "YOUR_ACHIEVEMENT_ID_BOSS_DISCOSTU_HENDRIX"},
        {"total_kill_boss_gaga_with_skin_hendrix", "YOUR_ACHIEVEMENT_ID_BOSS_GAGA_HENDRIX"},
        {"total_kill_boss_forbicione_with_skin_drugo", "YOUR_ACHIEVEMENT_ID_BOSS_FORBICIONE_DRUGO"},
        {"total_kill_enemy_vecchietta", "YOUR_ACHIEVEMENT_ID_ENEMY_VECCHIETTA"},
        {"total_kill_enemy_miley", "YOUR_ACHIEVEMENT_ID_ENEMY_MILEY"},
        {"total_kill_enemy_elefante", "YOUR_ACHIEVEMENT_ID_ENEMY_ELEFANTE"},
        {"total_kill_enemy_gallina", "YOUR_ACHIEVEMENT_ID_ENEMY_GALLINA"},
        {"total_kill_enemy_skater", "YOUR_ACHIEVEMENT_ID_ENEMY_SKATER"},
        {"total_kill_enemy_soldato_with_skin_bluesman", "YOUR_ACHIEVEMENT_ID_ENEMY_SOLDATO_BLUESMAN"},
        {"total_kill_enemy_nazitettona_with_skin_geek", "YOUR_ACHIEVEMENT_ID_ENEMY_NAZITETTONA_GEEK"},
        {"total_kill_enemy_lizard_with_skin_defaultplayer", "YOUR_ACHIEVEMENT_ID_ENEMY_LIZARD_DEFAULTPLAYER"},
        {"total_kill_enemy_gorilla_with_skin_clown", "YOUR_ACHIEVEMENT_ID_ENEMY_GORILLA_CLOWN"},
        {"total_kill_enemy_mimo_with_skin_clown", "YOUR_ACHIEVEMENT_ID_ENEMY_MIMO_CLOWN"},
        {"total_kill_enemy_avvoltoio_with_skin_biker", "YOUR_ACHIEVEMENT_ID_ENEMY_AVVOLTOIO_BIKER"},
        {"total_kill_enemy_ladro_with_skin_poliziotto", "YOUR_ACHIEVEMENT_ID_ENEMY_LADRO_POLIZIOTTO"},
    };

    private Dictionary<string, int> counterKill = new Dictionary<string, int>();

    /// <summary>
    /// gameManager supplies the current skin and score, and gameCenter receives achievement
    /// progress.
    /// </summary>
    public GameEvents(GameCenter gc, GameManager gm)
    {
        this.gameCenter = gc;
        this.gameManager = gm;
    }

    /// <summary>
    /// The caller passes the current total rather than an increment, so the value goes straight to
    /// the check; for example, 6 unlocked skins report 6 / 12 = 0.5.
    /// </summary>
    public void CheckUnlockedSkin(int val)
    {
        CheckAchivements("unlocked_skin", val);
    }

    /// <summary>
    /// Works like the skin check, against a target of 9 carpets.
    /// </summary>
    public void CheckUnlockedCarpet(int val)
    {
        CheckAchivements("unlocked_carpet", val);
    }

    public void DailyRouletteSpinAvailable()
    {
        // Source flow: one spin enters the player's stock; RouletteSpin records the matching Sink
        // when the spin is used.
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "spins",1,"roulette","6hoursSpin");
    }

    public void RouletteSpin()
    {
        string key = "roulette_spin";
        int spinCounter = IncrementKey(key);
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "spins",1,"roulette","6hoursSpin");
        CheckAchivements(key, spinCounter);
    }

    public void GainNewExtralife(int life)
    {
        // The number of lives granted is sent as the resource amount.
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "extralifes",life,"reward","roulette");
    }

    public void StartNewMatch()
    {
        string key = "total_match";
        // Lifetime match count, read back by GetTotalMatch and used by EndCurrentMatch.
        IncrementKey(key);
        //reset boss counter
        SetKey("consecutive_boss_fight", 0);
        // Only the streak of the skin equipped at match start is cleared, so it counts bosses
        // beaten within one match with that skin.
        SetKey("consecutive_boss_fight_with_skin_" + gameManager.GetCurrentPlayerSkinElement().id.ToLower(), 0);
        if (PlayerPrefs.HasKey("last_consecutive_day"))
        {
            // Parses the stamp that this method stores with DateTime.Now.ToString().
            DateTime lastDay = DateTime.Parse(PlayerPrefs.GetString("last_consecutive_day"));
            // Within a day of lastDay nothing changes; one to two days after it the streak grows
            // and the day is restamped; later the count restarts from 1.
            if (lastDay.AddDays(1) <= DateTime.Now && lastDay.AddDays(2) > DateTime.Now)
            {
                // For example, with a stamp at 10:00 and a match started 30 hours later, the
                // streak goes from 3 to 4 and the stamp moves to now.
                int val = IncrementKey("consecutive_daily_match");
                CheckAchivements("consecutive_daily_match", val);
                SetKey("last_consecutive_day", DateTime.Now.ToString());
            }
            else if (lastDay.AddDays(2) <= DateTime.Now)
            {
                SetKey("consecutive_daily_match", 1);
                SetKey("last_consecutive_day", DateTime.Now.ToString());
            }
        }
        else
        {
            // The first recorded match starts the streak at 1.
            SetKey("consecutive_daily_match", 1);
            SetKey("last_consecutive_day", DateTime.Now.ToString());
        }
    }

    public int GetTotalMatch()
    {
        // GetInt returns 0 for an absent key, so this reads 0 before the first match.
        return PlayerPrefs.GetInt("total_match");
    }

    public int GetTotalKillBoss()
    {
        // Written by BossDefeated, though it has no achievement target.
        return PlayerPrefs.GetInt("total_kill_boss");
    }

    public int GetTotalKillEnemy(string enemyName)
    {
        // Lowercased to match the keys that EnemyDefeated writes.
        return PlayerPrefs.GetInt("total_kill_enemy_" + enemyName.ToLower());
    }

    public int GetTotalCarpetSpin()
    {
        return PlayerPrefs.GetInt("carpet_spin");
    }

    public void PatternStart(PatternElement currentPattern)
    {
        // The progression hierarchy is stage, level, pattern name; for example, stage 2 with
        // levelOrder 3 gives "Stage2" and "Level3".
        string stageKey = "Stage" + currentPattern.stage;
        string lvlKey = "Level" + currentPattern.levelOrder;
        string patternKey = currentPattern.name;
        GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusStart, stageKey, lvlKey, patternKey);
    }

    public void PatterCompleted(PatternElement currentPattern)
    {
        string stageKey = "Stage" + currentPattern.stage;
        string lvlKey = "Level" + currentPattern.levelOrder;
        string patternKey = currentPattern.name;
        int score = gameManager.GetCurrentScore();
        GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusComplete, stageKey, lvlKey, patternKey, score);
    }

    public void EndCurrentMatch()
    {
        int totMatch = GetTotalMatch();
        // Only the first ten matches send a design event, named from the count; match 3 gives
        // "Tutorial:gameplay:3MatchPoints" with the score as value. The count comes from
        // StartNewMatch, so that call must come first.
        if (totMatch <= 10)
        {
            GameAnalytics.NewDesignEvent("Tutorial:gameplay:"+totMatch+"MatchPoints", gameManager.GetCurrentScore());
        }

        // The pattern in progress is read from the SpawnManager found in the scene at call time,
        // and the match end is logged as a Fail of that pattern.
        SpawnManager sm = GameObject.FindObjectOfType<SpawnManager>();
        string stageKey = "Stage" + sm.currentPattern.stage;
        string lvlKey = "Level" + sm.currentPattern.levelOrder;
        string patternKey = sm.currentPattern.name;
        int score = gameManager.GetCurrentScore();
        GameAnalytics.NewProgressionEvent(GA_Progression.GAProgressionStatus.GAProgressionStatusFail, stageKey, lvlKey, patternKey, score);
    }

    public void ContinueMatch()
    {
    }

    public void ContinueMatchWithBiscotto()
    {
        // Sink: one extra life is spent to continue the match.
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSink, "extralifes",1,"continueGame","saveMe");
    }

    public void ContinueMatchWithVideo()
    {
        // Source: watching a video grants one extra life.
        GameAnalytics.NewResourceEvent(GA_Resource.GAResourceFlowType.GAResourceFlowTypeSource, "extralifes",1,"reward","videoAd");
    }

    public void BossDefeated(string bossName, string playerSkin)
    {
        // Lowercasing makes the built keys match objectives whatever casing the caller uses.
        bossName = bossName.ToLower();
        playerSkin = playerSkin.ToLower();

        // Each boss win raises five counters; the two streak counters are cleared by
        // StartNewMatch.
        string key = "consecutive_boss_fight";
        int val = IncrementKey(key);
        CheckAchivements(key, val);

        key = "total_kill_boss";
        int total = IncrementKey(key);
        CheckAchivements(key, total);

        key = "consecutive_boss_fight_with_skin_" + playerSkin;
        val = IncrementKey(key);
        CheckAchivements(key, val);

        key = "total_kill_boss_" + bossName;
        int totalKill = IncrementKey(key);
        CheckAchivements(key, totalKill);

        // For example, boss "Gaga" with skin "Hendrix" gives
        // total_kill_boss_gaga_with_skin_hendrix, whose target is 1.
        key = "total_kill_boss_" + bossName + "_with_skin_" + playerSkin;
        int totalKillSkin = IncrementKey(key);
        CheckAchivements(key, totalKillSkin);
    }

    public void EnemyDefeated(string enemyName, string playerSkin)
    {
        enemyName = enemyName.ToLower();
        playerSkin = playerSkin.ToLower();

        // For example, "Lizard" with "DefaultPlayer" raises total_kill,
        // total_kill_with_skin_defaultplayer, total_kill_enemy_lizard and
        // total_kill_enemy_lizard_with_skin_defaultplayer.
        string key = "total_kill";
        int totalKill = IncrementKey(key);
        CheckAchivements(key, totalKill);

        key = "total_kill_with_skin_" + playerSkin;
        int totalKillSkin = IncrementKey(key);
        CheckAchivements(key, totalKillSkin);

        key = "total_kill_enemy_" + enemyName;
        int totalKillTypeEnemy = IncrementKey(key);
        CheckAchivements(key, totalKillTypeEnemy);

        key = "total_kill_enemy_" + enemyName + "_with_skin_" + playerSkin;
        int totalKillTypeEnemySkin = IncrementKey(key);
        CheckAchivements(key, totalKillTypeEnemySkin);
    }

    public void CarpetSpin()
    {
        string key = "carpet_spin";
        int carpetCounter = IncrementKey(key);
        CheckAchivements(key, carpetCounter);
    }

    public void SuperPunch(string playerSkin)
    {
        playerSkin = playerSkin.ToLower();
        string key = "super_punch_with_skin_" + playerSkin;
        int superPunchCounter = IncrementKey(key);
        CheckAchivements(key, superPunchCounter);

        // The shared counter rises only on a skin's first super punch, so it counts distinct skins
        // that have used one, against a target of 12.
        if (superPunchCounter == 1)
        {
            key = "super_punch";
            int val = IncrementKey(key);
            CheckAchivements(key, val);
        }
    }

    public void UnlockAchivements()
    {
        string key = "unlocked_achivements";
        // Also reached from CheckAchivements whenever any target is hit, so this counter grows by
        // one per completed achievement.
        int val = IncrementKey(key);
        CheckAchivements(key, val);
    }

    public void TheCatIsOnTheTable()
    {
        string key = "cat_on_the_table";
        int val = IncrementKey(key);
        CheckAchivements(key, val);
    }

    public void ShareScore(string social, int score)
    {
        social = social.ToLower();
        string key = "total_share";
        int val = IncrementKey(key);
        CheckAchivements(key, val);

        // The per-network counter has no objective, so its check always returns false.
        key = "total_share_on_" + social;
        int total = IncrementKey(key);
        CheckAchivements(key, total);
    }

    private bool CheckAchivements(string key, int val)
    {
        if (!objectives.ContainsKey(key))
        {
            return false;
        }

        // The cast avoids integer division; for example, 25 roulette spins give 25 / 50 = 0.5.
        float percent = (float)val / objectives[key];
        gameCenter.updateAchievement(objectivesAndroidKey[key], percent);

        // Exact equality means only the call whose count equals the target unlocks; later calls
        // report ratios above 1. Hitting 34 here re-enters through UnlockAchivements once, raising
        // the count to 35, and 35 / 34 is not 1, so the recursion stops.
        if (percent == 1f)
        {
            UnlockAchivements();
            return true;
        }

        return false;
    }

    private int IncrementKey(string key)
    {
        // A missing key reads as 0, so the first call stores and returns 1.
        int val = PlayerPrefs.GetInt(key);
        val++;
        PlayerPrefs.SetInt(key, val);
        return val;
    }

    private void SetKey(string key, int val)
    {
        // Overwrites the counter; StartNewMatch uses this to reset streaks.
        PlayerPrefs.SetInt(key, val);
    }

    private void SetKey(string key, string val)
    {
        // Used for the date stamp that StartNewMatch parses and checks with HasKey.
        PlayerPrefs.SetString(key, val);
    }
}
