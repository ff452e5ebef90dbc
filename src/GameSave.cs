using UnityEngine;

/// <summary>
/// The player's saved counters, kept in PlayerPrefs so they last from one start to the next.
/// </summary>
public class GameSave
{
    private const string COINS = "coins";
    private const string COINS_COLLECTED = "coins_collected";
    private const string LAST_GAME_COINS = "last_game_coins";
    private const string DIE_CRASH = "die_crash";
    private const string DIE_FALL = "die_fall";
    private const string BEST_SCORE = "best_score";
    private const string SCORE_BEAT = "score_beat";

    private static GameSave instance_ = new GameSave();

    private System.Action<int> eventAddCoins_;

    public static GameSave Instance
    {
        get { return instance_; }
    }

    private static void AddInt(string _key, int _amount)
    {
        PlayerPrefs.SetInt(_key, PlayerPrefs.GetInt(_key) + _amount);
    }

    /// <summary>
    /// Coins to spend, and the totals of all runs and of this run, which the gem achievements read.
    /// </summary>
    public static void AddCoins(int _amount)
    {
        AddInt(COINS, _amount);
        AddInt(COINS_COLLECTED, _amount);
        AddInt(LAST_GAME_COINS, _amount);
    }

    public static int GetCoins()
    {
        return PlayerPrefs.GetInt(COINS);
    }

    public static int GetCoinsCollected()
    {
        return PlayerPrefs.GetInt(COINS_COLLECTED);
    }

    public static int GetLastGameCoins()
    {
        return PlayerPrefs.GetInt(LAST_GAME_COINS);
    }

    public static void ResetLastGameCoins()
    {
        PlayerPrefs.SetInt(LAST_GAME_COINS, 0);
    }

    public static void AddDieCrash()
    {
        AddInt(DIE_CRASH, 1);
    }

    public static void AddDieFall()
    {
        AddInt(DIE_FALL, 1);
    }

    public static int GetDieFall()
    {
        return PlayerPrefs.GetInt(DIE_FALL);
    }

    /// <summary>
    /// Deaths of every kind, crashes and falls.
    /// </summary>
    public static int GetDieNumber()
    {
        return PlayerPrefs.GetInt(DIE_CRASH) + PlayerPrefs.GetInt(DIE_FALL);
    }

    /// <summary>
    /// Keeps the best score; beating an earlier best counts once more toward the beat achievement.
    /// </summary>
    public static void SaveScore(int _score)
    {
        int best = GetBestScore();
        if (_score > best)
        {
            if (best > 0)
            {
                AddInt(SCORE_BEAT, 1);
            }
            PlayerPrefs.SetInt(BEST_SCORE, _score);
        }
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt(BEST_SCORE);
    }

    public static int GetScoreBeat()
    {
        return PlayerPrefs.GetInt(SCORE_BEAT);
    }

    /// <summary>
    /// True only once the Ad Free product is bought (its receipt is in) or restored, as MassPack
    /// records it.
    /// </summary>
    public static bool IsAdFree()
    {
        MassPack massPack = MassPack.Instance;

        MassPack.MassPackIAP iap = massPack.GetActiveIAP();
        if (CubeTube.MassGameCustom.AD_FREE.Equals(iap.id_) && !string.IsNullOrEmpty(iap.receipt_))
        {
            return true;
        }

        foreach (MassPack.MassPackIAP restored in massPack.GetActiveIAPRestore())
        {
            if (CubeTube.MassGameCustom.AD_FREE.Equals(restored.id_))
            {
                return true;
            }
        }

        return false;
    }

    public void EventAddCoins(int _amount)
    {
        if (eventAddCoins_ != null)
        {
            eventAddCoins_(_amount);
        }
    }

    public void AddAddCoinsListener(System.Action<int> _eventAddCoins)
    {
        RemoveAddCoinsListener(_eventAddCoins);
        eventAddCoins_ += _eventAddCoins;
    }

    public void RemoveAddCoinsListener(System.Action<int> _eventAddCoins)
    {
        eventAddCoins_ -= _eventAddCoins;
    }
}
