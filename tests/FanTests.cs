/*
 * Each test starts from a Level10 scene built in the constructor: a poison plant at growth 0.3
 * with growth and water loss frozen, a PoisonCloud child that activates at 0.5 and owns a cloud
 * collider on layer 9, and a fan at (0, 3) masked to that layer with eight wind children. The
 * tests set growth_level or burning by hand, step time with Host.Run and read the cloud, the
 * winds, the animator flags and the fan events.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FanTests : Scene
{
    const int clouds = 9;
    PlantController plant;
    GameObject cloud;
    FanController fan;

    public FanTests()
    {
        Load("Level10", () =>
        {
            LevelBasics();
            plant = Plant("Poison", 0, 0);
            plant.type = PlantController.PlantType.POISON;
            plant.growth_level = 0.3f;
            plant.growth_speed = 0f;
            plant.water_decrease_speed = 0f;
            PoisonCloud poison = Add<PoisonCloud>(Make("PoisonCloud", parent: plant.gameObject));
            poison.poison_activation = 0.5f;
            cloud = Make("Cloud", parent: poison.gameObject);
            cloud.layer = clouds;
            Add<CircleCollider2D>(cloud).radius = 0.5f;
            Add<Animator>(cloud).stateLength = 0.5f;

            GameObject fanObject = Make("Fan", x: 0, y: 3);
            Add<SpriteRenderer>(fanObject);
            Add<Animator>(fanObject);
            fan = Add<FanController>(fanObject);
            fan.mask = 1 << clouds;
            fan.activation_duration = 2f;
            // One wind per direction; the starting facing lights index 4, and facing left after a
            // drop lights index 6.
            fan.winds = Enumerable.Range(0, 8).Select(i => Make("Wind" + i, parent: fanObject)).ToArray();
        });
    }

    [Fact]
    public void GrownPlantGivesOffItsCloudThatTheFanBlowsAway()
    {
        Host.Run(1f);
        Assert.False(cloud.activeSelf);
        plant.growth_level = 0.6f;
        // A single frame at 0.6 brings the cloud out with its collider off; the collider is on 0.6
        // s later.
        Host.Frame();
        Assert.True(cloud.activeSelf);
        Assert.False(cloud.GetComponent<CircleCollider2D>().enabled);
        Host.Run(0.6f);
        Assert.True(cloud.GetComponent<CircleCollider2D>().enabled);

        fan.Toggle();
        Assert.True(fan.winds[4].activeSelf);
        Assert.True(Posted("Fan_On"));
        // Within 0.6 s the fan has blown the cloud away; by 2.1 s, past the 2 s activation, the
        // wind is off and the cloud is back.
        Host.Run(0.6f);
        Assert.False(cloud.activeSelf);
        Host.Run(1.5f);
        Assert.True(cloud.activeSelf);
        Assert.False(fan.winds[4].activeSelf);
        Assert.True(Posted("Fan_Off"));
        Host.Run(0.6f);
        Assert.True(cloud.GetComponent<CircleCollider2D>().enabled);

        plant.burning = true;
        Host.Run(0.6f);
        Assert.False(cloud.activeSelf);
    }

    [Fact]
    public void ToggleTwiceTurnsTheFanOffAndPickingUpStopsIt()
    {
        fan.Toggle();
        fan.Toggle();
        Assert.False(fan.winds[4].activeSelf);
        Assert.False(fan.GetComponent<Animator>().GetBool("FanOn"));
        fan.Toggle();
        fan.PickedUp();
        Assert.False(fan.winds[4].activeSelf);
        Host.Run(3f);
        // After 3 s, longer than activation_duration, exactly two Fan_Off events have been posted
        // in all, from the off toggle, the pickup and any timeout together.
        Assert.Equal(2, AkSoundEngine.posted.Count(e => e == "Fan_Off"));
    }

    [Fact]
    public void FanRotatesThroughEightDirectionsAndDropsFacingFour()
    {
        Animator anim = fan.GetComponent<Animator>();
        SpriteRenderer sprite = fan.GetComponent<SpriteRenderer>();
        // Each RotateFan(1) turns one of eight steps; four from the start reach IsFacingUp, and
        // one step back gives the flipped up-side pose.
        fan.RotateFan(1);
        Assert.True(anim.GetBool("IsFacingDownSide") && sprite.flipX);
        fan.RotateFan(1);
        fan.RotateFan(1);
        fan.RotateFan(1);
        Assert.True(anim.GetBool("IsFacingUp") && !sprite.flipX);
        fan.RotateFan(-1);
        Assert.True(anim.GetBool("IsFacingUpSide") && sprite.flipX);
        fan.Drop("Right");
        Assert.True(anim.GetBool("IsFacingSide") && !sprite.flipX);
        fan.Drop("Left");
        Assert.True(anim.GetBool("IsFacingSide") && sprite.flipX);
        fan.Toggle();
        Assert.True(fan.winds[6].activeSelf);
    }
}
