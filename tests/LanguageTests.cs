/*
 * Checks that the saved language picks which canvas and which player stay active in the level
 * select: the options are saved first, then the scene is built with both canvases, both players
 * and a LanguageSelector, and only the matching pair may remain active.
 */
using UnityEngine;
using Xunit;

public class LanguageTests : Scene
{
    [Theory]
    [InlineData("Spanish", "LevelBruceSpanish")]
    [InlineData("English", "LevelBruceEnglish")]
    public void SavedLanguageKeepsItsCanvasAndPlayer(string language, string player)
    {
        // Saved before Load so the selector reads it when the scene starts.
        SaveSystem.SaveOptions(new Options { language = language });
        GameObject spanish = null, english = null, bruceSpanish = null, bruceEnglish = null;
        Load("LevelSelect", () =>
        {
            spanish = Make("CanvasSpanish", "CanvasSpanish");
            english = Make("CanvasEnglish", "CanvasEnglish");
            bruceSpanish = Make("LevelBruceSpanish", "Player");
            bruceEnglish = Make("LevelBruceEnglish", "Player");
            Add<LanguageSelector>(Make("Language"));
        });
        Assert.Equal(language == "Spanish", spanish.activeSelf);
        Assert.Equal(language == "English", english.activeSelf);
        Assert.Equal(player == "LevelBruceSpanish", bruceSpanish.activeSelf);
        Assert.Equal(player == "LevelBruceEnglish", bruceEnglish.activeSelf);
    }
}
