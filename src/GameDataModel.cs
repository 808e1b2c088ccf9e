/*
 * Wraps PlayerPrefs for game progress and counters: current level, game opens, practice sessions,
 * rating-dialog shows, whether the user has rated, the open count at the last rating prompt, and a
 * saved practice cube string. Three counters are cached in static fields, where -1 means not yet
 * read. The first Get loads the value from PlayerPrefs, and each Add updates the cache and storage
 * together.
 */
using UnityEngine;

public class GameDataModel
{
    private static readonly string CURRENT_PLAY_LEVEL = "current_play_level";
    private static readonly string GAME_OPEN_TIME = "game_open_time";
    private static readonly string PRACTICE_TIME = "practice_time";
    private static readonly string RATING_DIALOG_SHOW_TIME = "rating_dialog_show_time";
    private static readonly string HAS_RATED = "has_rated";
    private static readonly string LAST_RATING_OPEN_TIME = "last_rating_open_time";
    private static readonly string PRACTICE_RUBIK_CUBE_INFO = "practice_rubik_cube_info";
    /// <summary>
    /// -1 marks these caches as not yet read, since stored counts start at 0.
    /// </summary>
    private static int gameOpenTime = -1;
    private static int practiceTime = -1;
    private static int ratingDialogShowTime = -1;


    public static int GetCurrentLevel()
    {
        // Defaults to 1, so a fresh install starts at level 1 and the first AddCurrentLevel stores
        // 2.
        return PlayerPrefs.GetInt(CURRENT_PLAY_LEVEL, 1);
    }

    public static void AddCurrentLevel()
    {
        PlayerPrefs.SetInt(CURRENT_PLAY_LEVEL, GetCurrentLevel() + 1);
    }

    public static int GetGameOpenTime()
    {
        if(gameOpenTime <0)
        {
            gameOpenTime = PlayerPrefs.GetInt(GAME_OPEN_TIME, 0);
        }
        return gameOpenTime;
    }

    public static void AddGameOpenTime()
    {
        // Reads through the getter so the cache is filled before incrementing. From a stored 4,
        // both the cache and the stored value become 5.
        gameOpenTime = GetGameOpenTime() + 1;
        PlayerPrefs.SetInt(GAME_OPEN_TIME, gameOpenTime);
    }

    public static int GetPracticeTime()
    {
        if(practiceTime <0)
        {
            practiceTime = PlayerPrefs.GetInt(PRACTICE_TIME, 0);
        }
        return practiceTime;
    }

    public static void AddPracticeTime()
    {
        practiceTime = GetPracticeTime() + 1;
        PlayerPrefs.SetInt(PRACTICE_TIME, practiceTime);
    }

    public static int GetRatingDialogShowTime()
    {
        if(ratingDialogShowTime <0)
        {
            ratingDialogShowTime = PlayerPrefs.GetInt(RATING_DIALOG_SHOW_TIME, 0);
        }
        return ratingDialogShowTime;
    }

    public static void AddRatingDialogShowTime()
    {
        ratingDialogShowTime = GetRatingDialogShowTime() + 1;
        PlayerPrefs.SetInt(RATING_DIALOG_SHOW_TIME, ratingDialogShowTime);
        // Records how many opens had happened when the dialog was shown, so it can be compared
        // with GetGameOpenTime later.
        PlayerPrefs.SetInt(LAST_RATING_OPEN_TIME, GetGameOpenTime());
    }

    public static bool HasRated()
    {
        // Uses only key presence, so any stored value counts as rated.
        return PlayerPrefs.HasKey(HAS_RATED);
    }

    public static void SetRated()
    {
        PlayerPrefs.SetInt(HAS_RATED, 1);
    }


    public static int GetLastRatingOpenTime()
    {
        return PlayerPrefs.GetInt(LAST_RATING_OPEN_TIME, 0);
    }

    public static string GetPracticeRubikCubeInfo()
    {
        // Returns the given null default when nothing has been saved.
        return PlayerPrefs.GetString(PRACTICE_RUBIK_CUBE_INFO, null);
    }

    public static void SavePracticeRubikCubeInfo(string info)
    {
        PlayerPrefs.SetString(PRACTICE_RUBIK_CUBE_INFO, info);
    }
}
