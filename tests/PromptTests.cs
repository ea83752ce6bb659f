/*
 * Checks MirrorHelpController's Q, E and Ctrl prompts in a Level5 scene where the player stands at
 * a chosen x and the mirror sits at the origin. The prompt sprites are empty sprites with names,
 * so each assert can tell which sprite a renderer shows. Tapping LeftCtrl picks the mirror up.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class PromptTests : Scene
{
    MirrorHelpController help;

    /// <summary>
    /// The distance is the player's x: 0.3 counts as near and 0.6 as far.
    /// </summary>
    void Build(float distance) => Load("Level5", () =>
    {
        LevelBasics(x: distance);
        GameObject mirror = Make("Mirror");
        help = Add<MirrorHelpController>(mirror);
        help.q = new Sprite { name = "q" };
        help.e = new Sprite { name = "e" };
        help.qDown = new Sprite { name = "qDown" };
        help.eDown = new Sprite { name = "eDown" };
        help.Q_Renderer = Add<SpriteRenderer>(Make("Q", parent: mirror));
        help.E_Renderer = Add<SpriteRenderer>(Make("E", parent: mirror));
        help.Ctrl_Renderer = Add<SpriteRenderer>(Make("Ctrl", parent: mirror));
    });

    [Fact]
    public void PickingUpANearMirrorShowsTheRotatePromptsThatHideWhenPressed()
    {
        Build(0.3f);
        Assert.False(help.Q_Renderer.gameObject.activeSelf);
        Tap(Key.LeftCtrl);
        Assert.True(help.Q_Renderer.gameObject.activeSelf && help.E_Renderer.gameObject.activeSelf);
        Assert.False(help.Ctrl_Renderer.gameObject.activeSelf);
        // The key must be held across a frame before its pressed sprite shows.
        Host.Press(Key.Q);
        Host.Frame();
        Assert.Equal("qDown", help.Q_Renderer.sprite.name);
        Host.Release(Key.Q);
        Host.Press(Key.E);
        Host.Frame();
        Assert.Equal("eDown", help.E_Renderer.sprite.name);
        Host.Release(Key.E);
        // The prompts are expected to still show 0.1 s after release and to be gone by 0.25 s.
        Host.Run(0.1f);
        Assert.True(help.Q_Renderer.gameObject.activeSelf);
        Host.Run(0.15f);
        Assert.False(help.Q_Renderer.gameObject.activeSelf || help.E_Renderer.gameObject.activeSelf);
    }

    [Fact]
    public void FarMirrorShowsNothing()
    {
        Build(0.6f);
        Tap(Key.LeftCtrl);
        Assert.False(help.Q_Renderer.gameObject.activeSelf);
        Assert.True(help.Ctrl_Renderer.gameObject.activeSelf);
    }
}
