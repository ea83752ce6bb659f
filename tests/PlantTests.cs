/*
 * Drives PlantController through Level1 scenes in which Build places two plants five units apart
 * and a LightBeam trigger over the first one, lets each test tune both plants before the first
 * frame, and then runs simulated time. The asserts cover growth stages, light, water, burning,
 * knocking over and the help text. Sounds are checked with Posted. The plant, other and sun fields
 * are set again by every Build call, so a test reads them only after calling it.
 */
using UnityEngine;
using Xunit;

public class PlantTests : Scene
{
    PlantController plant, other;
    GameObject sun;

    /// <summary>
    /// Both setups run inside the scene builder, so their values are in place before the first
    /// frame that Load runs. The optional second setup runs only on the plant at x 5.
    /// </summary>
    void Build(System.Action<PlantController> setup, System.Action<PlantController> setupOther = null) => Load("Level1", () =>
    {
        LevelBasics();
        plant = Plant("Plant");
        setup(plant);
        other = Plant("Other", x: 5);
        setupOther?.Invoke(other);
        sun = Make("Sun", "LightBeam");
        // The size 1 box at the origin spans x -0.5 to 0.5. It covers the first plant's Plant
        // trigger but not the one at x 5.
        Trigger(sun, size: 1);
    });

    [Fact]
    public void LitAndWateredPlantGrowsFullyAndADryOneStops()
    {
        // The first plant never loses water and gains light quickly. The other starts with water 1
        // and loses 20 per second, so it is dry after 1 / 20 = 0.05 s.
        Build(p => { p.growth_speed = 0.5f; p.water_decrease_speed = 0f; p.sunlight_increase_speed = 5f; },
            p => { p.minStartingWater = p.maxStartingWater = 1f; p.water_decrease_speed = 20f; });
        Host.Run(0.5f);
        Assert.True(plant.lit && plant.sun_lit);
        Assert.True(plant.light_level > 51f);
        Assert.True(plant.growth_level > 0.2f);
        Assert.Equal(0f, other.water_level);
        // This is the dry plant's growth, which the test expects to stay the same over the next
        // three seconds.
        float dry = other.growth_level;
        Assert.True(other.light_level < 50f);
        Host.Run(3f);
        Assert.Equal(6, plant.GetComponent<Animator>().GetInteger("GrowthStage"));
        Assert.True(Posted("Plant_Grow") && Posted("Plant_Finish"));
        Assert.True(plant.maxIcon.activeSelf);
        Assert.Equal(dry, other.growth_level);

        // With the beam gone, the test expects lit to clear within a frame or so and light to fall
        // by more than 0.9 over one second.
        sun.SetActive(false);
        Host.Run(0.1f);
        float light = plant.light_level;
        Assert.False(plant.lit);
        Host.Run(1f);
        Assert.True(plant.light_level < light - 0.9f);
    }

    [Fact]
    public void FullLightBurnsThePlantWhichRecoversOrIsPutOutWithWater()
    {
        // Both plants start just under 100 light. The first burns fast and the other barely at
        // all, so the other is still burning when it is watered at the end.
        Build(p => { p.minStartingLight = p.maxStartingLight = 99.9f; p.sunlight_increase_speed = 10f; p.burn_speed = 20f; },
            p => { p.minStartingLight = p.maxStartingLight = 99.9f; p.sunlight_increase_speed = 10f; p.burn_speed = 0.0001f; });
        // Widening the box to 12 makes it span x -6 to 6, which reaches the plant at x 5 too.
        sun.GetComponent<BoxCollider2D>().size = new Vector2(12, 1);
        Host.Run(0.2f);
        Assert.True(plant.burning && other.burning);
        Assert.True(Posted("Start_Burning_Plant"));
        sun.SetActive(false);
        Host.Run(0.2f);
        // Burning is expected to have taken growth to zero and hidden the fire icon while the
        // plant still burns.
        Assert.Equal(0f, plant.growth_level);
        Assert.False(plant.fireIcon.activeSelf);
        Assert.True(plant.burning);
        Host.Run(5f);
        Assert.False(plant.burning);
        // After five more seconds the plant is expected to have stopped burning by itself, with
        // water just under 50 and light between 14 and 40.
        Assert.InRange(plant.water_level, 49f, 50f);
        Assert.InRange(plant.light_level, 14f, 40f);

        Assert.True(other.fireIcon.activeSelf);
        // Watering puts the fire out at once and fills water to 100.
        other.AddWater();
        Assert.False(other.burning);
        Assert.Equal(100f, other.water_level);
        Assert.InRange(other.light_level, 60f, 80f);
        Assert.True(Posted("Stop_Burning_Plant"));
    }

    [Fact]
    public void KnockedOverPlantsFallAwayFromTheHitAndAreFixed()
    {
        // The other plant starts flipped, so its flip state must come from the side of the hit and
        // not be kept.
        Build(p => { }, p => p.GetComponent<SpriteRenderer>().flipX = true);
        // The hit at -1 is left of the plant at 0 and ends flipped. The hit at 6 is right of the
        // plant at 5 and ends unflipped.
        plant.KnockOver(-1f);
        other.KnockOver(6f);
        Assert.True(plant.GetComponent<SpriteRenderer>().flipX);
        Assert.False(other.GetComponent<SpriteRenderer>().flipX);
        Assert.True(plant.GetComponent<Animator>().GetBool("Broken"));
        Host.Run(0.2f);
        // The knock sound is expected between 0.2 and 0.4 s after the hit, not at once.
        Assert.False(Posted("Knock_Plant"));
        Host.Run(0.2f);
        Assert.True(Posted("Knock_Plant"));
        plant.FixPlant();
        Assert.False(plant.GetComponent<Animator>().GetBool("Broken"));
        Assert.Equal((50f, 25f), (plant.water_level, plant.light_level));

        // With a time scale of zero, a second of frames must leave the fixed values unchanged.
        Time.timeScale = 0f;
        Host.Run(1f);
        Assert.Equal((50f, 25f), (plant.water_level, plant.light_level));
    }

    [Fact]
    public void HelpShowsBurningWaterOrLightTextInTheSavedLanguage()
    {
        // The options are saved before the scene loads, so the help controller finds Spanish when
        // it starts. The asserts expect the sprite ending in 1 from each two-sprite array.
        SaveSystem.SaveOptions(new Options { language = "Spanish" });
        SpriteRenderer text = null;
        Build(p =>
        {
            p.tutorial = true;
            // Water 20 with the sun off is expected to show the critical text first. After
            // watering, the light text is expected, and once the plant burns, the burning text.
            p.minStartingWater = p.maxStartingWater = 20f;
            GameObject help = Make("Help", parent: p.gameObject);
            PlantHelpController controller = Add<PlantHelpController>(help);
            controller.rotateParent = Make("Text", parent: help);
            text = Add<SpriteRenderer>(controller.rotateParent);
            controller.waterText = Sprites("water", 2);
            controller.lowWaterText = Sprites("low", 2);
            controller.criticalWaterText = Sprites("critical", 2);
            controller.burningText = Sprites("burning", 2);
            controller.lightText = Sprites("light", 2);
        });
        sun.SetActive(false);
        Host.Frame();
        Assert.Equal("critical1", text.sprite.name);
        plant.AddWater();
        Host.Frame();
        Assert.Equal("light1", text.sprite.name);
        plant.burning = true;
        Host.Frame();
        Assert.Equal("burning1", text.sprite.name);
    }
}
