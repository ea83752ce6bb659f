/*
 * Builds an end-of-level menu inside a named level scene, with a GameController, a FadeUI
 * animator, three buttons and a StarSound_Script with named events. Each test sets the score,
 * plays the win or lose sound, taps keys through Tap and then reads the selected sprite names and
 * the active scene name; the constructor registers every scene a button may load.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

public class EndMenuTests : Scene
{
    // Counts the copies made of a prefab that carries it.
    public class Marker : MonoBehaviour
    {
        /// <summary>
        /// Static so it is shared by every copy; the constructor zeroes it because xUnit builds a
        /// new instance for each test.
        /// </summary>
        public static int made;
        void Awake() { made++; }
    }

    EndScript end;
    StarSound_Script stars;

    public EndMenuTests()
    {
        Marker.made = 0;
        // Empty builders are enough, since the checks only read the scene name after a load.
        foreach (string scene in new[] { "LevelSelect", "MainMenu", "Level1", "Level4", "Level5", "Level9", "Level13", "Level17" })
            Host.RegisterScene(scene, () => { });
    }

    void Build(string scene, System.Action<EndScript> setup = null) => Load(scene, () =>
    {
        Add<GameController>(Make("GameController", "GameController"));
        Add<Animator>(Make("FadeUI", "FadeUI")).stateLength = 1f;
        GameObject menu = Make("EndMenu");
        end = Add<EndScript>(menu);
        end.selectTime = 0.2f;
        end.returnButton = Button("Return", menu);
        end.restartButton = Button("Restart", menu);
        end.nextButton = Button("Next", menu);
        end.nextNormal = end.nextButton.image.sprite;
        stars = Add<StarSound_Script>(Make("Stars", parent: menu));
        stars.winSound = new AK.Wwise.Event("Win");
        stars.loseSound = new AK.Wwise.Event("Lose");
        stars.starSound = new AK.Wwise.Event("Star");
        setup?.Invoke(end);
    });

    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void PassingScoreStartsOnNextWhichLoadsTheFollowingLevelAfterTheFade()
    {
        Build("Level3");
        end.score = 0.7f;
        stars.PlayStarSound();
        stars.PlayWinSound();
        Assert.True(Posted("Star") && Posted("Win"));
        Assert.Equal("NextSelected", end.nextButton.image.sprite.name);
        // The load waits for the fade: after 2.5 s the scene is still Level3, one second later it
        // is Level4.
        Tap(Key.Enter, 2.5f);
        Assert.Equal("Level3", Scene);
        Host.Run(1f);
        Assert.Equal("Level4", Scene);
    }

    [Fact]
    public void LockedNextIsSkippedAndReturnAndRestartWork()
    {
        Build("Level3");
        end.score = 0.3f;
        stars.PlayLoseSound();
        Assert.True(Posted("Lose"));
        Assert.Equal("RestartSelected", end.restartButton.image.sprite.name);
        Assert.Equal("NextDisabled", end.nextButton.image.sprite.name);
        // From Restart, moving right lands on Return, so the disabled Next is passed over; moving
        // left comes back to Restart.
        Tap(Key.RightArrow, 0.1f);
        Assert.Equal("ReturnSelected", end.returnButton.image.sprite.name);
        Tap(Key.LeftArrow, 0.1f);
        Assert.Equal("RestartSelected", end.restartButton.image.sprite.name);
        Tap(Key.Enter, 4f);
        Assert.Equal("Level3", Scene);
        // Restarting reloads Level3 and the menu no longer shows Restart as selected.
        Assert.NotEqual("RestartSelected", end.restartButton.image.sprite.name);

        stars.PlayLoseSound();
        // After a second loss, left from Restart reaches Return, which leads to LevelSelect.
        Tap(Key.LeftArrow, 0.1f);
        Tap(Key.Enter, 4f);
        Assert.Equal("LevelSelect", Scene);
    }

    /// <summary>
    /// A win at one of these levels moves on only with enough saved score for it: in these rows 0.5
    /// and above go to the next level, 0.3 and below go back to LevelSelect.
    /// </summary>
    [Theory]
    [InlineData(4, 0.3f, "LevelSelect")]
    [InlineData(4, 0.5f, "Level5")]
    [InlineData(8, 0.6f, "Level9")]
    [InlineData(12, 0.2f, "LevelSelect")]
    [InlineData(16, 0.9f, "Level17")]
    public void GateLevelsGoOnOnlyWhenTheLevelLeftIsPassed(int level, float saved, string next)
    {
        Build("Level" + level);
        // Writes the saved score into the level's own entry in the GameController's list.
        GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[level].score = saved;
        end.score = 0.7f;
        stars.PlayWinSound();
        Tap(Key.Enter, 4f);
        Assert.Equal(next, Scene);
    }

    [Fact]
    public void FinalLevelGoesToTheMainMenuWithTheTracer()
    {
        GameObject tracer = Host.MakePrefab(Make("Tracer2"));
        Add<Marker>(tracer);
        Build("Level16", e => { e.finalLevel = true; e.tracer2Prefab = tracer; });
        end.score = 0.9f;
        stars.PlayWinSound();
        Tap(Key.Enter, 4f);
        Assert.Equal("MainMenu", Scene);
        // Marker.made counts every Awake since the constructor zeroed it, so exactly one object
        // carrying Marker woke up.
        Assert.Equal(1, Marker.made);
    }

    [Fact]
    public void WithoutMoreLevelsNextOpensMoreInfo()
    {
        GameObject info = null;
        Build("Level15", e =>
        {
            e.moreLevels = false;
            info = Make("MoreInfo", "MoreInfo");
            Button("Close", info);
            // DeactivateOnStart hides the panel at start, which the check right after Build
            // confirms.
            Add<DeactivateOnStart>(info);
        });
        Assert.False(info.activeSelf);
        Assert.Equal("NextSelected", end.nextButton.image.sprite.name);
        Tap(Key.Enter, 2.5f);
        Assert.True(info.activeSelf);
        // Time stands still while the info panel is open, and a second Enter closes it without
        // leaving the level.
        Assert.Equal(0f, Time.timeScale);
        Tap(Key.Enter, 2.5f);
        Assert.False(info.activeSelf);
        Assert.Equal("Level15", Scene);
    }

    [Fact]
    public void TutorialOffersNextOnceCompleted()
    {
        TutorialController tutorial = null;
        Build("Level0", e =>
        {
            e.tutorial = true;
            tutorial = Add<TutorialController>(Make("Tutorial", "Tutorial"));
        });
        // In the tutorial, Next is out of reach until LitPlant and FullyGrown are reported;
        // afterwards two moves right from Return reach it.
        Assert.Equal("RestartSelected", end.restartButton.image.sprite.name);
        Tap(Key.RightArrow, 0.1f);
        Assert.Equal("ReturnSelected", end.returnButton.image.sprite.name);
        tutorial.LitPlant();
        tutorial.FullyGrown();
        Tap(Key.RightArrow, 0.1f);
        Tap(Key.RightArrow, 0.1f);
        Assert.Equal("NextSelected", end.nextButton.image.sprite.name);
        Tap(Key.Enter, 4f);
        Assert.Equal("Level1", Scene);
    }
}
