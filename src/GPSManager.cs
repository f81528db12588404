/*
 * Connects the game to Play Game Services. While enabled it listens to GPGManager events, and at
 * startup it tries sign-in when the network is reachable and GameManager.AA.ShowGPS is set. It
 * also pushes leaderboard scores and achievement unlocks worked out from GameManager.AA totals. A
 * button press that has to start sign-in first is remembered in a flag, and GPGSAuthenticationOK
 * opens the matching screen once reloadDataForKeySucceededEvent reports achievement or leaderboard
 * data. Sign-out and a canceled sign-in clear ShowGPS and save it, so later starts skip the
 * automatic attempt. Start may also upload a JSON snapshot to Firebase when the LevelsCompleted
 * pref falls behind the level count.
 */
using System.Collections.Generic;
using Firebase.Auth;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

public class GPSManager : MonoBehaviour
{
    /// <summary>
    /// Wired in Start; each button opens its screen when signed in, or starts sign-in first when
    /// not.
    /// </summary>
    public Button leaderboard;
    public Button achievement;
    /// <summary>
    /// Set when a press has to wait for sign-in; GPGSAuthenticationOK acts on at most one of the
    /// two flags per call and clears the one it used.
    /// </summary>
    private bool leaderBoardsButtonPressed;
    private bool achievmentsButtonPressed;

