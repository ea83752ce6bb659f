/*
 * Drives the main menu built by MainMenuScene.Build with simulated keys and reads the result off
 * the English canvas: which button shows its Highlighted or Normal sprite, whether a tagged panel
 * is open, whether quit or a link was requested and which scene is active. Two tests add objects
 * to the scene first to check how the menu starts when coming back from options or from a lava
 * layout.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Scene
{
    /// <summary>
    /// GetComponentsInChildren with true also finds buttons on hidden panels, so the sprite can be
    /// read whether or not the panel is open; First throws if no button has that name.
    /// </summary>
    static string Shown(string button) =>
        GameObject.FindGameObjectWithTag("CanvasEnglish").GetComponentsInChildren<Button>(true).First(b => b.name == button).image.sprite.name;

    /// <summary>
    /// Finds the first object under the canvas with the tag and reports whether it is active, so a
    /// closed panel reads as false rather than missing.
    /// </summary>
    static bool Open(string tag) =>
        GameObject.FindGameObjectWithTag("CanvasEnglish").GetComponentsInChildren<Transform>(true).First(t => t.gameObject.tag == tag).gameObject.activeSelf;

    [Fact]
    public void EnterOnStartLoadsLevelSelect()
    {
        // Registered before the menu loads so pressing Start has a scene to switch to.
        Host.RegisterScene("LevelSelect", () => { });
        Load("MainMenu", MainMenuScene.Build);
        Tap(Key.Enter, 0.3f);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HighlightWrapsAndQuitAsksFirst()
    {
        Load("MainMenu", MainMenuScene.Build);
        Assert.False(Open("ConfirmationGO"));
        Assert.Equal("StartButtonHighlighted", Shown("StartButton"));
        // Up from Start wraps to Quit, leaving every other button normal.
        Tap(Key.UpArrow, 0.3f);
        Assert.Equal(new[] { "StartButtonNormal", "OptionsButtonNormal", "CreditsButtonNormal", "QuitButtonHighlighted" },
            new[] { "StartButton", "OptionsButton", "CreditsButton", "QuitButton" }.Select(Shown));
        Tap(Key.DownArrow, 0.3f);
        Assert.Equal("StartButtonHighlighted", Shown("StartButton"));
        Assert.Equal("QuitButtonNormal", Shown("QuitButton"));

        Tap(Key.UpArrow, 0.3f);
        Tap(Key.Enter, 0.3f);
        Assert.True(Open("ConfirmationGO"));
        // The quit confirmation opens on No, so the first Enter only closes it.
        Assert.Equal("NoButtonHighlighted", Shown("NoButton"));
        Tap(Key.Enter, 0.3f);
        Assert.False(Open("ConfirmationGO"));
        Assert.False(Application.quitRequested);
        // Enter reopens the confirmation, Down moves to Yes, and Enter then requests the quit.
        Tap(Key.Enter, 0.3f);
        Tap(Key.DownArrow, 0.3f);
        Tap(Key.Enter, 0.3f);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CreditsPanelMovesOpensPagesAndCloses()
    {
        Load("MainMenu", MainMenuScene.Build);
        // Two Downs from Start reach Credits.
        Tap(Key.DownArrow, 0.3f);
        Tap(Key.DownArrow, 0.3f);
        Tap(Key.Enter, 0.3f);
        Assert.True(Open("CreditsGO"));
        Assert.Equal("CloseButtonHighlighted", Shown("CloseButton"));
        // Right from Close goes to Donate and then Website; Left goes back to Donate and Right
        // returns to Website before Enter.
        Tap(Key.RightArrow, 0.3f);
        Tap(Key.RightArrow, 0.3f);
        Assert.Equal("WebsiteButtonHighlighted", Shown("WebsiteButton"));
        Assert.Equal("DonateButtonNormal", Shown("DonateButton"));
        Tap(Key.LeftArrow, 0.3f);
        Assert.Equal("DonateButtonHighlighted", Shown("DonateButton"));
        Tap(Key.RightArrow, 0.3f);
        Tap(Key.Enter, 0.3f);
        // Exactly one link is opened, it is not the donate link, and opening it closes the
        // credits.
        string page = Assert.Single(Application.openedURLs);
        Assert.StartsWith("https://www.studio.example/", page);
        Assert.NotEqual("https://www.studio.example/donate", page);
        Assert.False(Open("CreditsGO"));

        // Enter reopens the credits because Credits stays the selected button, and Escape closes
        // them.
        Tap(Key.Enter, 0.3f);
        Assert.True(Open("CreditsGO"));
        Tap(Key.Escape, 0.3f);
        Assert.False(Open("CreditsGO"));
    }

    [Fact]
    public void ComingBackFromOptionsStartsOnOptions()
    {
        Load("MainMenu", () =>
        {
            Add<OptionsScript>(Make("OptionsCanvas", "CanvasEnglish"));
            MainMenuScene.Build();
        });
        // The canvas holding the OptionsScript is gone after start, and the menu opens with
        // Options highlighted instead of Start.
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("CanvasEnglish"), c => c.GetComponent<OptionsScript>());
        Assert.Equal("OptionsButtonHighlighted", Shown("OptionsButton"));
        Assert.Equal("StartButtonNormal", Shown("StartButton"));
    }

    [Fact]
    public void LavaLayoutOpensTheMenuInTheCredits()
    {
        Load("MainMenu", () =>
        {
            MainMenuScene.Build();
            Make("Lava", "LavaLayout");
        });
        Assert.True(Open("CreditsGO"));
        Assert.Equal("CloseButtonHighlighted", Shown("CloseButton"));
        Assert.Equal("CreditsButtonHighlighted", Shown("CreditsButton"));
        // With a LavaLayout object present the menu opens in the credits, with Close and the
        // Credits button highlighted, and the LavaLayout object is removed.
        Assert.Null(GameObject.FindGameObjectWithTag("LavaLayout"));
    }
}
