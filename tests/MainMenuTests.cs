using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Scene
{
    static string Shown(string button) =>
        GameObject.FindGameObjectWithTag("CanvasEnglish").GetComponentsInChildren<Button>(true).First(b => b.name == button).image.sprite.name;

    static bool Open(string tag) =>
        GameObject.FindGameObjectWithTag("CanvasEnglish").GetComponentsInChildren<Transform>(true).First(t => t.gameObject.tag == tag).gameObject.activeSelf;

    static void Press(Key key)
    {
        Tap(key);
        Host.Run(0.3f);
    }

    [Fact]
    public void EnterOnStartLoadsLevelSelect()
    {
        Host.RegisterScene("LevelSelect", () => { });
        Load("MainMenu", MainMenuScene.Build);
        Press(Key.Enter);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HighlightWrapsAndQuitAsksFirst()
    {
        Load("MainMenu", MainMenuScene.Build);
        Assert.Equal("StartButtonHighlighted", Shown("StartButton"));
        Press(Key.UpArrow);
        Assert.Equal(new[] { "StartButtonNormal", "OptionsButtonNormal", "CreditsButtonNormal", "QuitButtonHighlighted" },
            new[] { "StartButton", "OptionsButton", "CreditsButton", "QuitButton" }.Select(Shown));
        Press(Key.DownArrow);
        Assert.Equal("StartButtonHighlighted", Shown("StartButton"));
        Assert.Equal("QuitButtonNormal", Shown("QuitButton"));

        Press(Key.UpArrow);
        Press(Key.Enter);
        Assert.True(Open("ConfirmationGO"));
        Assert.Equal("NoButtonHighlighted", Shown("NoButton"));
        Press(Key.Enter);
        Assert.False(Open("ConfirmationGO"));
        Assert.False(Application.quitRequested);
        Press(Key.Enter);
        Press(Key.DownArrow);
        Press(Key.Enter);
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CreditsPanelMovesOpensPagesAndCloses()
    {
        Load("MainMenu", MainMenuScene.Build);
        Press(Key.DownArrow);
        Press(Key.DownArrow);
        Press(Key.Enter);
        Assert.True(Open("CreditsGO"));
        Assert.Equal("CloseButtonHighlighted", Shown("CloseButton"));
        Press(Key.RightArrow);
        Press(Key.RightArrow);
        Assert.Equal("WebsiteButtonHighlighted", Shown("WebsiteButton"));
        Assert.Equal("DonateButtonNormal", Shown("DonateButton"));
        Press(Key.LeftArrow);
        Assert.Equal("DonateButtonHighlighted", Shown("DonateButton"));
        Press(Key.RightArrow);
        Press(Key.Enter);
        Assert.Equal(new[] { "https://www.studio.example/growbig" }, Application.openedURLs);
        Assert.False(Open("CreditsGO"));

        Press(Key.Enter);
        Assert.True(Open("CreditsGO"));
        Press(Key.Escape);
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
        Assert.Null(GameObject.FindGameObjectWithTag("LavaLayout"));
    }
}
