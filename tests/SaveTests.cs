/*
 * Tests SaveSystem's persistence: the level list in savegame.qinc, the Version key in PlayerPrefs
 * that marks the list format, the options in options.qinc, and SaveClasses.SaveLevel. Write
 * serializes any object straight to the save file with BinaryFormatter, so tests can plant old or
 * foreign saves before calling LoadGame.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveTests : Scene
{
    static string SaveFile => Path.Combine(Application.persistentDataPath, "savegame.qinc");

    static void Write(object data)
    {
        using FileStream stream = new FileStream(SaveFile, FileMode.Create);
        new BinaryFormatter().Serialize(stream, data);
    }

    [Fact]
    public void NewGameIsWrittenAndSavedScoresComeBack()
    {
        // With no save present, LoadGame is expected to return 40 empty levels and to write the
        // file.
        List<Level> levels = SaveSystem.LoadGame();
        Assert.Equal(40, levels.Count);
        Assert.All(levels, l => Assert.True(l.score == 0f && !l.used_assist));
        Assert.True(File.Exists(SaveFile));

        levels[3].score = 0.75f;
        levels[39].score = 1f;
        SaveSystem.SaveGame(levels);
        Assert.Equal(levels.Select(l => l.score), SaveSystem.LoadGame().Select(l => l.score));
    }

    [Fact]
    public void UnversionedSaveIsMigratedOnceToFortyEightLevels()
    {
        // Fifteen levels scored 0.01 to 0.15, with no Version key set.
        Write(Enumerable.Range(1, 15).Select(i => new Level { score = i / 100f }).ToList());
        List<Level> levels = SaveSystem.LoadGame();
        Assert.Equal(48, levels.Count);
        // The old scores keep their order, with empty levels inserted at new indexes 7, 11 and 14.
        // That gives 18 entries, and 30 more empty ones bring the total to 48.
        float[] expected = { .01f, .02f, .03f, .04f, .05f, .06f, .07f, 0, .08f, .09f, .10f, 0, .11f, .12f, 0, .13f, .14f, .15f };
        Assert.Equal(expected.Concat(Enumerable.Repeat(0f, 30)), levels.Select(l => l.score));
        Assert.Equal(1, PlayerPrefs.GetInt("Version"));
        // Version is now 1, so a second load returns the same list and does not migrate again.
        Assert.Equal(levels.Select(l => l.score), SaveSystem.LoadGame().Select(l => l.score));
    }

    [Fact]
    public void SaveFileHoldingAnotherTypeIsRefused()
    {
        // The file is valid BinaryFormatter data but not a level list, and Version 1 skips
        // migration.
        Write(new List<string> { "not a save" });
        PlayerPrefs.SetInt("Version", 1);
        Assert.Throws<SerializationException>(() => SaveSystem.LoadGame());
    }

    [Fact]
    public void ResetDataClearsDoorsKeysSkinAndTutorial()
    {
        foreach (string key in new[] { "Door1", "Door4", "1", "4", "Skin", "Tutorial" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("Version", 1);
        List<Level> levels = SaveSystem.LoadGame();
        levels[0].score = 1f;
        SaveSystem.SaveGame(levels);
        SaveSystem.ResetData();
        // A default of -1 returning 0 shows the keys were set to zero rather than deleted.
        Assert.All(new[] { "Door1", "Door4", "1", "4", "Skin", "Tutorial" }, key => Assert.Equal(0, PlayerPrefs.GetInt(key, -1)));
        Assert.Equal(0f, SaveSystem.LoadGame()[0].score);
    }

    [Fact]
    public void OptionsDefaultSaveResetAndKeepTheLanguage()
    {
        Options defaults = SaveSystem.LoadOptions();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "options.qinc")));
        Assert.Equal((5f, 5f, true, "English", 1), (defaults.music_vol, defaults.sfx_vol, defaults.always_show_tutorials, defaults.language, defaults.controls));
        SaveSystem.SaveOptions(new Options(2f, 3f, false) { language = "Spanish" });
        Options saved = SaveSystem.LoadOptions();
        Assert.Equal((2f, 3f, false, "Spanish"), (saved.music_vol, saved.sfx_vol, saved.always_show_tutorials, saved.language));

        GameController controller = null;
        // A GameController loaded in a scene reads the saved options, so show_tutorial follows
        // always_show_tutorials being false.
        Load("Level1", () => controller = Add<GameController>(Make("GameController", "GameController")));
        Assert.False(controller.show_tutorial);
        // Only the volumes change; the tutorial flag and the language are kept.
        controller.SaveOptions(7f, 8f);
        saved = SaveSystem.LoadOptions();
        Assert.Equal((7f, 8f, false, "Spanish"), (saved.music_vol, saved.sfx_vol, saved.always_show_tutorials, saved.language));

        SaveSystem.ResetOptions();
        Assert.Equal((5f, "English"), (SaveSystem.LoadOptions().music_vol, SaveSystem.LoadOptions().language));
    }

    [Fact]
    public void SaveLevelPutsTheScoreAtItsIndex()
    {
        SaveClasses save = new SaveClasses { level_scores = new List<float> { 0f, 0f, 0f } };
        save.SaveLevel(0.8f, 1);
        Assert.Equal(new[] { 0f, 0.8f, 0f }, save.level_scores);
        // Index 3 is past the end of a three-score list.
        Assert.Throws<System.ArgumentOutOfRangeException>(() => save.SaveLevel(1f, 3));
    }
}
