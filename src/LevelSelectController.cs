using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the saved levels for the level select and counts the stars they hold.
/// </summary>
public class LevelSelectController : MonoBehaviour
{
    public List<Level> levels;
    public bool hardmode_active = false;
    public GameObject tutorialPlant;

    void Awake()
    {
        levels = SaveSystem.LoadGame();
    }

    void Start()
    {
        // Every skin costs the price for the number of skins already unlocked.
        GameObject[] skins = GameObject.FindGameObjectsWithTag("SkinController");
        int amount_unlocked = 0;
        foreach (GameObject skin in skins)
        {
            if (skin.GetComponent<SkinSelectionScript>().isUnlocked())
            {
                amount_unlocked++;
            }
        }
        foreach (GameObject skin in skins)
        {
            skin.GetComponent<SkinSelectionScript>().setPrice(amount_unlocked);
        }
    }

    /// <summary>
    /// Up to three stars a level, one for each third of its score.
    /// </summary>
    public int getScore()
    {
        int stars = 0;
        foreach (Level level in levels)
        {
            stars += Mathf.FloorToInt(Mathf.Clamp01(level.score) * 3);
        }
        return stars;
    }
}
