using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests : Scene
{
    [Fact]
    public void EnterOnStartLoadsLevelSelect()
    {
        Host.RegisterScene("LevelSelect", () => { });
        Load("MainMenu", MainMenuScene.Build);
        Tap(Key.Enter);
        Host.Run(0.5f);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
    }
}
