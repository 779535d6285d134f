using UnityEngine;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenter{
    
    public bool isAutenticated;
    GameManager gameManager;
    public System.Action AutenticationSuccess = delegate { };
    public System.Action AutenticationError = delegate { };

    public string androidLeaderboard = "LEADERBOARD_BEST_ID";
    public string iOSLeaderboard = "bestscore";

    public string androidLeaderboardTotal = "LEADERBOARD_TOTAL_ID";
    public string iOSLeaderboardTotal = "totalscore";

    public GameCenter (GameManager gm)
    {
        gameManager = gm;
    }

    public void Autentication ()
    {
            GPlayAutentication ();
    }

    void GameCenterAutentication (bool success)
    {
        if (success) {
            isAutenticated = true;
            LoadScoreFromGameCenter ();
            loadAchievements ();
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            AutenticationSuccess();
        } else {
            AutenticationError();
        }
    }

    void GPlayAutentication ()
    {

        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
        GooglePlayGames.PlayGamesPlatform.Activate ();
        Social.localUser.Authenticate (ProcessAuthentiation);
    }

    void ProcessAuthentiation (bool success)
    {
        if (success) {
            isAutenticated = true;
            LoadScoreFromGameCenter ();
            loadAchievements ();
            AutenticationSuccess();
        } else {
            AutenticationError();
        }
    }


    public void reportBestScore (long score)
    {
        if (!isAutenticated) {
            return;
        }
		#if UNITY_IOS
        Social.ReportScore (score, iOSLeaderboard, HighScoreCheck);
        #elif UNITY_ANDROID
        Social.ReportScore (score, androidLeaderboard, HighScoreCheck);
        #endif
    }

    public void reportTotalScore (long score)
    {
        if (!isAutenticated) {
            return;
        }
		#if UNITY_IOS
        Social.ReportScore (score, iOSLeaderboardTotal, HighScoreCheck);
        #elif UNITY_ANDROID
        Social.ReportScore (score, androidLeaderboardTotal, HighScoreCheck);
        #endif
    }

    public void loadAchievements ()
    {
        if (!isAutenticated) {
            return;
        }
		#if UNITY_IOS
        Social.LoadAchievements (ProcessLoadedAchievements);
        #elif UNITY_ANDROID
        Social.LoadAchievements (ProcessLoadedAchievementsAndroid);
        #endif
    }

    public void updateAchievement (string achievement, float completed)
    {
        if (!isAutenticated) {
            return;
        }
        loadAchievements ();
        completed = completed * 100;
		#if UNITY_IOS
        updateAchievementIos (achievement, completed);
        #elif UNITY_ANDROID
        updateAchievementAndroid (achievement, completed);
        #endif
    }

    public void showAchievements ()
    {
        if (!isAutenticated) {
            return;
        }
        loadAchievements ();
        Social.ShowAchievementsUI ();
    }

    public void showLeaderboard ()
    {
        if (!isAutenticated) {
            return;
        }
		#if UNITY_IOS
        showLeaderboardIos (iOSLeaderboard);
        #elif UNITY_ANDROID
        showLeaderboardAndroid (androidLeaderboard);
        #endif
    }

    void LoadScoreFromGameCenter ()
    {
		#if UNITY_IOS
        string best = iOSLeaderboard, total = iOSLeaderboardTotal;
        #else
        string best = androidLeaderboard, total = androidLeaderboardTotal;
        #endif
        LoadScore (best, gameManager.UpdateBestScoreFromGC);
        LoadScore (total, gameManager.UpdateTotalScoreFromGC);
    }

    // Hands the local player's entry on the board to update.
    void LoadScore (string id, System.Action<int, System.DateTime> update)
    {
        Social.LoadScores (id, (UnityEngine.SocialPlatforms.IScore[] scores) => {
            foreach (UnityEngine.SocialPlatforms.IScore s in scores) {
                if (s.userID == Social.localUser.id)
                    update ((int)s.value, s.date);
            }
        });
    }

    //GameCenter
    void showLeaderboardIos (string id)
    {
        GameCenterPlatform.ShowLeaderboardUI (id, UnityEngine.SocialPlatforms.TimeScope.AllTime);
    }

    void updateAchievementIos (string achievement, float completed)
    {
        Social.ReportProgress (achievement, completed, (bool result) => {
            if (result) {
                Debug.Log ("Successfully reported achievement progress");
            } else {
                Debug.Log ("Failed to report achievement");
            }
        });
    }

    void ProcessLoadedAchievements (UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
        }else
        Debug.Log ("Got " + achievements.Length + " achievements");
    }

    //Android

    void showLeaderboardAndroid (string id)
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI (id);
    }

    void updateAchievementAndroid (string achievement, float completed)
    {
        Social.ReportProgress (achievement, completed, (bool result) => {
            if (result) {
                Debug.Log ("Successfully reported achievement progress");
            } else {
                Debug.Log ("Failed to report achievement");
            }
        });
    }

    void ProcessLoadedAchievementsAndroid (UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        if (achievements.Length == 0)
        {
            Debug.Log("Error: no achievements found");
        }else
        Debug.Log ("Got " + achievements.Length + " achievements");
    }

    static void HighScoreCheck (bool result)
    {
        if (result) {
            Debug.Log ("score submission successful");
        } else {
            Debug.Log ("score submission failed");
        }
    }
}
