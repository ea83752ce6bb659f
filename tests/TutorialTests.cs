/*
 * Checks that the tutorial completes only once a tutorial plant is both fully grown and lit. On
 * completion the TUTORIAL achievement is stored through SteamUserStats.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Scene
{
    [Fact]
    public void TutorialCompletesOnceAPlantWasLitAndGrewFully()
    {
        TutorialController tutorial = null;
        PlantController plant = null;
        GameObject sun = null;
        Load("Level0", () =>
        {
            LevelBasics();
            GameObject steam = Make("Steam", "Steam");
            Add<SteamManager>(steam);
            Add<AchievementManager>(steam);
            tutorial = Add<TutorialController>(Make("Tutorial", "Tutorial"));
            plant = Plant("TutorialPlant");
            plant.tutorial = true;
            // The zero rates hold water and light fixed, so only growth changes.
            plant.growth_speed = 0.5f;
            plant.water_decrease_speed = 0f;
            plant.sunlight_increase_speed = 0f;
            plant.light_decrease_speed = 0f;
            sun = Make("Sun", "LightBeam");
            Trigger(sun);
            // The sun starts off, so the plant grows fully while unlit.
            sun.SetActive(false);
        });
        Host.Run(3f);
        Assert.True(plant.fullyGrown);
        // A fully grown plant that is not lit must not complete the tutorial.
        Assert.False(tutorial.tutorialCompleted());
        sun.SetActive(true);
        Host.Run(0.1f);
        Assert.True(plant.lit);
        Assert.True(tutorial.tutorialCompleted());
        Assert.Contains("TUTORIAL", Steamworks.SteamUserStats.Stored);
    }
}
