/*
 * Checks AlienController on a Level13 scene where the alien waits at (100, 100) and each vent
 * names the object it leads to. Tests advance simulated time with Host.Run and read positions,
 * animator flags and the events recorded by AkSoundEngine; the switch tests add a light panel, two
 * lights, a luminous lamp and a tracer to watch the lights going off and TurnOnLights undoing it.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using Xunit;

public class AlienTests : Scene
{
    AlienController alien;

    /// <summary>
    /// The objectives callback runs before the alien is added, so its vents and plants already
    /// exist; equal min and max spawn times fix the wait at 0.5 s.
    /// </summary>
    void Build(System.Action objectives) => Load("Level13", () =>
    {
        LevelBasics();
        objectives();
        GameObject go = Make("Alien", x: 100, y: 100);
        Add<SpriteRenderer>(go);
        Add<Animator>(go).stateLength = 1f;
        alien = Add<AlienController>(go);
        alien.speed = 4f;
        alien.min_spawn_time = alien.max_spawn_time = 0.5f;
    });

    /// <summary>
    /// The Animator sits on the Grate child, not on the vent, so GetComponentInChildren on the vent
    /// returns the grate's.
    /// </summary>
    static GameObject Vent(string name, float x, float y, GameObject objective)
    {
        GameObject vent = Make(name, "Vent", x: x, y: y);
        Add<VentController>(vent).objective = objective;
        Add<Animator>(Make("Grate", parent: vent));
        return vent;
    }

    [Fact]
    public void AlienComesOutOfAFreeVentKnocksThePotAndGoesBack()
    {
        PlantController free = null, knocked = null;
        GameObject vent = null;
        Build(() =>
        {
            free = Plant("Free", 3, 0);
            knocked = Plant("Knocked", -3, 0);
            vent = Vent("Vent1", 3, 2, free.gameObject);
            Vent("Vent2", -3, 2, knocked.gameObject);
        });
        // Knocking the left pot first leaves Vent1's plant as the only upright objective, which is
        // why the alien is expected at (3, 2).
        knocked.KnockOver(0f);
        Host.Run(3.6f);
        Assert.True(Posted("Move_Vent"));
        // Assert.Equal goes through Equals, which compares the floats exactly, not through the
        // tolerant == of Vector3.
        Assert.Equal(new Vector3(3, 2, 0), alien.transform.position);
        Host.Run(1f);
        Assert.True(free.knocked);
        Host.Run(1.5f);
        Assert.True(vent.GetComponentInChildren<Animator>().GetBool("AlienAppear"));
        Assert.Equal(new Vector3(100, 100, 100), alien.transform.position);
    }

    [Fact]
    public void FleeingAlienGoesBackWithoutKnockingThePot()
    {
        PlantController pot = null;
        Build(() => Vent("Vent", 3, 4, (pot = Plant("Pot", 3, 0)).gameObject));
        Host.Run(3.9f);
        // Fleeing at 3.9 s, before the pot is reached, must send the alien back with the pot still
        // standing.
        alien.Flee();
        Host.Run(2f);
        Assert.False(pot.knocked);
        Assert.Equal(new Vector3(100, 100, 100), alien.transform.position);
    }

    SwitchController lights;
    Light2D sun, spot;
    GameObject luminous, tracer;
    /// <summary>
    /// Two distinct materials let the asserts tell which one the switch put on the lamp.
    /// </summary>
    Material lit = new Material { name = "lit" }, unlit = new Material { name = "unlit" };

    void BuildSwitch() => Build(() =>
    {
        GameObject panel = Make("SwitchPanel", x: 2, y: 0);
        Add<SpriteRenderer>(panel);
        lights = Add<SwitchController>(panel);
        lights.litMaterial = lit;
        lights.unlitMaterial = unlit;
        Vent("Vent", 2, 2, Make("Switch", "Switch", panel, 2, 0));
        sun = Add<Light2D>(Make("Light", "Light"));
        spot = Add<Light2D>(Make("Spot", "LightSpot"));
        // The spotlight starts off, so finding it on after the alien's visit shows the lights-off
        // path enabled it.
        spot.enabled = false;
        luminous = Make("Lamp", "Luminous");
        Add<SpriteRenderer>(luminous);
        Add<Animator>(luminous);
        tracer = Make("Tracer", "Tracers");
    });

    [Fact]
    public void AlienTurnsTheLightsOffAndTheSwitchTurnsThemOn()
    {
        BuildSwitch();
        Host.Run(4.5f);
        Assert.True(alien.animator.GetBool("SwitchArrival"));
        Host.Run(0.5f);
        Assert.False(lights.well_lit);
        Assert.Equal(0.3f, sun.intensity);
        Assert.Equal(unlit, luminous.GetComponent<SpriteRenderer>().material);
        Assert.True(luminous.GetComponent<Animator>().GetBool("LightsOff"));
        Assert.True(spot.enabled);
        Assert.False(tracer.activeSelf);
        Assert.True(Posted("Switch_Light"));

        lights.TurnOnLights();
        Assert.Equal(1f, sun.intensity);
        Assert.Equal(lit, luminous.GetComponent<SpriteRenderer>().material);
        Assert.False(luminous.GetComponent<Animator>().GetBool("LightsOff"));
        Assert.False(spot.enabled);
    }

    [Fact]
    public void AlienFleeingAtTheSwitchLeavesTheLightsOnAndStaysAway()
    {
        BuildSwitch();
        Host.Run(4.5f);
        alien.Flee();
        Assert.False(alien.animator.GetBool("SwitchArrival"));
        // ^1 reads the last recorded event: fleeing from the switch must end on the walking sound.
        Assert.Equal("Start_Alien_Walking", AkSoundEngine.posted[^1]);
        Host.Run(1.5f);
        Assert.True(lights.well_lit);
        Assert.Equal(new Vector3(100, 100, 100), alien.transform.position);
    }
}
