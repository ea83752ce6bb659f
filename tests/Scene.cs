// The tests' part as host: a fresh player loop for each test and small helpers that build the
// objects of a scene with the tags, layers and components the scripts look up.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Scene : IDisposable
{
    protected Scene()
    {
        Host.Reset();
        Debug.echo = false;
    }

    // No script may have thrown while the test ran.
    public void Dispose() => Assert.DoesNotContain(Debug.logged, line => line.StartsWith("Exception: "));

    protected static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = MainMenuScene.Make(name, tag, parent);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    protected static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    // A trigger box on the object, or on a child of it with the given tag.
    protected static BoxCollider2D Trigger(GameObject go, string tag = null, float size = 0.5f)
    {
        BoxCollider2D box = Add<BoxCollider2D>(tag == null ? go : Make(tag, tag, go, go.transform.position.x, go.transform.position.y));
        box.isTrigger = true;
        box.size = new Vector2(size, size);
        return box;
    }

    // A solid square box on the given layer, such as a wall or a glass pane.
    protected static GameObject Solid(string name, string tag, float x, float y, float size, int layer = 8)
    {
        GameObject go = Make(name, tag, x: x, y: y);
        go.layer = layer;
        Add<BoxCollider2D>(go).size = new Vector2(size, size);
        return go;
    }

    protected static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    protected static void SaveLevels(params (int index, float score)[] scores)
    {
        List<Level> levels = Enumerable.Range(0, 40).Select(i => new Level()).ToList();
        foreach ((int index, float score) in scores) levels[index].score = score;
        SaveSystem.SaveGame(levels);
        PlayerPrefs.SetInt("Version", 1);
    }

    // Starts the scene with this builder and runs its first frame.
    protected static void Load(string name, Action build)
    {
        Host.RegisterScene(name, build);
        Host.LoadScene(name);
        Host.Frame();
    }

    // Presses and releases a key, then runs the given time.
    protected static void Tap(Key key, float seconds = 0f)
    {
        Host.Press(key);
        Host.Frame();
        Host.Release(key);
        Host.Frame();
        Host.Run(seconds);
    }

    protected static bool Posted(string name) => AkSoundEngine.posted.Contains(name);

    protected static UnityEngine.UI.Button Button(string name, GameObject parent) => MainMenuScene.MakeButton(name, "Untagged", parent);

    // A plant pot as a level holds it: its image, bars and icons, and a child tagged Plant that
    // light beams and mirrors hit.
    protected static PlantController Plant(string name, float x = 0, float y = 0, string tag = "PlantPot")
    {
        GameObject go = Make(name, tag, x: x, y: y);
        Add<SpriteRenderer>(go);
        Add<Animator>(go);
        PlantController plant = Add<PlantController>(go);
        GameObject image = Make("Image", parent: go);
        Add<UnityEngine.UI.Image>(image);
        Add<Animator>(image);
        plant.newUIbar = Add<SpriteRenderer>(Make("LightBar", parent: go));
        plant.growthBarRenderer = Add<SpriteRenderer>(Make("GrowthBar", parent: go));
        plant.growth_bar = Add<SpriteRenderer>(Make("BottomBar", parent: go));
        plant.waterIcon = Make("WaterIcon", parent: go);
        Add<Animator>(plant.waterIcon);
        plant.fireIcon = Make("FireIcon", parent: go);
        plant.litIcon = Make("LitIcon", parent: go);
        Add<SpriteRenderer>(plant.litIcon);
        Add<Animator>(plant.litIcon);
        plant.maxIcon = Make("MaxIcon", parent: go);
        plant.lightBars = Sprites("light", 21);
        plant.growth_indicators = Sprites("growth", 5);
        Add<PlantBeamCollision>(Trigger(go, "Plant").gameObject);
        return plant;
    }

    // A level's GameController and player, as every level holds them.
    protected static PlayerController LevelBasics(float x = 0, float y = 0)
    {
        Add<GameController>(Make("GameController", "GameController"));
        return Add<PlayerController>(Make("Player", "Player", x: x, y: y));
    }
}
