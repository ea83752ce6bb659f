/*
 * Unlocks Steam achievements when the game reports events through its public methods. Start
 * decides once whether Steam is usable and requests the player's current stats, and every public
 * method returns at once when it is not. Each method reads an achievement's unlocked flag through
 * GetAchievement and sets only those still locked, then calls StoreStats to commit them.
 * NormalLevelCompleted saves the supplied level list in a field first, because the two
 * block-checking helpers read that field rather than a parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Starts true but is overwritten in Start; false turns every public method into a no-op.
    /// </summary>
    bool steam_active = true;

    List<Level> levels;
    void Start()
    {
        // Both SteamAPI.Init and SteamManager must report success; either failure leaves
        // achievements off for this object's lifetime.
        steam_active = SteamAPI.Init();
        if (steam_active)
        {
            if (!SteamManager.Initialized)
            {
                Debug.LogWarning("STEAM NOT INITIALIZED");
                steam_active = false;
                return;
            }
            // Requests the player's current stats from Steam before any achievement is read or
            // set.
            SteamUserStats.RequestCurrentStats();
        }
    }

    void Update()
    {
        
    }

    public void TutorialCompleted()
    {
        if (!steam_active) return;
        if (!GetAchievement("TUTORIAL"))
        {
            Debug.Log("GIMME ACHIEVEMENT");
            SteamUserStats.SetAchievement("TUTORIAL");
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// index is a zero-based level position that selects a block of four levels: 0–3, 4–7, 8–11,
    /// 12–15, then 17–20, 21–24, 25–28 and 28–31. For example, index 22 checks levels 21–24. A
    /// block passes the plain test when every score is at least 0.5 and the perfect test when every
    /// score is at least 1.0.
    /// </summary>
    public void NormalLevelCompleted(int index, List<Level> levels)
    {
        if (!steam_active) return;
        // Must come before the helper calls, which read this field.
        this.levels = levels;
        if (index < 4)
        {
            if (!GetAchievement("NORMAL") && CompletedSpecificLevels(0))
            {
                SteamUserStats.SetAchievement("NORMAL");
            }
            if (!GetAchievement("NORMAL_PERFECTLY") && CompletedPerfectlySpecificLevels(0))
            {
                SteamUserStats.SetAchievement("NORMAL_PERFECTLY");
            }
        }
        else if(index < 8)
        {
            if (!GetAchievement("ANCIENT") && CompletedSpecificLevels(4))
            {
                SteamUserStats.SetAchievement("ANCIENT");
            }
            if (!GetAchievement("ANCIENT_PERFECTLY") && CompletedPerfectlySpecificLevels(4))
            {
                SteamUserStats.SetAchievement("ANCIENT_PERFECTLY");
            }
        }
        else if (index < 12)
        {
            if (!GetAchievement("JUNGLE") && CompletedSpecificLevels(8))
            {
                SteamUserStats.SetAchievement("JUNGLE");
            }
            if (!GetAchievement("JUNGLE_PERFECTLY") && CompletedPerfectlySpecificLevels(8))
            {
                SteamUserStats.SetAchievement("JUNGLE_PERFECTLY");
            }
        }
        else if (index < 16)
        {
            if (!GetAchievement("FUTURE") && CompletedSpecificLevels(12))
            {
                SteamUserStats.SetAchievement("FUTURE");
            }
            if (!GetAchievement("FUTURE_PERFECTLY") && CompletedPerfectlySpecificLevels(12))
            {
                SteamUserStats.SetAchievement("FUTURE_PERFECTLY");
            }
        }
        else if (index == 16)
        {
            // Level 16 stands alone: finishing it always grants GOTOHELL, and a score of 66 or
            // more also grants GETXHELL. It stores and returns early, so the checks below are
            // skipped.
            int score_to_get_all_stars = 66;
            if (!GetAchievement("GOTOHELL"))
            {
                SteamUserStats.SetAchievement("GOTOHELL");
            }
            if(!GetAchievement("GETXHELL") && levels[16].score >= score_to_get_all_stars)
            {
                SteamUserStats.SetAchievement("GETXHELL");
            }
            SteamUserStats.StoreStats();
            return;
        }
        // This is a separate if, not part of the chain above, so any index below 16 also reaches
        // it and, being below 21, also evaluates the 17–20 block. levels must therefore hold at
        // least 21 entries for those calls.
        if (index < 21)
        {
            if (!GetAchievement("HARD_NORMAL") && CompletedSpecificLevels(17))
            {
                SteamUserStats.SetAchievement("HARD_NORMAL");
            }
            if (!GetAchievement("HARD_NORMAL_PERFECTLY") && CompletedPerfectlySpecificLevels(17))
            {
                SteamUserStats.SetAchievement("HARD_NORMAL_PERFECTLY");
            }
        }
        else if (index < 25)
        {
            if (!GetAchievement("HARD_ANCIENT") && CompletedSpecificLevels(21))
            {
                SteamUserStats.SetAchievement("HARD_ANCIENT");
            }
            if (!GetAchievement("HARD_ANCIENT_PERFECTLY") && CompletedPerfectlySpecificLevels(21))
            {
                SteamUserStats.SetAchievement("HARD_ANCIENT_PERFECTLY");
            }
        }
        else if (index < 29)
        {
            if (!GetAchievement("HARD_JUNGLE") && CompletedSpecificLevels(25))
            {
                SteamUserStats.SetAchievement("HARD_JUNGLE");
            }
            if (!GetAchievement("HARD_JUNGLE_PERFECTLY") && CompletedPerfectlySpecificLevels(25))
            {
                SteamUserStats.SetAchievement("HARD_JUNGLE_PERFECTLY");
            }
        }
        else if (index < 32)
        {
            // Indices 29–31 test the four levels starting at 28, so levels 28–31. Indices 32 and
            // above match no branch and only store stats.
            if (!GetAchievement("HARD_FUTURE") && CompletedSpecificLevels(28))
            {
                SteamUserStats.SetAchievement("HARD_FUTURE");
            }
            if (!GetAchievement("HARD_FUTURE_PERFECTLY") && CompletedPerfectlySpecificLevels(28))
            {
                SteamUserStats.SetAchievement("HARD_FUTURE_PERFECTLY");
            }
        }
        // Commits every achievement set above in a single store call.
        SteamUserStats.StoreStats();
    }
    public void DogPetted()
    {
        if (!steam_active) return;
        if (!GetAchievement("DOG"))
        {
            SteamUserStats.SetAchievement("DOG");
            SteamUserStats.StoreStats();
        }
    }
    /// <summary>
    /// Indices 1–3 each map to one skin achievement; any other index sets nothing but still
    /// triggers a store.
    /// </summary>
    public void UnlockedSkin(int index)
    {
        if (!steam_active) return;
        switch (index)
        {
            case 1:
                if (!GetAchievement("SKIN_ANCIENT"))
                {
                    SteamUserStats.SetAchievement("SKIN_ANCIENT");
                }
                break;
            case 2:
                if (!GetAchievement("SKIN_JUNGLE"))
                {
                    SteamUserStats.SetAchievement("SKIN_JUNGLE");
                }
                break;
            case 3:
                if (!GetAchievement("SKIN_FUTURE"))
                {
                    SteamUserStats.SetAchievement("SKIN_FUTURE");
                }
                break;
        }
        SteamUserStats.StoreStats();
    }
    public void HellMaxScore()
    {
        if (!steam_active) return;
        if (!GetAchievement("HELL_MAX_SCORE"))
        {
            SteamUserStats.SetAchievement("HELL_MAX_SCORE");
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Returns true only when all four levels from index to index+3 score at least 0.5. The loop
    /// keeps scanning after a failure instead of stopping.
    /// </summary>
    private bool CompletedSpecificLevels(int index)
    {
        bool result = true;
        for (int i = index; i < index + 4; i++)
        {
            if (levels[i].score < 0.5f)
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Same scan as CompletedSpecificLevels, but every score must reach 1.0.
    /// </summary>
    private bool CompletedPerfectlySpecificLevels(int index)
    {
        bool result = true;
        for (int i = index; i < index + 4; i++)
        {
            if (levels[i].score < 1.0f)
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Returns the flag Steam writes into the out parameter; the call's own success result is not
    /// checked.
    /// </summary>
    private bool GetAchievement(string name)
    {
        bool achieved = false;
        SteamUserStats.GetAchievement(name, out achieved);
        return achieved;
    }

}
