using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the saved levels and options for a level scene.
/// </summary>
public class GameController : MonoBehaviour
{
    public List<Level> levels;
    public bool show_tutorial;

    void Awake()
    {
        levels = SaveSystem.LoadGame();
        show_tutorial = SaveSystem.LoadOptions().always_show_tutorials;
    }

    /// <summary>
    /// Stores both volumes in the saved options and keeps the rest of them.
    /// </summary>
    public void SaveOptions(float music, float sfx)
    {
        Options current_options = SaveSystem.LoadOptions();
        current_options.music_vol = music;
        current_options.sfx_vol = sfx;
        SaveSystem.SaveOptions(current_options);
    }
}
