/*
 * Drives the pause menu of Level2 with simulated keys: opening and wrapping selection, the volume
 * sliders with their fills, sound values and saved options, the controls panel that follows the
 * input device, and the confirmations for restart and exit. Build runs on every load of Level2 and
 * counts its runs, so a restart shows up as a second build, and it reassigns the pause field so
 * the tests always use the current menu.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PauseMenuTests : Scene
{
    PauseScript pause;
    /// <summary>
    /// Counts how many times Level2 has been built; the restart test expects 1 before and 2 after a
    /// confirmed restart.
    /// </summary>
    int builds;

    public PauseMenuTests()
    {
        // Registered so choosing Exit has a scene to load.
        Host.RegisterScene("LevelSelect", () => { });
        Load("Level2", Build);
    }

    void Build()
    {
        builds++;
        PlayerController player = LevelBasics();
        GameObject menu = Make("PauseMenu");
        pause = Add<PauseScript>(menu);
        // DeactivateOnStart hides the menu, so it starts closed until Escape.
        Add<DeactivateOnStart>(menu);
        player.pauseMenu = menu;
        pause.selectTime = 0.2f;
        pause.resumeButton = Button("Resume", menu);
        pause.restartButton = Button("Restart", menu);
        pause.controlsButton = Button("Controls", menu);
        pause.exitButton = Button("Exit", menu);
        pause.musicVolumeSlider = Slider("Music", menu);
        pause.sFXVolumeSlider = Slider("Effects", menu);
        pause.musicMyFill = Add<Image>(Make("MusicFill", parent: menu));
        pause.sFXMyFill = Add<Image>(Make("EffectsFill", parent: menu));
        pause.musicSliderBKG = Add<Image>(Make("MusicBackground", parent: menu));
        pause.sFXSliderBKG = Add<Image>(Make("EffectsBackground", parent: menu));
        pause.confirmationGO = Make("Confirmation", parent: menu);
        pause.yesButton = Button("Yes", pause.confirmationGO);
        pause.noButton = Button("No", pause.confirmationGO);
        // The confirmation and controls panels start hidden and are opened from menu buttons.
        pause.confirmationGO.SetActive(false);
        pause.controlsGO = Make("Controls", parent: menu);
        pause.closeButton = Button("Close", pause.controlsGO);
        pause.keyboard = Make("Keyboard", parent: pause.controlsGO);
        pause.controller = Make("Gamepad", parent: pause.controlsGO);
        pause.controlsGO.SetActive(false);
    }

    /// <summary>
    /// A slider is a Button object with a Slider added, ranging up to 10 so fill amounts are value
    /// / 10.
    /// </summary>
    static Slider Slider(string name, GameObject parent)
    {
        Slider slider = Button(name, parent).gameObject.AddComponent<Slider>();
        slider.maxValue = 10;
        return slider;
    }

    [Fact]
    public void EscapeOpensTheMenuThatWrapsAndResumes()
    {
        Assert.False(pause.gameObject.activeSelf);
        Tap(Key.Escape, 0.1f);
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Posted("Pause_Game"));
        // Up from Resume wraps to Exit, and Down wraps back to Resume.
        Tap(Key.UpArrow, 0.1f);
        Assert.Equal("ExitHighlighted", pause.exitButton.image.sprite.name);
        Assert.NotEqual("ResumeHighlighted", pause.resumeButton.image.sprite?.name);
        Tap(Key.DownArrow, 0.1f);
        Assert.Equal("ResumeHighlighted", pause.resumeButton.image.sprite.name);
        Assert.NotEqual("ExitHighlighted", pause.exitButton.image.sprite?.name);
        // Enter on Resume closes the menu, restores the time scale and posts Resume_Game.
        Tap(Key.Enter, 2.5f);
        Assert.False(pause.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Posted("Resume_Game"));
    }

    [Fact]
    public void SlidersChangeSendAndSaveTheVolumes()
    {
        Tap(Key.Escape, 0.1f);
        // Three Downs from Resume pass Restart and Controls and reach the music slider.
        for (int i = 0; i < 3; i++) Tap(Key.DownArrow, 0.1f);
        Tap(Key.RightArrow, 1f);
        // After a second of Right the music value is 6, so its fill is 0.6, the MusicVolume value
        // is 6 and the saved options hold 6.
        Assert.Equal(6f, pause.musicVolumeSlider.value);
        Assert.Equal(0.6f, pause.musicMyFill.fillAmount, 3);
        Assert.Equal(6f, AkSoundEngine.rtpcValues["MusicVolume"]);
        Assert.Equal(6f, SaveSystem.LoadOptions().music_vol);
        for (int i = 0; i < 5; i++) Tap(Key.RightArrow, 1f);
        // Further Right presses stop at the maximum of 10, with a full fill.
        Assert.Equal(10f, pause.musicVolumeSlider.value);
        Assert.Equal(1f, pause.musicMyFill.fillAmount);

        Tap(Key.DownArrow, 0.1f);
        Tap(Key.LeftArrow, 1f);
        Assert.Equal(4f, pause.sFXVolumeSlider.value);
        Assert.Equal(4f, AkSoundEngine.rtpcValues["SFXVolume"]);
        Options saved = SaveSystem.LoadOptions();
        // The effects slider is saved along with the music value, and the language keeps its
        // value.
        Assert.Equal((10f, 4f, "English"), (saved.music_vol, saved.sfx_vol, saved.language));
    }

    [Fact]
    public void ControlsShowTheHelpOfTheDeviceInUse()
    {
        Tap(Key.Escape, 0.1f);
        Tap(Key.DownArrow, 0.1f);
        Tap(Key.DownArrow, 0.1f);
        // Keys pressed while Controls is still pressed neither move nor press again.
        Tap(Key.Enter);
        Tap(Key.DownArrow);
        // Only this Enter counts, so Controls opens and not the button below it.
        Tap(Key.Enter, 2.5f);
        Assert.True(pause.controlsGO.activeSelf);
        Assert.True(pause.keyboard.activeSelf);
        Assert.False(pause.controller.activeSelf);
        Host.ConnectGamepad();
        Host.Frame();
        // Connecting a gamepad switches the help from the keyboard picture to the gamepad one.
        Assert.True(pause.controller.activeSelf);
        Assert.False(pause.keyboard.activeSelf);
        Tap(Key.Enter, 2.5f);
        Assert.False(pause.controlsGO.activeSelf);
    }

    [Fact]
    public void RestartAndExitAskFirst()
    {
        Tap(Key.Escape, 0.1f);
        Tap(Key.DownArrow, 0.1f);
        // One Down reaches Restart; its confirmation opens on No, so the next Enter cancels
        // without reloading.
        Tap(Key.Enter, 2.5f);
        Assert.True(pause.confirmationGO.activeSelf);
        Assert.Equal("NoHighlighted", pause.noButton.image.sprite.name);
        Tap(Key.Enter, 2.5f);
        Assert.False(pause.confirmationGO.activeSelf);
        Assert.Equal(1, builds);
        // Enter reopens the confirmation, Down moves to Yes, and Enter reloads Level2, which runs
        // Build again and leaves the time scale at 1.
        Tap(Key.Enter, 2.5f);
        Tap(Key.DownArrow, 0.1f);
        Tap(Key.Enter, 2.5f);
        Assert.Equal(2, builds);
        Assert.Equal(1f, Time.timeScale);

        Tap(Key.Escape, 0.1f);
        // Up from Resume wraps to Exit, whose confirmation is answered Yes the same way, loading
        // LevelSelect.
        Tap(Key.UpArrow, 0.1f);
        Tap(Key.Enter, 2.5f);
        Tap(Key.DownArrow, 0.1f);
        Tap(Key.Enter, 2.5f);
        Assert.Equal("LevelSelect", SceneManager.GetActiveScene().name);
    }
}
