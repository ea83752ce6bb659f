/*
 * Builds mirrors, plants and solids in Level5 and checks the light beams: how far a beam reaches
 * and where its impact light sits, that beams pass glass and chain from mirror to mirror to light
 * plants, how rotation steps through the eight directions with their sprites and flips, and which
 * assist tracers an unlit mirror shows. Mirror and LitPlant put the objects a beam must hit on the
 * solid layer that the mirror's mask selects.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MirrorTests : Scene
{
    /// <summary>
    /// Layer number used for everything a beam should stop at; the mirror mask is 1 shifted by it.
    /// </summary>
    const int solid = 8;

    /// <summary>
    /// A mirror has five sprites per state and eight beams and eight tracers, one per direction;
    /// with the default sunlit it also gets a LightBeam trigger at its own position.
    /// </summary>
    static MirrorController Mirror(string name, float x, float y, string direction, bool sunlit = true)
    {
        GameObject go = Make(name, x: x, y: y);
        Add<SpriteRenderer>(go);
        Add<MirrorSpriteSwap>(go);
        MirrorController mirror = Add<MirrorController>(go);
        mirror.direction = direction;
        mirror.mask = 1 << solid;
        mirror.interactable = Sprites("near", 5);
        mirror.uninteractable = Sprites("far", 5);
        mirror.beams = Enumerable.Range(0, 8).Select(i => Add<Image>(Make("Beam" + i, parent: go)).gameObject).ToArray();
        mirror.beam_tracers = Enumerable.Range(0, 8).Select(i => Add<Image>(Make("Tracer" + i, parent: go)).gameObject).ToArray();
        mirror.impactLight = Make(name + "Impact");
        Trigger(go);
        // The second, Mirror-tagged trigger is on the solid layer so other mirrors' beams can hit
        // it.
        Trigger(go, "Mirror").gameObject.layer = solid;
        if (sunlit) Trigger(Make(name + "Sun", "LightBeam", x: x, y: y));
        return mirror;
    }

    static PlantController LitPlant(string name, float x, float y)
    {
        PlantController plant = Plant(name, x, y);
        // The plant's last child is moved to the solid layer so beams reach the plant.
        plant.transform.GetChild(plant.transform.childCount - 1).gameObject.layer = solid;
        return plant;
    }

    static Image Beam(MirrorController mirror, int index) => mirror.beams[index].GetComponent<Image>();

    [Fact]
    public void BeamIsSizedByWhatItHitsAndGoesOffWithoutLight()
    {
        MirrorController mirror = null;
        GameObject wall = null;
        Load("Level5", () =>
        {
            LevelBasics();
            mirror = Mirror("Mirror", 0, 0, "Right");
            wall = Solid("Wall", "Untagged", 5, 0, 1);
        });
        Host.Run(0.1f);
        // A mirror facing Right uses beam 2; the wall is expected to stop it at x 4.5, giving a
        // fill of 4.5 × 32 / 365 with the impact light at x 4.5.
        Assert.True(mirror.beams[2].activeSelf);
        Assert.Equal(4.5f * 32f / 365f, Beam(mirror, 2).fillAmount, 4);
        Assert.Equal(4.5f, mirror.impactLight.transform.position.x, 4);
        // Glass between mirror and wall changes neither the fill nor the impact point.
        Solid("Glass", "Glass", 2, 0, 0.5f);
        Host.Run(0.1f);
        Assert.True(mirror.beams[2].activeSelf);
        Assert.Equal(4.5f * 32f / 365f, Beam(mirror, 2).fillAmount, 4);
        Assert.Equal(4.5f, mirror.impactLight.transform.position.x, 4);
        wall.SetActive(false);
        Host.Run(0.1f);
        // With the wall hidden nothing is hit, so the beam is at full length.
        Assert.Equal(1f, Beam(mirror, 2).fillAmount);
        GameObject.FindGameObjectWithTag("LightBeam").SetActive(false);
        Host.Run(0.05f);
        // Hiding the LightBeam trigger switches the beam off within 0.05 s.
        Assert.False(mirror.beams[2].activeSelf);
    }

    [Fact]
    public void BeamsLightPlantsThroughGlassAndChainThroughMirrors()
    {
        PlantController direct = null, behindGlass = null, chained = null;
        MirrorController second = null;
        Load("Level5", () =>
        {
            LevelBasics();
            Mirror("Mirror", 0, 0, "Right");
            direct = LitPlant("Direct", 3, 0);
            Mirror("GlassMirror", 0, 5, "Right");
            Solid("Glass", "Glass", 2, 5, 0.5f);
            behindGlass = LitPlant("BehindGlass", 4, 5);
            Mirror("First", 0, -5, "Right");
            // Second is not sunlit and faces Up, so its beam 0 can only be on if First's beam
            // reaches it.
            second = Mirror("Second", 3, -5, "Up", sunlit: false);
            chained = LitPlant("Chained", 3, -2);
        });
        Host.Run(0.1f);
        Assert.True(direct.lit && direct.mirror_lit);
        Assert.True(behindGlass.lit && behindGlass.mirror_lit);
        Assert.True(second.beams[0].activeSelf);
        Assert.True(chained.lit && chained.mirror_lit);
    }

    [Fact]
    public void RotationStepsThroughEightDirectionsAndWraps()
    {
        MirrorController mirror = null;
        Load("Level5", () =>
        {
            LevelBasics();
            mirror = Mirror("Mirror", 0, 0, "Right", sunlit: false);
        });
        SpriteRenderer sprite = mirror.GetComponent<SpriteRenderer>();
        mirror.RotateMirror(1);
        // Each +1 step turns clockwise: Right becomes DownRight.
        Assert.Equal(("DownRight", "near3", false), (mirror.direction, sprite.sprite.name, sprite.flipX));
        Assert.True(Posted("Rotate_Mirror"));
        for (int i = 0; i < 4; i++) mirror.RotateMirror(1);
        // Left-facing directions reuse the right-facing sprite with flipX, so UpLeft shows near1
        // flipped, like UpRight unflipped.
        Assert.Equal(("UpLeft", "near1", true), (mirror.direction, sprite.sprite.name, sprite.flipX));
        mirror.RotateMirror(1);
        Assert.Equal(("Up", "near0", false), (mirror.direction, sprite.sprite.name, sprite.flipX));
        mirror.RotateMirror(-1);
        mirror.RotateMirror(-1);
        // Two −1 steps from Up pass UpLeft and land on Left, shown as near2 flipped.
        Assert.Equal(("Left", "near2", true), (mirror.direction, sprite.sprite.name, sprite.flipX));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void UnlitMirrorShowsItsAssistTracers(bool assist)
    {
        SaveSystem.SaveOptions(new Options(tutorials: assist));
        MirrorController mirror = null;
        Load("Level5", () =>
        {
            LevelBasics();
            mirror = Mirror("Mirror", 0, 0, "Right", sunlit: false);
        });
        Host.Run(0.1f);
        float[] shown = mirror.beam_tracers.Select(t => t.activeSelf ? t.GetComponent<Image>().color.a : 0f).ToArray();
        // With the tutorials option the Right-facing mirror shows tracers 1, 2 and 3 at alphas
        // 0.35, 0.5, 0.35; without it only tracer 2 at 0.3.
        Assert.Equal(assist ? new[] { 0f, 0.35f, 0.5f, 0.35f, 0f, 0f, 0f, 0f } : new[] { 0f, 0f, 0.3f, 0f, 0f, 0f, 0f, 0f }, shown);
    }
}
