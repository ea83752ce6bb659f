/*
 * Serializable data records written with BinaryFormatter. Options holds volumes, the tutorial
 * flag, language and control scheme, and Level holds one score and an assist flag. Binary
 * serialization stores field names, so renaming these fields stops existing save files from
 * loading into them.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[Serializable]
public class Options
{
    public float music_vol;
    public float sfx_vol;
    public bool always_show_tutorials;
    public string language;
    public int controls;

    /// <summary>
    /// Defaults: both volumes 5, tutorials shown, "English" and control scheme 1.
    /// </summary>
    public Options(float music = 5.0f, float sfx = 5.0f, bool tutorials = true)
    {
        music_vol = music;
        sfx_vol = sfx;
        always_show_tutorials = tutorials;
        language = "English";
        controls = 1;   //1 = Default
    }

}

[Serializable]
public class Level
{
    public float score;
    public bool used_assist;

    public Level()
    {
        score = 0.0f;
        used_assist = false;
    }
}
