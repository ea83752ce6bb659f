/*
 * Drives the level-select hub end to end: the constructor saves level progress, registers every
 * scene the hub can load and builds the hub through Build, and each test then moves the player
 * with GoTo or simulated keys and checks sprites, Animator flags, posted sound events, saved prefs
 * and the active scene. Build wires the controllers, the player's LevelSelectScript, the two cans,
 * the tap, three level plants, the dog, the radio, two skins and a door, keeping the pieces the
 * tests inspect in fields. Can, LevelPlant and Skin each build one interactable with the child
 * order and tags that the helpers and scripts look up.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HubTests : Scene
{
    /// <summary>
    /// Filled by Build and kept so tests can move the player onto each object and read its
    /// components afterwards.
    /// </summary>
    GameObject player, can, hardCan, tap, dog, radio, notes, tutorialPlant, level0, level1, level3;
    LevelSelectScript script;
    SkinSelectionScript ancient, jungle;
    /// <summary>
    /// Named controllers let the wardrobe test compare by reference which one the player's Animator
    /// ends up holding.
    /// </summary>
    RuntimeAnimatorController skinDefault = new RuntimeAnimatorController { name = "default" };
    RuntimeAnimatorController skinAncient = new RuntimeAnimatorController { name = "ancient" };

    public HubTests()
    {
        // Progress is saved before the scene loads, so the plant and skin scripts read it on
        // start; levels 0, 1, 16 and 17 have entries and level 3 has none.
        SaveLevels((0, 0.7f), (1, 0.8f), (16, 66f), (17, 0.9f));
        // Every scene the hub can switch to needs a registered builder or the load has nowhere to
        // go; the builders are empty because the tests only check the active scene's name.
        foreach (string scene in new[] { "MainMenu", "Level0", "Level1", "Level3", "Level19" })
            Host.RegisterScene(scene, () => { });
        Load("LevelSelect", Build);
    }

    void Build()
    {
        // Most objects get a tag as their second argument because the hub scripts and the tests
        // find them by tag, as the wardrobe test does with ConfirmationGO.
        GameObject controller = Make("GameController", "GameController");
        tutorialPlant = Make("TutorialPlant");
        // Starts hidden; the five-pets test expects it to appear only after the dog has been
        // petted five times.
        tutorialPlant.SetActive(false);
        Add<LevelSelectController>(controller).tutorialPlant = tutorialPlant;
        TransitionController transition = Add<TransitionController>(controller);
        // Area2 sits 20 units right of Area1, and the jump test expects exactly that offset: a
        // jump from x 1 lands on x 21 and Q brings the player back.
        transition.areas = new[] { Make("Area1").transform, Make("Area2", x: 20).transform };
        Add<Animator>(Make("FadeUI", "FadeUI")).stateLength = 0.5f;
        Add<Animator>(Make("ChangingRoom", "ChangingRoom")).stateLength = 1f;
        GameObject steam = Make("Steam", "Steam");
        Add<SteamManager>(steam);
        Add<AchievementManager>(steam);
        GameObject bar = Make("BottomBar", "BottomBarText");
        Add<Image>(bar);
        Add<Animator>(bar);
        Add<Image>(Make("Text", parent: bar));
        SpriteHolder texts = Add<SpriteHolder>(bar);
        // The bottom bar receives one text sprite per level and one per skin.
        texts.levelTexts = Sprites("level", 17);
        texts.skinTexts = Sprites("skin", 8);
        foreach (string prompt in new[] { "CloseButton", "NoButton", "YesButton" }) Add<Image>(Make(prompt, prompt));

        player = Make("LevelBruce", "Player");
        Add<Rigidbody2D>(player);
        Add<Animator>(player);
        Add<SpriteRenderer>(player);
        Add<SpriteLayerChange>(player).isStatic = false;
        Add<ParticleSystem>(player);
        Trigger(player);
        script = Add<LevelSelectScript>(player);
        script.selectTime = 0.2f;
        script.clickSound = new AK.Wwise.Event("Click");
        // The four arrow renderers hang under Help, so hiding Help hides them all; the help test
        // checks the right arrow on its own.
        script.help = Make("Help", parent: player);
        script.upGO = Add<SpriteRenderer>(Make("Up", parent: script.help)).gameObject;
        script.downGO = Add<SpriteRenderer>(Make("Down", parent: script.help)).gameObject;
        script.leftGO = Add<SpriteRenderer>(Make("Left", parent: script.help)).gameObject;
        script.rightGO = Add<SpriteRenderer>(Make("Right", parent: script.help)).gameObject;
        script.rightPressed = new Sprite { name = "rightPressed" };
        script.completionUI = Add<SpriteRenderer>(Make("Completion", parent: player));
        // 21 completion bar sprites are supplied for the completion display.
        script.completionBars = Sprites("bar", 21);
        script.skin_default = skinDefault;
        script.skin_ancient = skinAncient;

        GameObject confirmation = Make("Confirmation", "ConfirmationGO");
        Add<Image>(Button("YesButton", confirmation).gameObject);
        Add<Image>(Button("NoButton", confirmation).gameObject);
        Add<LevelSelectConfirmationScript>(confirmation);

        // The watering can stands 2 units right of the start and the hard can 2 units left; the
        // tag passed as the second argument is the trigger's tag, the only thing that tells the
        // two can types apart.
        can = Can("Can", "WateringCan", 2);
        hardCan = Can("HardCan", "HardCan", -2);
        // The tap sits at x 4, so two seconds of walking right at speed 2 from the can reach it.
        tap = Make("Tap", x: 4);
        Add<SpriteRenderer>(tap);
        Add<TapSpriteSwap>(tap).interactable = new Sprite { name = "tapNear" };
        Add<Animator>(Make("TapAnimation", parent: tap));
        Trigger(tap, "Tap");

        // Arguments are name, level index, hard level index and x; level0 has hard index 0, so it
        // gets no Stars child and Stars(level0) would fail.
        level0 = LevelPlant("Level0", 0, 0, -6);
        level1 = LevelPlant("Level1", 1, 18, 6);
        level3 = LevelPlant("Level3", 3, 20, 8);

        dog = Make("Dog", "Dog", x: 10);
        Add<Animator>(dog);
        Trigger(dog);
        radio = Make("Radio", "Radio", x: 12);
        Trigger(radio);
        RadioScript radioScript = Add<RadioScript>(radio);
        radioScript.songStarts = new[] { new AK.Wwise.Event("Song1"), new AK.Wwise.Event("Song2") };
        radioScript.songEnds = new[] { new AK.Wwise.Event("Song1End"), new AK.Wwise.Event("Song2End") };
        notes = radioScript.musicNotes = Make("Notes", parent: radio);

        // With base prices 3 and 8 the Skin helper gives the ancient skin prices {3, 5, 7, 0} and
        // the jungle skin {8, 10, 12, 0}.
        ancient = Skin("AncientSkin", 1, 14, 3);
        jungle = Skin("JungleSkin", 2, 16, 8);
        // The door trigger at x -4 is the one the player walks through at the end of the jump
        // test.
        Trigger(Make("Door", "LevelDoor", x: -4), size: 0.5f);
    }

    /// <summary>
    /// A can is a sprite that swaps between near and filled looks plus a trigger carrying the given
    /// tag; it has no Animator.
    /// </summary>
    GameObject Can(string name, string tag, float x)
    {
        GameObject go = Make(name, x: x);
        Add<SpriteRenderer>(go);
        CanSpriteSwap swap = Add<CanSpriteSwap>(go);
        swap.interactable = new Sprite { name = "near" };
        swap.filledUninteractable = new Sprite { name = "filled" };
        Trigger(go, tag);
        return go;
    }

    GameObject LevelPlant(string name, int index, int hardIndex, float x)
    {
        // Child order matters: Growth reads child 0 (Plant) and Stars reads child 1 (Stars), which
        // only plants with a hard index above 0 get.
        GameObject go = Make(name, "LevelPlant", x: x);
        Add<SpriteRenderer>(go);
        Trigger(go);
        LevelPlantController plant = Add<LevelPlantController>(go);
        plant.level_index = index;
        plant.hard_level_index = hardIndex;
        plant.interactable = new Sprite { name = "near" };
        plant.hardInteractable = new Sprite { name = "hardNear" };
        // Only the level 0 plant is also a tutorial plant.
        if (index == 0) Add<TutorialPlantController>(go);
        Add<Animator>(Make("Plant", "ActualLevelPlant", go));
        if (hardIndex > 0) Add<Animator>(Make("Stars", "HardLevelStarHolder", go));
        return go;
    }

    SkinSelectionScript Skin(string name, int index, float x, int price)
    {
        GameObject go = Make(name, "SkinController", x: x);
        Add<SpriteRenderer>(go);
        SkinSelectionScript skin = Add<SkinSelectionScript>(go);
        skin.skin_index = index;
        // The fourth price of 0 follows three prices rising by 2 from the base.
        skin.prices = new[] { price, price + 2, price + 4, 0 };
        skin.price_sprites = Sprites("price", 4);
        skin.price_display = Add<SpriteRenderer>(Make("Price", parent: go));
        skin.price_display_animator = Add<Animator>(skin.price_display.gameObject);
        skin.lock_animator = Add<Animator>(Make("Lock", parent: go));
        skin.baseRenderer = Add<SpriteRenderer>(Make("Base", parent: go));
        skin.baseHighlighted = new Sprite { name = "highlighted" };
        skin.outfit = new Sprite { name = "outfit" };
        // The SkinObject trigger is what lets the player interact with the skin.
        Trigger(go, "SkinObject");
        return skin;
    }

    /// <summary>
    /// Teleports the player instead of walking, then runs 0.1 s so triggers fire and sprite swaps
    /// happen before the caller asserts.
    /// </summary>
    void GoTo(GameObject target)
    {
        player.transform.position = target.transform.position;
        Host.Run(0.1f);
    }

    /// <summary>
    /// The extra frame after release lets scripts see the key go up, which clears movement and
    /// hides help arrows.
    /// </summary>
    static void Hold(Key key, float seconds)
    {
        Host.Press(key);
        Host.Run(seconds);
        Host.Release(key);
        Host.Frame();
    }

    /// <summary>
    /// Yields null rather than throwing when the renderer has no sprite.
    /// </summary>
    static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite?.name;
    static Animator Growth(GameObject plant) => plant.transform.GetChild(0).GetComponent<Animator>();
    static Animator Stars(GameObject plant) => plant.transform.GetChild(1).GetComponent<Animator>();
    static bool Is(string scene) => SceneManager.GetActiveScene().name == scene;

    /// <summary>
    /// Leaves the player at the tap holding a filled can; filling finishes between 1.4 s and 1.8 s,
    /// as the pick-up test shows, so 1.8 s is enough.
    /// </summary>
    void FillCan()
    {
        GoTo(can);
        Tap(Key.LeftCtrl);
        GoTo(tap);
        Tap(Key.Space);
        Host.Run(1.8f);
    }

    [Fact]
    public void WalkingMovesAndFacesAndSprintBoosts()
    {
        // Walking speed is 2, so half a second moves about 1 unit; the range allows for frame
        // timing.
        Host.Press(Key.D);
        Host.Run(0.5f);
        Assert.Equal(2f, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.InRange(player.transform.position.x, 0.8f, 1.1f);
        Assert.False(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(player.GetComponent<Animator>().GetBool("IsFacingSide"));
        Assert.True(player.GetComponent<Animator>().GetBool("IsMoving"));
        // Sprint is a short burst: speed jumps to 20 for a frame, falls back to 2 within 0.1 s,
        // and the particle effect follows it.
        Host.Press(Key.LeftShift);
        Host.Frame();
        Assert.Equal(20f, script.player_speed);
        Assert.True(player.GetComponent<ParticleSystem>().isPlaying);
        Host.Run(0.1f);
        Assert.Equal(2f, script.player_speed);
        Assert.False(player.GetComponent<ParticleSystem>().isPlaying);
        Host.Release(Key.D);
        Host.Frame();
        Assert.Equal(0f, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.False(player.GetComponent<Animator>().GetBool("IsMoving"));
    }

    [Fact]
    public void HelpShowsAfterFourSecondsAndMovesHideItsArrows()
    {
        // Help appears after about four idle seconds, so it is still hidden at 3.9 s and shown by
        // 4.1 s.
        Host.Run(3.9f);
        Assert.False(script.help.activeSelf);
        Host.Run(0.2f);
        Assert.True(script.help.activeSelf);
        Host.Press(Key.D);
        Host.Frame();
        Assert.Equal("rightPressed", Sprite(script.rightGO));
        Host.Release(Key.D);
        Host.Frame();
        // Once a direction has been used its arrow is hidden while the unused ones stay visible.
        Assert.False(script.rightGO.activeSelf);
        Assert.True(script.leftGO.activeSelf);
    }

    [Fact]
    public void CanIsPickedUpFilledAtTheTapAndPutDownAhead()
    {
        GoTo(can);
        Assert.Equal("near", Sprite(can));
        Tap(Key.LeftCtrl);
        // A carried can is hidden by disabling its renderer, not its GameObject.
        Assert.False(can.GetComponent<SpriteRenderer>().enabled);
        Hold(Key.D, 1f);
        Host.Run(0.1f);
        // One second at speed 2 from x 2 brings the player past 3.6, into the tap's trigger at x
        // 4.
        Assert.True(player.transform.position.x > 3.6f);
        Tap(Key.Space);
        Assert.True(tap.GetComponentInChildren<Animator>().GetBool("TapOn"));
        Assert.True(Posted("Tap_On"));
        Host.Run(1.4f);
        // The fill is checked on both sides of its duration: not done at 1.4 s, done by 1.8 s.
        Assert.False(script.can_filled);
        Host.Run(0.4f);
        Assert.True(script.can_filled);
        Assert.False(tap.GetComponentInChildren<Animator>().GetBool("TapOn"));
        Assert.Equal("filled", Sprite(can));
        Tap(Key.LeftCtrl);
        Assert.True(can.GetComponent<SpriteRenderer>().enabled);
        // The can is put down in front of the player, 0.1875 right and 0.1 up, since the last move
        // was to the right.
        Assert.Equal(player.transform.position.x + 0.1875f, can.transform.position.x, 3);
        Assert.Equal(player.transform.position.y + 0.1f, can.transform.position.y, 3);
    }

    [Fact]
    public void MovingStopsTheFillingAndThePetting()
    {
        GoTo(can);
        Tap(Key.LeftCtrl);
        GoTo(tap);
        Tap(Key.Space);
        Host.Run(0.5f);
        // Moving at 0.5 s cancels the fill, so the can is still empty even after the full fill
        // time has passed.
        Hold(Key.W, 0.1f);
        Host.Run(1.5f);
        Assert.False(script.can_filled);
        Assert.False(tap.GetComponentInChildren<Animator>().GetBool("TapOn"));
        Assert.True(Posted("Tap_Off"));

        // The empty can is put down by the dog, then the dog is petted.
        GoTo(dog);
        Tap(Key.LeftCtrl);
        Tap(Key.Space);
        Assert.True(dog.GetComponent<Animator>().GetBool("BeingPet"));
        Hold(Key.D, 0.1f);
        Assert.False(dog.GetComponent<Animator>().GetBool("BeingPet"));
        Host.Run(2f);
        // Walking off cancels the pet before it counts, so the Dog pref stays 0 even after 2 s.
        Assert.Equal(0, PlayerPrefs.GetInt("Dog"));
    }

    [Fact]
    public void WateringAnUnlockedPlantLoadsItsLevel()
    {
        FillCan();
        GoTo(level1);
        Assert.Equal("near", Sprite(level1));
        Tap(Key.Space);
        Assert.True(Posted("Start_Water_Plant"));
        // The level loads only after the watering and the fade, so the hub is still active at 1.8
        // s and Level1 is active by 2.4 s.
        Host.Run(1.8f);
        Assert.True(Is("LevelSelect"));
        Host.Run(0.6f);
        Assert.True(Is("Level1"));
    }

    [Fact]
    public void LockedPlantDoesNotLoadButLevel0Does()
    {
        FillCan();
        GoTo(level3);
        Tap(Key.Space);
        Host.Run(2.5f);
        Assert.True(Is("LevelSelect"));
        GoTo(level0);
        Tap(Key.Space);
        Host.Run(2.5f);
        Assert.True(Is("Level0"));
    }

    [Fact]
    public void HardCanOpensTheHardLevelOfAPassedPlant()
    {
        // An unfilled hard can waters nothing.
        GoTo(hardCan);
        Tap(Key.LeftCtrl);
        GoTo(level1);
        Tap(Key.Space);
        Host.Run(2.5f);
        Assert.True(Is("LevelSelect"));
        Tap(Key.LeftCtrl);

        // After FillCan the filled can is put back at its spot and the hard can is taken, so the
        // player holds the hard can while the filled can stays behind.
        FillCan();
        GoTo(can);
        Tap(Key.LeftCtrl);
        GoTo(hardCan);
        Tap(Key.LeftCtrl);
        // Holding the hard can raises HasHardCan on level1's stars but not on level3's.
        Assert.True(Stars(level1).GetBool("HasHardCan"));
        Assert.False(Stars(level3).GetBool("HasHardCan"));
        Tap(Key.LeftCtrl);
        Assert.False(Stars(level1).GetBool("HasHardCan"));
        Assert.True(Growth(level3).GetBool("HoldingHardCan"));
        Assert.False(Growth(level1).GetBool("HoldingHardCan"));

        GoTo(hardCan);
        Tap(Key.LeftCtrl);
        GoTo(level1);
        // With the hard can, level1 shows its hard look and watering it loads Level19.
        Assert.Equal("hardNear", Sprite(level1));
        Tap(Key.Space);
        Host.Run(2.5f);
        Assert.True(Is("Level19"));
    }

    [Fact]
    public void FivePetsShowTheTutorialPlant()
    {
        GoTo(dog);
        for (int pet = 1; pet <= 5; pet++)
        {
            Assert.True(dog.activeSelf);
            Tap(Key.Space);
            Assert.True(dog.GetComponent<Animator>().GetBool("BeingPet"));
            // Each pet ends within 1.8 s and adds one to the Dog pref.
            Host.Run(1.8f);
            Assert.Equal(pet, PlayerPrefs.GetInt("Dog"));
        }
        // After the fifth pet the dog is hidden and the tutorial plant shown in its place.
        Assert.False(dog.activeSelf);
        Assert.True(tutorialPlant.activeSelf);
    }

    [Fact]
    public void RadioCyclesTheSongs()
    {
        GoTo(radio);
        Tap(Key.Space);
        Assert.Equal(new[] { "Song1" }, AkSoundEngine.posted.Where(e => e.StartsWith("Song")));
        Tap(Key.Space);
        // Switching songs posts the current song's end event before the next song's start.
        Assert.Equal(new[] { "Song1", "Song1End", "Song2" }, AkSoundEngine.posted.Where(e => e.StartsWith("Song")));
        Assert.True(notes.activeSelf);
        Tap(Key.Space);
        // A third press stops the last song and hides the music notes.
        Assert.Equal("Song2End", AkSoundEngine.posted.Last(e => e.StartsWith("Song")));
        Assert.False(notes.activeSelf);
    }

    [Fact]
    public void EscapeReturnsToTheMainMenu()
    {
        Tap(Key.Escape);
        Assert.True(Posted("Click"));
        // Escape plays the click and then fades; the menu is not loaded at 0.6 s but is by 0.8 s.
        Host.Run(0.6f);
        Assert.True(Is("LevelSelect"));
        Host.Run(0.2f);
        Assert.True(Is("MainMenu"));
    }

    [Fact]
    public void JumpsAndDoorsMoveBetweenAreas()
    {
        // Without the Door1 pref a jump from the start leaves the player where it is.
        Tap(Key.E);
        Host.Run(1f);
        Assert.Equal(0f, player.transform.position.x, 3);

        PlayerPrefs.SetInt("Door1", 1);
        player.transform.position = new Vector3(1, 0.5f, 0);
        Host.Frame();
        int layer = player.GetComponent<SpriteRenderer>().sortingOrder;
        Tap(Key.E);
        Assert.True(player.GetComponent<Animator>().GetBool("IsJumping"));
        Host.Run(1f);
        Assert.Equal(new Vector3(21, 0.5f, 0), player.transform.position);
        Assert.False(player.GetComponent<Animator>().GetBool("IsJumping"));
        // The sorting order after the jump equals the one read before it.
        Assert.Equal(layer, player.GetComponent<SpriteRenderer>().sortingOrder);
        Tap(Key.Q);
        Host.Run(1f);
        Assert.Equal(new Vector3(1, 0.5f, 0), player.transform.position);

        player.transform.position = new Vector3(-4.6f, 0, 0);
        // Walking right from x -4.6 goes through the door trigger, and after that Q moves the
        // player 20 units left of where it stopped.
        Hold(Key.D, 0.3f);
        Host.Run(1f);
        float x = player.transform.position.x;
        Tap(Key.Q);
        Host.Run(1f);
        Assert.Equal(x - 20, player.transform.position.x, 3);
    }

    [Fact]
    public void WardrobeUnlocksEquipsAndUnequipsSkins()
    {
        GoTo(ancient.gameObject);
        Assert.Equal("highlighted", ancient.baseRenderer.sprite.name);
        Tap(Key.Space);
        GameObject confirmation = GameObject.FindGameObjectWithTag("ConfirmationGO");
        Assert.NotNull(confirmation);
        // An open confirmation freezes the game by setting the time scale to 0.
        Assert.Equal(0f, Time.timeScale);
        // Enter with no arrow press closes the confirmation without buying, so pref "1" stays 0.
        Tap(Key.Enter);
        Host.Run(0.3f);
        Assert.False(confirmation.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("1"));

        Tap(Key.Space);
        // Up changes the choice, so this Enter buys the skin: pref "1" is set, time resumes and
        // the SKIN_ANCIENT achievement is stored.
        Tap(Key.UpArrow);
        Tap(Key.Enter);
        Host.Run(0.3f);
        Assert.Equal(1, PlayerPrefs.GetInt("1"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("SKIN_ANCIENT", Steamworks.SteamUserStats.Stored);
        // Buying the ancient skin switches the jungle skin's price display to the price1 sprite.
        Assert.Equal("price1", jungle.price_display.sprite.name);

        Tap(Key.Space);
        Assert.Equal(1, PlayerPrefs.GetInt("Skin"));
        // The saved skin changes right away, but the Animator controller only swaps after the 1 s
        // changing-room animation, so 1.1 s is run.
        Host.Run(1.1f);
        Assert.Equal(skinAncient, player.GetComponent<Animator>().runtimeAnimatorController);
        // Using the skin that is already worn takes it off and puts the default controller back.
        Tap(Key.Space);
        Host.Run(1.1f);
        Assert.Equal(0, PlayerPrefs.GetInt("Skin"));
        Assert.Equal(skinDefault, player.GetComponent<Animator>().runtimeAnimatorController);

        GoTo(jungle.gameObject);
        Tap(Key.Space);
        // Space at the jungle skin opens no confirmation, and pref "2" stays 0.
        Assert.False(confirmation.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("2"));
    }
}
