using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A plant in the level select that opens the level at level_index, and with the hard can the hard
/// level at hard_level_index.
/// </summary>
public class LevelPlantController : MonoBehaviour
{
    public int level_index;
    public int hard_level_index;

    public Sprite uninteractable;
    public Sprite interactable;
    public Sprite hardInteractable;

    [HideInInspector]
    public float score;
    [HideInInspector]
    public bool unlocked;
    [HideInInspector]
    public bool hardmode_unlocked;

    SpriteRenderer renderer;

    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        List<Level> levels = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().levels;
        score = levels[level_index].score;
        // A level opens once the level before it scores at least 0.5, and its hard level once it
        // does so itself.
        unlocked = level_index == 0 || levels[level_index - 1].score >= 0.5f;
        hardmode_unlocked = score >= 0.5f;
    }

    public void Swap(bool is_close, bool has_hard_can)
    {
        if (is_close)
        {
            renderer.sprite = has_hard_can ? hardInteractable : interactable;
        }
        else
        {
            renderer.sprite = uninteractable;
        }
    }
}