    /// <summary>
    /// The handlers attached here are detached in OnDisable with the same method groups; the two
    /// lists must stay in step, or this object keeps receiving the static GPGManager events after
    /// it is disabled.
    /// </summary>
    void OnEnable()
    {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
        GPGManager.userSignedOutEvent += userSignedOutEvent;

        // These events are fired only when a sign-in attempt fails
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.loadPlayerStatsSucceededEvent +=
            loadPlayerStatsSucceededEvent;
    }

    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
        GPGManager.userSignedOutEvent -= userSignedOutEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.loadPlayerStatsSucceededEvent -=
            loadPlayerStatsSucceededEvent;
    }


    /// <summary>
    /// Only asks for player stats, whose result arrives in loadPlayerStatsSucceededEvent; scores
    /// and achievements are pushed later, from GPGSAuthenticationOK.
    /// </summary>
    void authenticationSucceededEvent(string param)
    {
        PlayGameServices.loadPlayerStats(false);
        Debug.Log("authenticationSucceededEvent: " + param);
    }

    /// <summary>
    /// Reads the entry by indexer under the key spendPropbability exactly as spelled, so the
    /// dictionary must contain that key; the value is stored as its ToString text.
    /// </summary>
    void loadPlayerStatsSucceededEvent(Dictionary<string, object> stats)
    {
        GameManager.AA.SpendProbability = stats["spendPropbability"].ToString();
        Prime31.Utils.logObject(stats);
    }

    /// <summary>
    /// Only an error text containing Canceled clears ShowGPS and saves it, which stops Start from
    /// trying automatic sign-in; other failures leave ShowGPS set, so sign-in is tried again on the
    /// next Start.
    /// </summary>
    void authenticationFailedEvent(string error)
    {
        if (error.Contains("Canceled"))
        {
            GameManager.AA.ShowGPS = false;
            DataManager.Save();
        }

        Debug.Log("authenticationFailedEvent: " + error);
    }


    /// <summary>
    /// ShowGPS stays false until a later GPGSAuthenticationOK sets it again.
    /// </summary>
    void userSignedOutEvent()
    {
        GameManager.AA.ShowGPS = false;
        DataManager.Save();
        Debug.Log("userSignedOutEvent");
    }

    /// <summary>
    /// A reload for any key whose text contains Achievement or Leaderboard (case-sensitive) counts
    /// as the signal that sign-in finished; other keys are only logged.
    /// </summary>
    void reloadDataForKeySucceededEvent(string param)
    {
        Debug.Log("reloadDataForKeySucceededEvent: " + param);

        if (param.Contains("Achievement") || param.Contains("Leaderboard"))
            GPGSAuthenticationOK();
    }

    /// <summary>
    /// Automatic sign-in needs a network connection, ShowGPS set and no current session. When a
    /// session already exists, scores and achievements are pushed here at once; otherwise they wait
    /// for GPGSAuthenticationOK.
    /// </summary>
    private void Start()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (GameManager.AA.ShowGPS)
            {
                if (!PlayGameServices.isSignedIn())
                {
                    PlayGameServices.authenticate();
                }
            }
        }

        leaderboard.onClick.AddListener(() => ShowLeaderboards());
        achievement.onClick.AddListener(() => ShowAchievements());

        if (PlayGameServices.isSignedIn())
        {
            SetAchievements();
            SetLeaderBoards();
        }

        // The upload needs all of these: a stored LevelsCompleted above 0, more LevelProps entries
        // than that, Genuine set, a Firebase user and a Play player id. For example, with a stored
        // 10 and 12 entries it uploads and stores 12, so later starts skip it until the count
        // grows again. A stored 0 never uploads.
        if (PlayerPrefs.GetInt("LevelsCompleted") > 0 &&
            GameManager.AA.LevelProps.Count > PlayerPrefs.GetInt("LevelsCompleted") && GameManager.AA.Genuine &&
            FirebaseAuth.DefaultInstance.CurrentUser != null && PlayGameServices.getLocalPlayerInfo().playerId != null)
        {
            FirebaseManager.Save(FirebaseAuth.DefaultInstance.CurrentUser.UserId,
                PlayGameServices.getLocalPlayerInfo().playerId, CreateJsonData());
            PlayerPrefs.SetInt("LevelsCompleted", GameManager.AA.LevelProps.Count);
        }
    }

    /// <summary>
    /// Copies the GameManager.AA fields listed into a GameAATemp and serializes it with
    /// JsonUtility, so only fields JsonUtility can serialize reach the string.
    /// </summary>
    private string CreateJsonData()
    {
        var data = new GameAATemp
        {
            AvailableHints = GameManager.AA.AvailableHints,
            TotalStars = GameManager.AA.TotalStars,
            TotalMedals = GameManager.AA.TotalMedals,
            TotalLevels = GameManager.AA.TotalLevels,
            Stages = GameManager.AA.Stages,
            Islands = GameManager.AA.Islands,
            LevelProps = GameManager.AA.LevelProps,
            AdFree = GameManager.AA.AdFree
        };
        return JsonUtility.ToJson(data);
    }

    /// <summary>
    /// The flag is set before the sign-in check, so a press made while signed out opens the
    /// leaderboards once GPGSAuthenticationOK runs.
    /// </summary>
    private void ShowLeaderboards()
    {
        leaderBoardsButtonPressed = true;
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();
        }
        else
        {
            // we are signed in, just pop the leaderboards
            PlayGameServices.showLeaderboards();
        }
    }

    /// <summary>
    /// Works like ShowLeaderboards, but for the achievements screen.
    /// </summary>
    private void ShowAchievements()
    {
        achievmentsButtonPressed = true;
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();
        }
        else
        {
            PlayGameServices.showAchievements();
        }
    }

    /// <summary>
    /// Sets ShowGPS again so later starts sign in automatically, pushes scores and unlocks, then
    /// opens one pending screen. If both flags are set, leaderboards win and the achievement flag
    /// waits for the next call.
    /// </summary>
    private void GPGSAuthenticationOK()
    {
        GameManager.AA.ShowGPS = true;
        SetLeaderBoards();
        SetAchievements();
        if (leaderBoardsButtonPressed)
        {
            PlayGameServices.showLeaderboards();
            leaderBoardsButtonPressed = false;
        }
        else if (achievmentsButtonPressed)
        {
            PlayGameServices.showAchievements();
            achievmentsButtonPressed = false;
        }
    }

    /// <summary>
    /// Runs on each successful sign-in and on Start while signed in, so the same totals can be
    /// submitted many times.
    /// </summary>
    private void SetLeaderBoards()
    {
        PlayGameServices.submitScore("YOUR_LEADERBOARD_ID_LEVELS", GameManager.AA.TotalLevels, string.Empty);
        PlayGameServices.submitScore("YOUR_LEADERBOARD_ID_STARS", GameManager.AA.TotalStars, string.Empty);
        PlayGameServices.submitScore("YOUR_LEADERBOARD_ID_MEDALS", GameManager.AA.TotalMedals, string.Empty);
    }

    /// <summary>
    /// Checks every threshold from scratch on each call, each one on its own. For example, 160
    /// stars unlocks the 50 and 150 achievements but not 450. The level achievements count
    /// LevelProps entries, while TotalLevels gates only the first-level one.
    /// </summary>
    private void SetAchievements()
    {
        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_WELCOME", true);
        if (GameManager.AA.TotalLevels > 0)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_FIRST_LEVEL", true);
        }

        if (GameManager.AA.TotalStars >= 50)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_STARS_50", true);
        }

        if (GameManager.AA.TotalStars >= 150)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_STARS_150", true);
        }

        if (GameManager.AA.TotalStars >= 450)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_STARS_450", true);
        }

        if (GameManager.AA.LevelProps.Count >= 64)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_LEVELS_64", true);
        }

        if (GameManager.AA.LevelProps.Count >= 96)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_LEVELS_96", true);
        }

        if (GameManager.AA.LevelProps.Count >= 128)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_LEVELS_128", true);
        }

        if (GameManager.AA.LevelProps.Count >= 192)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_LEVELS_192", true);
        }

        if (GameManager.AA.LevelProps.Count >= 256)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_LEVELS_256", true);
        }

        if (GameManager.AA.PlayedTime >= 460800)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_PLAYED_TIME", true);
        }

        // The hint achievements compare the current AvailableHints, so a player who spends hints
        // below a threshold before the check does not unlock that achievement.
        if (GameManager.AA.AvailableHints >= 5)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_HINTS_5", true);
        }

        if (GameManager.AA.AvailableHints >= 25)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_HINTS_25", true);
        }

        if (GameManager.AA.AvailableHints >= 50)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_HINTS_50", true);
        }

        if (GameManager.AA.TotalMedals >= 1)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_1", true);
        }

        if (GameManager.AA.TotalMedals >= 5)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_5", true);
        }

        if (GameManager.AA.TotalMedals >= 15)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_15", true);
        }

        if (GameManager.AA.TotalMedals >= 30)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_30", true);
        }

        if (GameManager.AA.TotalMedals >= 60)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_60", true);
        }

        if (GameManager.AA.TotalMedals >= 100)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_100", true);
        }

        if (GameManager.AA.TotalMedals >= 200)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_MEDALS_200", true);
        }
    }
}
