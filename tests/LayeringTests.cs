/*
 * Covers the sorting and sprite-swap components: one test checks that height-based sorting is
 * applied to moving sprites, particles and canvases and left alone on static ones, the other calls
 * each swapper directly and reads the sprite or Animator layer weight it shows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LayeringTests : Scene
{
    [Fact]
    public void SortingOrderFollowsHeightForMovingObjectsOnly()
    {
        SpriteLayerChange moving = null, still = null;
        CanvasLayerChange canvas = null;
        Load("Level2", () =>
        {
            GameObject go = Make("Moving");
            Add<SpriteRenderer>(go);
            Add<ParticleSystemRenderer>(go);
            // The moving object carries a sprite and a particle renderer, so both must get the
            // same order.
            moving = Add<SpriteLayerChange>(go);
            (moving.layerAlteration, moving.heightAlteration, moving.isStatic) = (2, 3, false);
            // Still keeps the component's default isStatic and default alterations.
            Add<SpriteRenderer>(go = Make("Still"));
            still = Add<SpriteLayerChange>(go);
            Add<Canvas>(go = Make("Canvas"));
            canvas = Add<CanvasLayerChange>(go);
            (canvas.layerAlteration, canvas.heightAlteration, canvas.isStatic) = (1, -1, false);
        });
        // At height 0 the moving sprite and its particles share order 257, the still one is 240
        // and the canvas 236.
        Assert.Equal(257, moving.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(257, moving.GetComponent<ParticleSystemRenderer>().sortingOrder);
        Assert.Equal(240, still.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(236, canvas.GetComponent<Canvas>().sortingOrder);
        foreach (Component c in new Component[] { moving, still, canvas }) c.transform.position = new Vector3(0, 1, 0);
        // Raising all three to y 1 lowers both moving orders by 75, to 182 and 161, while the
        // still sprite keeps 240.
        Host.Run(0.1f);
        Assert.Equal(182, moving.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(240, still.GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(161, canvas.GetComponent<Canvas>().sortingOrder);
    }

    [Fact]
    public void SwapsShowWhatTheyAreAskedTo()
    {
        AlarmSpriteSwap alarm = null;
        BroomSpriteSwap broom = null;
        InteractableSwap swap = null;
        SwitchController lights = null;
        FanController fan = null;
        PlantController plant = null;
        Load("Level9", () =>
        {
            LevelBasics();
            Sprite[] sprites = Sprites("sprite", 2);
            GameObject go = Make("Alarm");
            Add<SpriteRenderer>(go);
            alarm = Add<AlarmSpriteSwap>(go);
            (alarm.uninteractable, alarm.interactable) = (sprites[0], sprites[1]);
            Add<SpriteRenderer>(go = Make("Broom"));
            broom = Add<BroomSpriteSwap>(go);
            (broom.uninteractable, broom.interactable) = (sprites[0], sprites[1]);
            Add<SpriteRenderer>(go = Make("Door"));
            swap = Add<InteractableSwap>(go);
            (swap.uninteractable, swap.interactable) = (sprites[0], sprites[1]);
            Add<SpriteRenderer>(go = Make("Switch"));
            lights = Add<SwitchController>(go);
            (lights.uninteractable, lights.interactable) = (sprites[0], sprites[1]);
            Add<SpriteRenderer>(go = Make("Fan"));
            Add<Animator>(go);
            fan = Add<FanController>(go);
            fan.winds = new GameObject[0];
            // Arguments to Plant are name, x and y, putting the plant at x 5, y 0.
            plant = Plant("Plant", 5, 0);
        });
        string Shown(Component c) => c.GetComponent<SpriteRenderer>().sprite?.name;
        // Before any Swap call the broom shows its uninteractable sprite.
        Assert.Equal("sprite0", Shown(broom));
        // The swappers share no base type, so dynamic is used to call Swap on each.
        foreach (dynamic swapper in new object[] { alarm, broom, swap, lights })
        {
            swapper.Swap(true);
            Assert.Equal("sprite1", Shown(swapper));
        }
        foreach (dynamic swapper in new object[] { alarm, broom, lights })
        {
            swapper.Swap(false);
            Assert.Equal("sprite0", Shown(swapper));
        }
        swap.Swap(false);
        // Unlike the other three, InteractableSwap keeps its interactable sprite after
        // Swap(false).
        Assert.Equal("sprite1", Shown(swap));
        fan.SwapSprite(true);
        plant.SwapSprite(true);
        // Fan and plant show the interactable state by setting Animator layer 1's weight to 1
        // instead of changing a sprite, and back to 0 on false.
        Assert.Equal(1f, fan.GetComponent<Animator>().GetLayerWeight(1));
        Assert.Equal(1f, plant.GetComponent<Animator>().GetLayerWeight(1));
        fan.SwapSprite(false);
        plant.SwapSprite(false);
        Assert.Equal(0f, fan.GetComponent<Animator>().GetLayerWeight(1) + plant.GetComponent<Animator>().GetLayerWeight(1));
    }
}
