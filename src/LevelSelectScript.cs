/*
 * Controls the player character in a level-select hub scene. It reads movement, pickup, use,
 * sprint, pause and rotate actions from a generated PlayerInput, moves a Rigidbody2D, and keeps
 * references to the nearby plant, tap, cans, dog, wardrobe and radio that the trigger callbacks
 * record. UseItem starts an interaction by setting currently_interacting and resetting
 * currentBarNumber. Update then advances the completion bar about every 0.075 s, and at step 20 it
 * calls FinishWatering, FinishedFilling or FinishPetting, chosen by can_filled and which can is
 * held. The flags has_can, has_hard_can, can_filled, inConfirmation, transitioning and
 * changingOutfit are shared by all these paths and gate movement and input. Bottom-bar prompts are
 * chosen through currentText and revealed by coroutines after can_tutorial_delay, and watering an
 * allowed plant fades out and loads the scene named after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelectScript : MonoBehaviour
{

    /// <summary>
    /// Update sets the velocity to input_direction times this value each frame. Sprint multiplies
    /// it in place and later divides it back, so its value is temporarily larger during a dash.
    /// </summary>
    public float player_speed = 2f;
    /// <summary>
    /// Factor applied to player_speed during a dash. With the defaults, 2 × 10 gives 20 units per
    /// second until Sprint divides it back.
    /// </summary>
    public float sprint_multiplier = 10f;
    /// <summary>
    /// Sprint spends three quarters of this with rumble and the last quarter without. With the
    /// default 0.025 s, that is 0.01875 s and then 0.00625 s.
    /// </summary>
    public float sprint_duration = 0.025f;
    /// <summary>
    /// Extra wait after the speed is restored before sprint_used is cleared, so a new sprint can
    /// only start after the dash plus this cooldown.
    /// </summary>
    public float sprint_cooldown = 0.5f;

    /// <summary>
    /// Delay used by CanTutorial, TapTutorial, LevelAppear and SkinAppear between hiding the bottom
    /// bar and showing it again with a new prompt.
    /// </summary>
    public float can_tutorial_delay = 1.0f;
    /// <summary>
    /// Guard for Sprint: while it is true, a new Sprint coroutine exits at once. It is cleared only
    /// at the end of the cooldown.
    /// </summary>
    bool sprint_used = false;

    /// <summary>
    /// Shared by the regular and the hard can. FinishedFilling sets it to true, and nothing in this
    /// class sets it back to false.
    /// </summary>
    [HideInInspector]
    public bool can_filled = false;

    /// <summary>
    /// When true, Update skips movement, the prompt and button sprites, and the interaction timer.
    /// This class only reads it.
    /// </summary>
    [HideInInspector]
    public bool transitioning = false;

    /// <summary>
    /// Pressed-state flags for the scene-switcher button images. DelayReturnToMainMenu holds
    /// escUsed true for selectTime, and the rotate delays hold the other two for 0.2 s.
    /// </summary>
    bool escUsed = false;
    bool previousUsed = false;
    bool nextUsed = false;

    /// <summary>
    /// Set by UseItem just before setSkin and cleared by ChangingRoom once the curtain wait ends.
    /// While it is true, Update freezes the player.
    /// </summary>
    [HideInInspector]
    public bool changingOutfit = false;
    

    /// <summary>
    /// Index into SpriteHolder.skinTexts and skinTextsController for the "outfit" prompt.
    /// SkinAppear sets it to a value from 0 to 7.
    /// </summary>
    private int currentSkinNumber;

    /// <summary>
    /// Animator found by the "FadeUI" tag in Start. FadeDelay triggers it and waits for its current
    /// state before loading a scene.
    /// </summary>
    private Animator uiFade;

    /// <summary>
    /// Key for the prompt switch in Update: "can", "outfit", "tap", "tutorialPlant", "hellPlant" or
    /// "plant". Any other value only logs "TextError".
    /// </summary>
    string currentText;
    /// <summary>
    /// level_index of the current plant, copied by LevelAppear and used to index levelTexts and
    /// levelTextsController.
    /// </summary>
    int currentPlantNumber;
    private Rigidbody2D rb;
    /// <summary>
    /// Last Move value. It is overwritten on every performed event and set to zero on cancel, so it
    /// is zero whenever no movement input is held.
    /// </summary>
    private Vector2 input_direction;

    /// <summary>
    /// Bottom prompt bar. Its Animator bool "Hidden" controls visibility, and its second child
    /// Image receives the prompt sprite.
    /// </summary>
    private GameObject bottomBarText;

    /// <summary>
    /// Arrow objects of the help prompt. Update swaps their sprites to show which directions have
    /// been used, and DisableHelp hides each used one after help is no longer needed.
    /// </summary>
    public GameObject upGO;
    public GameObject downGO;
    public GameObject leftGO;
    public GameObject rightGO;

    /// <summary>
    /// Wwise event played for the pause action and for an allowed scene rotation.
    /// </summary>
    public AK.Wwise.Event clickSound;


    private Sprite unPressed;
    // The Animator component
    Animator animator;

    /// <summary>
    /// Set in OnTriggerEnter2D to the parent of the first WateringCan trigger entered. It is kept
    /// while has_can is true, because the exit callback only clears it when the can is not carried.
    /// </summary>
    GameObject can; //water can object
    /// <summary>
    /// Same as can, for a trigger tagged "HardCan". It is kept while has_hard_can is true.
    /// </summary>
    GameObject hard_can;
    /// <summary>
    /// Only Level0, Level17 or an unlocked plant is stored here. It is cleared on leaving any
    /// LevelPlant trigger.
    /// </summary>
    GameObject plant; //the plant that has interaction right now
    GameObject tap; //tap object
    /// <summary>
    /// First dog trigger entered. It is cleared, and its sound stopped, on exit.
    /// </summary>
    GameObject dog;
    /// <summary>
    /// Parent of the SkinObject trigger. UseItem and SkinAppear read its SkinSelectionScript.
    /// </summary>
    GameObject wardrobe;
    /// <summary>
    /// Set on entering a Radio trigger and cleared on exit. UseItem triggers it before checking for
    /// the dog and the wardrobe.
    /// </summary>
    GameObject radio;

    /// <summary>
    /// Update tests x before y, so a diagonal input such as (0.7, 0.7) yields "Right". A zero input
    /// keeps the last facing for can placement, petting and the FixedUpdate animation.
    /// </summary>
    string direction_string; //Direction the player is facing

    /// <summary>
    /// Keyboard sprites and their "Controller" twins for the help arrows. Update picks the
    /// controller set whenever Gamepad.current is not null, and the "Pressed" variant once a
    /// direction has been used.
    /// </summary>
    public Sprite up;
    public Sprite down;
    public Sprite left;
    public Sprite right;
    public Sprite upPressed;
    public Sprite downPressed;
    public Sprite leftPressed;
    public Sprite rightPressed;
    public Sprite upController;
    public Sprite downController;
    public Sprite leftController;
    public Sprite rightController;
    public Sprite upPressedController;
    public Sprite downPressedController;
    public Sprite leftPressedController;
    public Sprite rightPressedController;
    /// <summary>
    /// Each flag latches true the first time input points that way and is never reset in this
    /// class. It drives both the pressed sprites and DisableHelp.
    /// </summary>
    bool upUsed = false;
    bool downUsed = false;
    bool leftUsed = false;
    bool rightUsed = false;

	bool unlockConfirmed = false;
	/// <summary>
	/// Found by tag in Awake while still active, then hidden in Start. UseItem shows it and
	/// SkinUnlocked hides it.
	/// </summary>
	GameObject confirmationDialogue;
    /// <summary>
    /// Set when UseItem opens the unlock dialogue and cleared by SkinUnlocked. While it is true,
    /// pickup, use and all of Update are skipped.
    /// </summary>
    public bool inConfirmation = false;
    /// <summary>
    /// equipSkin picks one of these by the "Skin" PlayerPrefs value: 0 default, 1 ancient, 2
    /// jungle, 3 cyberpunk.
    /// </summary>
    public RuntimeAnimatorController skin_default;
    public RuntimeAnimatorController skin_ancient;
    public RuntimeAnimatorController skin_jungle;
    public RuntimeAnimatorController skin_cyberpunk;

    /// <summary>
    /// Image sprites for the close, previous and next buttons, in keyboard and controller variants,
    /// each with a pressed state.
    /// </summary>
    public Sprite esc;
    public Sprite escController;
    public Sprite escPressed;
    public Sprite escPressedController;
    public Sprite previous;
    public Sprite previousController;
    public Sprite previousPressed;
    public Sprite previousPressedController;
    public Sprite next;
    public Sprite nextController;
    public Sprite nextPressed;
    public Sprite nextPressedController;
    /// <summary>
    /// Found in Awake by the tags "CloseButton", "NoButton" and "YesButton". Update sets their
    /// Image sprites every frame.
    /// </summary>
    GameObject escGO;
    GameObject previousGO;
    GameObject nextGO;

	/// <summary>
	/// Update writes indices up to 20 into completionUI, so this array needs at least 21 sprites.
	/// </summary>
	public Sprite[] completionBars;
	/// <summary>
	/// Countdown to the next bar step. Update sets it back to 0.075 after each step and whenever no
	/// interaction runs, so only the first interaction can start from the inspector value.
	/// </summary>
	public float wateringTimer;
	/// <summary>
	/// Shown only while currently_interacting is true. Update toggles its enabled flag.
	/// </summary>
	public SpriteRenderer completionUI;
	/// <summary>
	/// Progress step from 0 to 20. Reaching 20 finishes the current interaction.
	/// </summary>
	private int currentBarNumber;

	private bool currently_interacting = false; //Is the player currently interacting with a thing?
	private bool has_can = false; //Does the player have a can?
	/// <summary>
	/// Tracked separately from has_can. PickupPutdown only takes the hard can when no regular can
	/// is held, and it uses animator layers 7 and 8 instead of 1 and 2.
	/// </summary>
	private bool has_hard_can = false; //Does the player have a can?
	/// <summary>
	/// Start replaces a value of about zero with 0.5. Both the player nudge and the can offset in
	/// PickupPutdown scale with it.
	/// </summary>
	public float placementDistance; //The distance the watering can will be placed from the player
	/// <summary>
	/// Movement help prompt. DelayHelp shows it after 4 s if the player has not moved yet, and the
	/// first non-zero input hides it.
	/// </summary>
	public GameObject help;

    /// <summary>
    /// True from Start until the first move starts, any non-zero input, a scene rotation, or
    /// DelayHelp showing the prompt. DisableHelp does nothing while it is still true.
    /// </summary>
    bool helpNeeded;
    private ParticleSystem dash_particles;
    /// <summary>
    /// Set when a usable plant is entered and cleared on exit. LevelAppear only shows a plant
    /// prompt while it is true.
    /// </summary>
    private bool nearPlant = false;
    /// <summary>
    /// Created in Awake because OnEnable, which runs right after Awake, enables its Player map.
    /// </summary>
    private PlayerInput input;
    /// <summary>
    /// Seconds the pressed close-button sprite stays visible before the fade to the main menu
    /// starts.
    /// </summary>
    public float selectTime;

    /// <summary>
    /// Recorded before each rumble so both motors can be set from the same pair of values.
    /// </summary>
    private float savedControllerLeftVibration;
    private float savedControllerRightVibration;

    private int skin_index;
    /// <summary>
    /// Every object tagged "LevelPlant" at Start.
    /// </summary>
    private GameObject[] plants;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Only logs a warning when the Rigidbody2D is missing, so Update still relies on rb being
        // present.
        rb = GetComponent<Rigidbody2D>();
        if (!rb) Debug.Log("WARNING: Rigidbody not found");

        // The action callbacks below are registered once here. The maps are switched on and off in
        // OnEnable and OnDisable.
        input = new PlayerInput();

		//Controls code

		//Movement
		input.Player.Move.performed += ctx => {
			// performed repeats on each value change, so diagonal or analog changes update the
			// stored direction.
			input_direction = ctx.ReadValue<Vector2>();
		};
        input.Player.Move.started += ctx =>
        {
            // started fires when the stick or keys leave zero. Clearing helpNeeded here stops
            // DelayHelp from showing the prompt once the player has moved.
            helpNeeded = false;
        };
        input.Player.Move.canceled += ctx => {
            // Without this reset the player would keep sliding with the last direction after the
            // input is released.
            input_direction = Vector2.zero;
        };

        //Pickup & Putdown Button
        input.Player.Pickup.started += ctx =>
        {
            // Pickup acts on press only, so holding the button does not toggle the can again.
            PickupPutdown();
        };

        //Item Use Button
        input.Player.Use.started += ctx =>
        {
            // Starts watering, filling, petting, the radio or the wardrobe, whichever UseItem
            // matches first.
            UseItem();
        };
        
        //Disable Help
        input.Player.Move.canceled += ctx => {
            // A second cancel handler that runs after the reset above. It hides the help arrows
            // for directions already used once help is no longer needed.
            DisableHelp();
        };

        //Pause Game
        input.Player.PauseToggle.started += ctx =>
        {
            // The pause action leaves the hub for the main menu, after the pressed-button delay.
            ReturnToMainMenu();
        };

        //Sprint
        input.Player.Sprint.started += ctx => StartCoroutine(Sprint());

        //Mirror
        input.Player.RotateMirror.started += ctx => RotateScene(ctx.ReadValue<float>());

        // Gives placement and FixedUpdate a valid facing before the first movement.
        direction_string = "Down";

        // Get the Animator component attached to the GameObject this script is on
        animator = GetComponent<Animator>();

        //Get particles
        dash_particles = GetComponent<ParticleSystem>();

        //Getting the GameObjects for the esc, previous, and next buttons in the sceneswitcher
        escGO = GameObject.FindGameObjectWithTag("CloseButton");
        // The previous and next buttons reuse the "NoButton" and "YesButton" tags.
        previousGO = GameObject.FindGameObjectWithTag("NoButton");
        nextGO = GameObject.FindGameObjectWithTag("YesButton");

        //Getting the GameObject for the confirmation dialogue
        confirmationDialogue = GameObject.FindGameObjectWithTag("ConfirmationGO");
    }

    // Start is called before the first frame update
    void Start()
    {
		// The dialogue had to be found in Awake while still active, because FindGameObjectWithTag
		// only returns active objects. It is hidden here.
		confirmationDialogue.SetActive(false);
        // Tagged plants are gathered once when the scene starts.
        plants = GameObject.FindGameObjectsWithTag("LevelPlant");
		// ReturnToMainMenu and the interaction cancel in PickupPutdown both test Time.timeScale,
		// so it is reset to 1 on entry.
		Time.timeScale = 1f;
        // Resets the petting count on every entry, so FinishPetting counts five pets within one
        // visit.
        PlayerPrefs.SetInt("Dog", 0);
        helpNeeded = true;
        // Found before being deactivated, for the same reason as the dialogue. CanTutorial and
        // TapTutorial reactivate it.
        bottomBarText = GameObject.FindGameObjectWithTag("BottomBarText");
        bottomBarText.SetActive(false);
		help.SetActive(false);
        // Walking sound is posted once here. Update then only changes its "FootSteps_Volume" RTPC
        // between 0 and 100.
        AkSoundEngine.PostEvent("Start_Walking", gameObject);
        has_can = false;
		// The completion bar starts at step 0 and stays hidden until an interaction begins.
		currentBarNumber = 0;
		completionUI.enabled = false;

        // Example: an inspector value of 0 becomes 0.5, giving a 0.125 vertical can offset in
        // PickupPutdown.
        if (Mathf.Approximately(placementDistance, 0f))
        {
            placementDistance = 0.5f;
        }

        // Default outfit prompt index, used until SkinAppear sets another.
        currentSkinNumber = 1;

        // Starts the 4 s wait before the help prompt.
        StartCoroutine(DelayHelp());

        // After can_tutorial_delay, CanTutorial shows the pickup-can prompt if no can is held.
        currentText = "can";
        StartCoroutine(CanTutorial());

        uiFade = GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>();

        // Applies the saved skin. SwapHardStars(false) then clears "HasHardCan" on every eligible
        // star holder, because no hard can is held at start.
        equipSkin();
        SwapHardStars(false);
    }

    IEnumerator DelayHelp()
    {
        // The help prompt is suppressed either by earlier movement or by hardmode_active on the
        // "GameController" object's LevelSelectController.
        yield return new WaitForSeconds(4.0f);  
        if (helpNeeded && !GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().hardmode_active)
        {
            help.SetActive(true);
            helpNeeded = false;
        }
    }

    void DisableHelp()
    {
        // Runs on every Move cancel, but hides arrows only after help is no longer needed and only
        // for directions already used.
        if (!helpNeeded)
        {
            if (upUsed)
            {
                if (upGO.activeInHierarchy)
                {
                    upGO.SetActive(false);
                }
            }
            if (downUsed)
            {
                if (downGO.activeInHierarchy)
                {
                    downGO.SetActive(false);
                }
                
            }
            if (leftUsed)
            {
                if (leftGO.activeInHierarchy)
                {
                    leftGO.SetActive(false);
                }

            }
            if (rightUsed)
            {
                if (rightGO.activeInHierarchy)
                {
                    rightGO.SetActive(false);
                }
            }
        }
    }

    //When the pickup button is pressed
    void PickupPutdown()
    {
        
        //If the game isn't paused, the player picks up or puts down an object
        if (!inConfirmation)
        {
            // An interaction in progress is cancelled by any pickup press first. That stops
            // watering sound and animation, the tap, or petting, and turns off rumble, and it only
            // happens while Time.timeScale is exactly 1.
            if (Time.timeScale == 1f && currently_interacting)
            {
                if (plant && can_filled && (has_can || has_hard_can))
                {
                    AkSoundEngine.PostEvent("Stop_Water_Plant", plant);
                    GetComponent<Animator>().SetBool("Watering", false);
                }
                else if (tap && has_can)
                {
                    tap.GetComponentInChildren<Animator>().SetBool("TapOn", false);
                    AkSoundEngine.PostEvent("Tap_Off", tap);
                }
                else if(dog)
                {
                    GetComponent<Animator>().SetBool("IsPetting", false);
                }

                if (Gamepad.current != null) {
                    Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
                }
                currently_interacting = false;
            }
            
            // Picks up the regular can only when no can of either kind is held and one is in
            // reach. The branches below handle the drop and the hard can.
            if (!has_can && can && !has_hard_can) //If the player doesn't have a can, and there's one close by they don't have one, then pick it up
            {
                
                // A filled can sets layer 2 weight and highlights the plant in reach; an empty can
                // sets layer 1. The drop branch zeroes both layers.
                if (can_filled)
                {
                    animator.SetLayerWeight(2, 1);
                    // Level0 and Level17 use TutorialPlantController; every other plant uses
                    // LevelPlantController.
                    if (plant && plant.name != "Level0" && plant.name != "Level17")
                    {
                        plant.GetComponent<LevelPlantController>().Swap(true, has_hard_can);
                    } 
                    else if (plant)
                    {
                        plant.GetComponent<TutorialPlantController>().Swap(true);
                    }
                }
                else { animator.SetLayerWeight(1, 1); }
                StopCoroutine(CanTutorial());
				// Hiding the bar is enough to stop a pending can prompt, because CanTutorial
				// re-checks has_can after its delay and has_can is set true below.
				bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);

                // An empty can switches the prompt to filling at the tap after the delay.
                if (!can_filled)
                {
                    StartCoroutine(TapTutorial());
                }

                // The sprite is hidden while carried, but `can` keeps its reference because
                // has_can is set before the colliders are turned off.
                can.GetComponent<SpriteRenderer>().enabled = false;
                has_can = true;
                AkSoundEngine.PostEvent("WateringCan_Lift", gameObject);
                Debug.Log("CanPickedUp");
                // Refreshes the plant prompt if a plant is in reach. LevelAppear only shows it
                // when the can is filled.
                if (plant)
                {
                    if(plant.name == "Level0" || plant.name == "Level17")
                    {
                        StartCoroutine(LevelAppear(true));
                    }
                    else
                    {
                        StartCoroutine(LevelAppear(false));
                    }
                }
                // At the wardrobe, the outfit prompt is refreshed on pickup.
                if (wardrobe)
                {
                    StartCoroutine(SkinAppear());
                }

                // The carried can's colliders are disabled so it no longer raises trigger
                // callbacks while held. They are re-enabled when it is dropped.
                foreach (var collider in can.GetComponentsInChildren<BoxCollider2D>())
                { collider.enabled = false; }

                foreach (var collider in can.GetComponentsInChildren<CapsuleCollider2D>())
                { collider.enabled = false; }
            }
            else if (has_can && can ) //If the player has a can & they are near a can then put down the can in front of the player
            {
                // Clears both can-carrying layers, filled and empty.
                animator.SetLayerWeight(2, 0f);
                animator.SetLayerWeight(1, 0f);

                if (Gamepad.current != null) {
                    Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
                }
				// has_can is cleared before the plant highlight is removed. The Swap call depends
				// only on has_hard_can, which stays false on this path.
				has_can = false;
                Debug.Log("CanDropped");
                if (plant && plant.name != "Level0" && plant.name != "Level17")
                {
                    plant.GetComponent<LevelPlantController>().Swap(false, has_hard_can);
                }
                else if (plant)
                {
                    plant.GetComponent<TutorialPlantController>().Swap(false);
                }
                // A drop during a watering or filling interaction stops its sound, tap animation
                // and rumble before the can is put down.
                if (currently_interacting)
                {
                    if(can_filled && can)
                    {
                        AkSoundEngine.PostEvent("Stop_Water_Plant", gameObject);
                    }
                    else if(!can_filled && can)
                    {
                        tap.GetComponentInChildren<Animator>().SetBool("TapOn", false);
                        AkSoundEngine.PostEvent("Tap_Off", tap);
                    }
                    else if (dog)
                    {
                        animator.SetBool("IsPetting", false);
                        dog.GetComponent<Animator>().SetBool("BeingPet", false);
                    }
                    if (Gamepad.current != null) {
                        Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
                    }
                    currently_interacting = false;
                }
                // The "full" drop sound is posted whatever the fill state.
                AkSoundEngine.PostEvent("WateringCan_DownFull", gameObject);
                can.GetComponent<SpriteRenderer>().enabled = true;
                // Start from the current positions; the switch below rewrites both according to
                // direction_string.
                Vector2 can_position = can.GetComponent<Transform>().position;
                Vector2 player_position = GetComponent<Transform>().position;

                // Worked example with placementDistance 0.5: facing Down, the player moves up
                // 0.025 and the can lands 0.125 below. Facing Left, the player moves right 0.025
                // and the can lands 0.1875 left and 0.1 up.
                float height = placementDistance;
                float lateral = placementDistance;
                switch (direction_string)
                {
                    case "Up":
                        player_position = new Vector2(player_position.x, player_position.y - (height * 0.05f));
                        can_position = new Vector2(player_position.x, player_position.y + (lateral * 0.25f));
                        can.GetComponent<SpriteRenderer>().flipX = false;
                        break;
                    case "Left":
                        player_position = new Vector2(player_position.x + (height * 0.05f), player_position.y);
                        can_position = new Vector2(player_position.x - (1.5f * lateral * 0.25f), player_position.y + .1f);
                        can.GetComponent<SpriteRenderer>().flipX = true;
                        break;
                    case "Down":
                        player_position = new Vector2(player_position.x, player_position.y + (height * 0.05f));
                        can_position = new Vector2(player_position.x, player_position.y - (lateral * 0.25f));
                        can.GetComponent<SpriteRenderer>().flipX = false;
                        break;
                    case "Right":
                        player_position = new Vector2(player_position.x - (height * 0.05f), player_position.y);
                        can_position = new Vector2(player_position.x + (1.5f * lateral * 0.25f), player_position.y + .1f);
                        can.GetComponent<SpriteRenderer>().flipX = false;
                        break;
                    default: Debug.Log("Placement Direction Error"); break;
                }
                // The player is nudged away from the drop spot by the same switch that places the
                // can.
                transform.position = player_position;
                can.GetComponent<Transform>().position = can_position;
				// Any prompt is hidden first. Away from the wardrobe, the can prompt returns after
				// the delay; at the wardrobe, the outfit prompt returns instead.
				bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);

				if (!wardrobe)
				{
					StartCoroutine(CanTutorial());
				}

				else
				{
					StartCoroutine(SkinAppear());
				}
				// Re-enabling the colliders lets the dropped can be detected and picked up again.
				foreach (var collider in can.GetComponentsInChildren<BoxCollider2D>())
                { collider.enabled = true; }

                foreach (var collider in can.GetComponentsInChildren<CapsuleCollider2D>())
                { collider.enabled = true; }
            }

            else if (!has_hard_can && hard_can && !has_can) //If the player doesn't have a can, and there's one close by they don't have one, then pick it up
            {
                // Picking up the hard can sets "HasHardCan" on eligible star holders and clears
                // "HoldingHardCan" on the level plants. Dropping it reverses both.
                SwapHardStars(true);
                SwitchHardPlants(false);
                // Set before the plant Swap below, so Swap receives true for the hard can.
                has_hard_can = true;
                if (can_filled)
                {
                    // Hard-can carrying uses layer 8 when filled and layer 7 when empty, in place
                    // of layers 2 and 1.
                    animator.SetLayerWeight(8, 1);
                    if (plant)
                    {
                        plant.GetComponent<LevelPlantController>().Swap(true, has_hard_can);
                    }
                } else { animator.SetLayerWeight(7, 1); }
                StopCoroutine(CanTutorial());
                // Hiding the bar stops the can prompt, since CanTutorial re-checks has_hard_can
                // after its delay.
                bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);

                if (!can_filled)
                {
                    StartCoroutine(TapTutorial());
                }
                

                hard_can.GetComponent<SpriteRenderer>().enabled = false;
                AkSoundEngine.PostEvent("WateringCan_Lift", gameObject);
                Debug.Log("CanPickedUp");
                if (plant)
                {
                    // On this path only Level0 passes true. At Level17, LevelAppear therefore sets
                    // currentText to "plant".
                    if (plant.name == "Level0")
                    {
                        StartCoroutine(LevelAppear(true));
                    }
                    else
                    {
                        StartCoroutine(LevelAppear(false));
                    }
                }
                

                foreach (var collider in hard_can.GetComponentsInChildren<BoxCollider2D>())
                { collider.enabled = false; }

                foreach (var collider in hard_can.GetComponentsInChildren<CapsuleCollider2D>())
                { collider.enabled = false; }
            }
            else if (has_hard_can && hard_can) //If the player has a can & they are near a can then put down the can in front of the player
            {
                // Dropping the hard can reverses the star and plant states set when it was picked
                // up.
                SwapHardStars(false);
                SwitchHardPlants(true);

                animator.SetLayerWeight(8, 0f);
                animator.SetLayerWeight(7, 0f);
                
                if (Gamepad.current != null) {
                    Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
                }
                
				// Cleared before the plant Swap, so Swap receives false.
				has_hard_can = false;
                Debug.Log("CanDropped");
                // This path always uses LevelPlantController, whichever plant is in reach.
                if (plant)
                {
                    plant.GetComponent<LevelPlantController>().Swap(false, has_hard_can);
                }
                if (currently_interacting)
                {
                    if (can_filled && hard_can)
                    {
                        AkSoundEngine.PostEvent("Stop_Water_Plant", gameObject);
                    }
                    else if (!can_filled && hard_can)
                    {
                        tap.GetComponentInChildren<Animator>().SetBool("TapOn", false);
                        AkSoundEngine.PostEvent("Tap_Off", tap);
                    }
                    else if (dog)
                    {
                        animator.SetBool("IsPetting", false);
                        dog.GetComponent<Animator>().SetBool("BeingPet", false);
                    }
                    if (Gamepad.current != null) {
                        Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
                    }
                    currently_interacting = false;
                }
                AkSoundEngine.PostEvent("WateringCan_DownFull", gameObject);
                hard_can.GetComponent<SpriteRenderer>().enabled = true;
                Vector2 can_position = hard_can.GetComponent<Transform>().position;
                Vector2 player_position = GetComponent<Transform>().position;

                float height = placementDistance;
                float lateral = placementDistance;
                // Same placement rule as for the regular can, applied to hard_can.
                switch (direction_string)
                {
                    case "Up":
                        player_position = new Vector2(player_position.x, player_position.y - (height * 0.05f));
                        can_position = new Vector2(player_position.x, player_position.y + (lateral * 0.25f));
                        hard_can.GetComponent<SpriteRenderer>().flipX = false;
                        break;
                    case "Left":
                        player_position = new Vector2(player_position.x + (height * 0.05f), player_position.y);
                        can_position = new Vector2(player_position.x - (1.5f * lateral * 0.25f), player_position.y + .1f);
                        hard_can.GetComponent<SpriteRenderer>().flipX = true;
                        break;
                    case "Down":
                        player_position = new Vector2(player_position.x, player_position.y + (height * 0.05f));
                        can_position = new Vector2(player_position.x, player_position.y - (lateral * 0.25f));
                        hard_can.GetComponent<SpriteRenderer>().flipX = false;
                        break;
                    case "Right":
                        player_position = new Vector2(player_position.x - (height * 0.05f), player_position.y);
                        can_position = new Vector2(player_position.x + (1.5f * lateral * 0.25f), player_position.y + .1f);
                        hard_can.GetComponent<SpriteRenderer>().flipX = false;
                        break;
                    default: Debug.Log("Placement Direction Error"); break;
                }
                transform.position = player_position;
                hard_can.GetComponent<Transform>().position = can_position;
                bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);

                // After dropping the hard can, the can prompt is scheduled even when the player
                // stands at the wardrobe.
                StartCoroutine(CanTutorial());
                
                // Colliders come back on so the hard can can be detected again.
                foreach (var collider in hard_can.GetComponentsInChildren<BoxCollider2D>())
                { collider.enabled = true; }

                foreach (var collider in hard_can.GetComponentsInChildren<CapsuleCollider2D>())
                { collider.enabled = true; }
            }
        }
    }

    /// <summary>
    /// Checks, in order: watering with the regular can, filling at the tap, watering with the hard
    /// can, the radio, petting the dog with empty hands, then the wardrobe. Watering, filling and
    /// petting only reset the bar and set currently_interacting; Update then finishes them after 20
    /// bar steps.
    /// </summary>
    void UseItem()
    {
        if (!inConfirmation)
        {
            // Watering needs a filled regular can held at a recorded plant.
            if (has_can && can && plant && can_filled)
            {
                
                // Level0 and Level17 may be watered whatever their unlock state; other plants need
                // unlocked. If this check fails, control falls through to the checks below.
                if (plant.GetComponent<LevelPlantController>().unlocked || plant.name == "Level0" || plant.name == "Level17")
                {
                    // The bar sprite and step counter restart at zero for each new interaction.
                    completionUI.sprite = completionBars[0];
                    animator.SetTrigger("Watering");
                    if (Gamepad.current != null) {
                        Gamepad.current.SetMotorSpeeds(0.025f, 0.025f);
                    }
                    Debug.Log(can.name + " is the can");
                    AkSoundEngine.PostEvent("Start_Water_Plant", plant);
                    currentBarNumber = 0;
                    currently_interacting = true;
                    // Returning here skips the remaining checks, so a radio or wardrobe in range
                    // is not also triggered.
                    return;
                }
            }
            // Filling needs an empty regular can held near a tap. The hard-can branch below is its
            // else-branch.
            if (can && tap && !can_filled && has_can)
            {
                completionUI.sprite = completionBars[0];
                if (Gamepad.current != null) {
                    // Filling rumbles the left motor at twice the right motor's speed.
                    savedControllerLeftVibration = 0.05f;
                    savedControllerRightVibration = 0.025f;
                    Gamepad.current.SetMotorSpeeds(savedControllerLeftVibration, savedControllerRightVibration);
                }
                tap.GetComponentInChildren<Animator>().SetBool("TapOn", true);
                AkSoundEngine.PostEvent("Tap_On", tap);
                currentBarNumber = 0;
                currently_interacting = true;
            }

            else if (hard_can && has_hard_can && plant && can_filled && plant.GetComponent<LevelPlantController>().hardmode_unlocked)
            {
                // Hard-can watering also needs hardmode_unlocked on the plant's
                // LevelPlantController.
                completionUI.sprite = completionBars[0];
                animator.SetTrigger("Watering");
                if (Gamepad.current != null) {
                    Gamepad.current.SetMotorSpeeds(0.025f, 0.025f);
                }
                AkSoundEngine.PostEvent("Start_Water_Plant", plant);
                currentBarNumber = 0;
                currently_interacting = true;
            }

            else if(radio)
			{
				// The radio takes priority over the dog and the wardrobe and does not start a
				// timed interaction.
				radio.GetComponent<RadioScript>().TriggerRadio();
			}

            else if(!has_can && !has_hard_can && dog)
            {
                // Petting needs both hands empty and runs on the same 20-step bar.
                completionUI.sprite = completionBars[0];
                animator.SetBool("IsPetting", true);
                dog.GetComponent<Animator>().SetBool("BeingPet", true);
                if (direction_string == "Left") { GetComponent<SpriteRenderer>().flipX = true; }
                else { GetComponent<SpriteRenderer>().flipX = false; }
                if (Gamepad.current != null) {
                    Gamepad.current.SetMotorSpeeds(0.025f, 0.025f);
                }
                currentBarNumber = 0;
                currently_interacting = true;
            }

			else if (wardrobe && !changingOutfit && !inConfirmation && wardrobe.GetComponent<SkinSelectionScript>().ableToUnlock())
			{
				//Checks if the skin is unlockable or unlocked
				if (wardrobe.GetComponent<SkinSelectionScript>().TryToUnlock() == 1)
				{//The player doesn't have the skin, and there's enough coins!
					// inConfirmation freezes Update and blocks pickup and use until SkinUnlocked
					// is called.
					inConfirmation = true;
					confirmationDialogue.SetActive(true);

                    //This is where the prompt appears!
				}

				else
				{
					// Any other result from TryToUnlock changes the outfit at once through the
					// changing-room animation.
					Debug.Log("Trying to change skin");
					changingOutfit = true;
					setSkin();
				}
            }
        }
    }

    /// <summary>
    /// Sets the "HasHardCan" animator bool on star holders to `active`. Holders whose parent is
    /// Level17 are skipped, and hard_level_index 17 is set unconditionally.
    /// </summary>
    void SwapHardStars(bool active)
    {
        // levels is indexed with hard_level_index - 1, so indices must lie from 1 to levels.Count.
        // Example: index 3 reads levels[2].
        List<Level> levels = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().levels;
        GameObject[] hardLevels = GameObject.FindGameObjectsWithTag("HardLevelStarHolder");
        foreach (GameObject level in hardLevels)
        {
            if (level.transform.parent.name != "Level17")
            {
                LevelPlantController levelPlant = level.GetComponentInParent<LevelPlantController>();
                if (levelPlant.hard_level_index != 17)
                {
                    // A star holder is affected only if that level's score is above 0.5.
                    if (levels[levelPlant.hard_level_index - 1].score > 0.5f)
                    {
                        level.GetComponent<Animator>().SetBool("HasHardCan", active);
                    }
                } else
                {
                    level.GetComponent<Animator>().SetBool("HasHardCan", active);
                }
            }
        }
    }

	/// <summary>
	/// Public so the confirmation dialogue can call it. Unlocking, the sound and the prompt refresh
	/// happen only when confirmed, but the dialogue closes and time resumes in both cases.
	/// </summary>
	public void SkinUnlocked(bool confirmed)
	{
		if (confirmed)
		{
			//Add skin to unlocked list
			wardrobe.GetComponent<SkinSelectionScript>().UnlockSkin();
			AkSoundEngine.PostEvent("Item_Checked", gameObject);

            StartCoroutine(SkinAppear());
		}
		// Resets the time scale and the confirmation state even when the unlock is declined.
		Time.timeScale = 1f;
		inConfirmation = false;
		confirmationDialogue.SetActive(false);
	}

	/// <summary>
	/// Starts the changing-room animation, refreshes the outfit prompt and runs the wait that
	/// re-equips the skin.
	/// </summary>
	public void setSkin()
	{
        GameObject.FindGameObjectWithTag("ChangingRoom").GetComponent<Animator>().SetTrigger("Changing");
        StartCoroutine(SkinAppear());
        StartCoroutine(ChangingRoom());
	}

    /// <summary>
    /// Rumbles during the curtain. The wait length is whatever state layer 0 of the "ChangingRoom"
    /// Animator reports when the coroutine begins.
    /// </summary>
    IEnumerator ChangingRoom()
    {
        AkSoundEngine.PostEvent("Raise_Curtain", gameObject);
        if (Gamepad.current != null)
        {
            savedControllerLeftVibration = 0.05f;
            savedControllerRightVibration = 0.025f;
            Gamepad.current.SetMotorSpeeds(savedControllerLeftVibration, savedControllerRightVibration);
        }
        yield return new WaitForSeconds(GameObject.FindGameObjectWithTag("ChangingRoom").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
        if (Gamepad.current != null)
        {
            savedControllerLeftVibration = 0.0f;
            savedControllerRightVibration = 0.0f;
            Gamepad.current.SetMotorSpeeds(savedControllerLeftVibration, savedControllerRightVibration);
        }
        // Clearing changingOutfit lets Update move the player again. equipSkin then re-reads the
        // "Skin" preference.
        changingOutfit = false;
        equipSkin();
        GameObject.FindGameObjectWithTag("ChangingRoom").GetComponent<Animator>().SetBool("Changing", false);
    }

    /// <summary>
    /// Public hook that only posts the lower-curtain sound.
    /// </summary>
    public void LowerCurtain()
    {
        AkSoundEngine.PostEvent("Lower_Curtain", gameObject);
    }

    /// <summary>
    /// With activate true, "HoldingHardCan" is set on each eligible plant whose hard level is not
    /// yet scored. With activate false, it is cleared on all plants outside Level0 and Level17.
    /// </summary>
    void SwitchHardPlants(bool activate)
    {
        List<Level> levels = GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().levels;
        if (activate)
        {
            // Tag "ActualLevelPlant" objects are children of the level plants. Their parent's name
            // decides exclusion.
            GameObject[] hardLevels = GameObject.FindGameObjectsWithTag("ActualLevelPlant");
            foreach (GameObject level in hardLevels)
            {
                if (level.transform.parent.name != "Level17" && level.transform.parent.name != "Level0")
                {
                    LevelPlantController levelPlant = level.GetComponentInParent<LevelPlantController>();
                    if (levelPlant.hard_level_index != 17)
                    {
                        // A plant is marked only while that level's score is below 0.5. Example:
                        // hard_level_index 5 checks levels[4].score.
                        if (levels[levelPlant.hard_level_index - 1].score < 0.5f)
                        {
                            level.GetComponent<Animator>().SetBool("HoldingHardCan", true);
                        }

                    }
                }
            }
        } else
        {
            Debug.Log("FOUND IT: " + GameObject.FindGameObjectsWithTag("ActualLevelPlant").Length);
            GameObject[] hardLevels = GameObject.FindGameObjectsWithTag("ActualLevelPlant");
            foreach (GameObject level in hardLevels)
            {
                // Clearing skips only the name check, so hard_level_index 17 plants are cleared as
                // well.
                if (level.transform.parent.name != "Level17" && level.transform.parent.name != "Level0")
                {
                    level.GetComponent<Animator>().SetBool("HoldingHardCan", false);
}
            }
        }
        
    }

    /// <summary>
    /// Update calls this at bar step 20 while a can is held and filled. Loading happens only if the
    /// interaction is still running.
    /// </summary>
    void FinishWatering()
    {
        if (currently_interacting)
        {
            // After watering, layer 2 goes to weight 0 and layer 1 to weight 1. can_filled itself
            // is left unchanged.
            animator.SetLayerWeight(2, 0f);
            animator.SetLayerWeight(1, 1f);
            Debug.Log("Grow up");
            if (Gamepad.current != null) {
                Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
            }
            AkSoundEngine.PostEvent("Stop_Water_Plant", plant);
            currently_interacting = false;
            if (plant)
            {
                // With the regular can, the scene to load is the plant object's own name.
                if (has_can)
                {
                    string level = plant.name;
                    Debug.Log(level);
                    // Level0 and Level17 are entered regardless of unlock state; the unlocked check
                    // is for the other plants.
                    if (level == "Level0" || level == "Level17")
                    {
                        // CanStreamedLevelBeLoaded is false for a scene name that is not in the
                        // build, so that case only logs.
                        if (Application.CanStreamedLevelBeLoaded(level))
                        {
                            StartCoroutine(FadeDelay(level, false));
                        }
                        else
                        {
                            Debug.Log("Error trying to load scene: " + level);
                        }
                    }
                    else if (plant.GetComponent<LevelPlantController>().unlocked)
                    {
                        if (Application.CanStreamedLevelBeLoaded(level))
                        {
                            StartCoroutine(FadeDelay(level, false));
                        }
                        else
                        {
                            Debug.Log("Error trying to load scene: " + level);
                        }
                    }
                    else { Debug.Log("Trying to load a locked level"); }
                }
                else if (has_hard_can)
                {
                    // With the hard can, the scene name is "Level" plus hard_level_index + 1.
                    // Example: hard_level_index 3 loads "Level4".
                    LevelPlantController levelPlant = plant.GetComponent<LevelPlantController>();
                    int level = levelPlant.hard_level_index + 1;
                    string level_name = "Level" + level;
                    if (levelPlant.hardmode_unlocked)
                    {
                        if (Application.CanStreamedLevelBeLoaded(level_name))
                        {
                            StartCoroutine(FadeDelay(level_name, false));
                        }
                        else
                        {
                            Debug.Log("Error trying to load scene: " + level_name);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Both branches trigger "FadingOut" and wait for the length of the fade Animator's current
    /// layer-0 state. With returning true, the level argument is ignored and MainMenu loads.
    /// </summary>
    IEnumerator FadeDelay(string level, bool returning)
    {
        if (returning)
        {
            Debug.Log("Fading Level to Main Menu");
            uiFade.SetTrigger("FadingOut");
            // Waiting for the clip length lets the fade finish before the scene switch.
            yield return new WaitForSeconds(uiFade.GetCurrentAnimatorStateInfo(0).length);
            SceneManager.LoadScene("MainMenu");
        } else
        {
            Debug.Log("Fading Level to Main Levels");
            uiFade.SetTrigger("FadingOut");
            yield return new WaitForSeconds(uiFade.GetCurrentAnimatorStateInfo(0).length);
            SceneManager.LoadScene(level);
        }
    }

    /// <summary>
    /// Update calls this at bar step 20 with no can held and a dog in range. The petting count is
    /// stored in PlayerPrefs under "Dog".
    /// </summary>
    void FinishPetting()
    {
        if (currently_interacting)
        {
            int pet_acc = PlayerPrefs.GetInt("Dog", 0);
            pet_acc++;
            PlayerPrefs.SetInt("Dog", pet_acc);
            dog.GetComponent<Animator>().SetBool("BeingPet", false);
            animator.SetBool("IsPetting", false);
            Debug.Log("All Pet!");
            if (Gamepad.current != null) {
                Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
            }

            // Start resets the count to 0, so the fifth completed pet in one visit hides the dog
            // and activates the tutorial plant.
            if (pet_acc >= 5)
            {
                dog.SetActive(false);
                GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().tutorialPlant.SetActive(true);
            }
            currently_interacting = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Movement, prompts and the interaction timer all run only when no dialogue, transition or
        // outfit change is active.
        if (!inConfirmation && !transitioning && !changingOutfit)
        {
            // Velocity is set directly each frame, with no acceleration. During a sprint,
            // player_speed is already multiplied.
            rb.velocity = input_direction * player_speed;

            // A zero input stops the walk animation and silences footsteps through the RTPC; any
            // non-zero input restores both.
            if (Mathf.Approximately(input_direction.x, Vector2.zero.x) && Mathf.Approximately(input_direction.y, Vector2.zero.y))
            {
                GetComponent<Animator>().SetBool("IsMoving", false);
                AkSoundEngine.SetRTPCValue("FootSteps_Volume", 0f);
            }
            else
            {
                GetComponent<Animator>().SetBool("IsMoving", true);
                AkSoundEngine.SetRTPCValue("FootSteps_Volume", 100f);
                // Moving cancels the current interaction. The tap, watering or petting stops, the
                // rumble ends, and Update then resets the bar.
                if (currently_interacting)
                {
                    if (can_filled && has_can)
                    {
                        AkSoundEngine.PostEvent("Stop_Water_Plant", plant);
                        GetComponent<Animator>().SetBool("Watering", false);
                    }
                    else if (!can_filled && has_can)
                    {
                        tap.GetComponentInChildren<Animator>().SetBool("TapOn", false);
                        AkSoundEngine.PostEvent("Tap_Off", tap);
                    }
                    else if (can_filled && has_hard_can)
                    {
                        AkSoundEngine.PostEvent("Stop_Water_Plant", plant);
                        GetComponent<Animator>().SetBool("Watering", false);
                    }
                    else if (!can_filled && has_hard_can)
                    {
                        tap.GetComponentInChildren<Animator>().SetBool("TapOn", false);
                        AkSoundEngine.PostEvent("Tap_Off", tap);
                    }
                    else if (dog)
                    {
                        animator.SetBool("IsPetting", false);
                        dog.GetComponent<Animator>().SetBool("BeingPet", false);
                    }
                    if (Gamepad.current != null) {
                        Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
                    }
                    currently_interacting = false;
                }

                //Update the player's direction
                if (input_direction.x > Vector2.zero.x)
                { direction_string = "Right"; }
                else if (input_direction.x < Vector2.zero.x)
                { direction_string = "Left"; }
                else if (input_direction.y > Vector2.zero.y)
                { direction_string = "Up"; }
                else if (input_direction.y < Vector2.zero.y)
                { direction_string = "Down"; }
            }

            //Help
            if (input_direction.x > 0)
            {
                // Only the first direction matched in this x-then-y order is latched per frame.
                if (!rightUsed)
                { rightUsed = true; }
            }
            else if (input_direction.x < 0)
            {
                if (!leftUsed)
                { leftUsed = true; }
            }
            else if (input_direction.y > 0)
            {
                if (!upUsed)
                { upUsed = true; }
            }
            else if (input_direction.y < 0)
            {
                if (!downUsed)
                { downUsed = true; }
            }

            // The first non-zero input also hides the help prompt if DelayHelp has already shown
            // it.
            if (helpNeeded && input_direction != Vector2.zero)
            {
                helpNeeded = false;
                if (help.activeInHierarchy)
                {
                    help.SetActive(false);
                }
            }

            // While help is visible, the arrow sprites are refreshed every frame, so plugging in a
            // gamepad switches the set at once.
            if (help.activeInHierarchy)
            {
                // A missing gamepad selects the keyboard sprites.
                if (Gamepad.current == null)
                {
                    if (upUsed)
                    { upGO.GetComponent<SpriteRenderer>().sprite = upPressed; }
                    else
                    { upGO.GetComponent<SpriteRenderer>().sprite = up; }

                    if (downUsed)
                    { downGO.GetComponent<SpriteRenderer>().sprite = downPressed; }
                    else
                    { downGO.GetComponent<SpriteRenderer>().sprite = down; }

                    if (leftUsed)
                    { leftGO.GetComponent<SpriteRenderer>().sprite = leftPressed; }
                    else
                    { leftGO.GetComponent<SpriteRenderer>().sprite = left; }

                    if (rightUsed)
                    { rightGO.GetComponent<SpriteRenderer>().sprite = rightPressed; }
                    else
                    { rightGO.GetComponent<SpriteRenderer>().sprite = right; }
                } else
                {
                    if (upUsed)
                    { upGO.GetComponent<SpriteRenderer>().sprite = upPressedController; }
                    else
                    { upGO.GetComponent<SpriteRenderer>().sprite = upController; }

                    if (downUsed)
                    { downGO.GetComponent<SpriteRenderer>().sprite = downPressedController; }
                    else
                    { downGO.GetComponent<SpriteRenderer>().sprite = downController; }

                    if (leftUsed)
                    { leftGO.GetComponent<SpriteRenderer>().sprite = leftPressedController; }
                    else
                    { leftGO.GetComponent<SpriteRenderer>().sprite = leftController; }

                    if (rightUsed)
                    { rightGO.GetComponent<SpriteRenderer>().sprite = rightPressedController; }
                    else
                    { rightGO.GetComponent<SpriteRenderer>().sprite = rightController; }
                }

            }

            //Esc, previous and next
            if (Gamepad.current == null)
            {
                // The button sprites are refreshed every frame, as for the arrows, with the
                // pressed state taken from escUsed, previousUsed and nextUsed.
                if (escUsed)
                { escGO.GetComponent<Image>().sprite = escPressed; }
                else
                { escGO.GetComponent<Image>().sprite = esc; }

                if (previousUsed)
                { previousGO.GetComponent<Image>().sprite = previousPressed; }
                else
                { previousGO.GetComponent<Image>().sprite = previous; }

                if (nextUsed)
                { nextGO.GetComponent<Image>().sprite = nextPressed; }
                else
                { nextGO.GetComponent<Image>().sprite = next; }
            } else
            {
                if (escUsed)
                { escGO.GetComponent<Image>().sprite = escPressedController; }
                else
                { escGO.GetComponent<Image>().sprite = escController; }

                if (previousUsed)
                { previousGO.GetComponent<Image>().sprite = previousPressedController; }
                else
                { previousGO.GetComponent<Image>().sprite = previousController; }

                if (nextUsed)
                { nextGO.GetComponent<Image>().sprite = nextPressedController; }
                else
                { nextGO.GetComponent<Image>().sprite = nextController; }
            }

            //Tutorial messages
            if (!bottomBarText.GetComponent<Animator>().GetBool("Hidden"))
            {
                // The bar's prompt sprite is rewritten every frame while it is shown, so the
                // gamepad check and the indices stay current.
                switch (currentText)
                {
                    case "can":
                        if (Gamepad.current == null)
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().pickupCanText; }
                        else
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().pickupCanTextController; }
                        break;
                    case "outfit":
                        if (Gamepad.current == null)
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().skinTexts[currentSkinNumber]; }
                        else
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().skinTextsController[currentSkinNumber]; }
                        break;
                    case "tap":
                        if (Gamepad.current == null)
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().fillCanText; }
                        else
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().fillCanTextController; }
                        break;
                    case "tutorialPlant":
                        if (Gamepad.current == null)
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().tutorialText; }
                        else
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().tutorialTextController; }
                        break;
                    case "hellPlant":
                        // "hellPlant" uses index 16 of the level text arrays.
                        if (Gamepad.current == null)
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().levelTexts[16]; }
                        else
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().levelTextsController[16]; }
                        break;
                    case "plant":
                        if (Gamepad.current == null)
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().levelTexts[currentPlantNumber]; }
                        else
                        { bottomBarText.GetComponentsInChildren<Image>()[1].sprite = bottomBarText.GetComponentInChildren<SpriteHolder>().levelTextsController[currentPlantNumber]; }
                        break;
                    default: Debug.Log("TextError"); break;
                }
            }
            
			// The bar advances only during a watering, filling or petting interaction.
			if (currently_interacting)
			{
				if (completionUI.enabled == false)
				{
					completionUI.enabled = true;
				}
                // Example: with the timer reset to 0.075, each step takes about 0.075 s, so steps
                // 1 to 20 take about 1.5 s.
                wateringTimer -= Time.deltaTime;
                
                if (wateringTimer < 0.0f)
                {
                    // The timer resets before the index advances, so step 20 shows
                    // completionBars[20] in the same frame the interaction finishes.
                    wateringTimer = 0.075f;
					currentBarNumber += 1;
					completionUI.sprite = completionBars[currentBarNumber];
                    // The finish routine is chosen by can state. A filled held can waters, an
                    // empty held can fills, and a dog with no can is petted.
                    if (currentBarNumber == 20)
                    {
                        bool watering_something = has_can || has_hard_can;
                        if (can_filled && watering_something)
                        {
                            FinishWatering();
                        }
                        else if (!can_filled && watering_something)
                        {
                            FinishedFilling();
                        }
                        else if (dog)
                        {
                            FinishPetting();
                        }
                    }
                }
            }
			else
			{
                // Resetting the timer here gives the next interaction a full first step.
                if (wateringTimer != 0.075f)
                {
                    wateringTimer = 0.075f;
                }
                if (completionUI.enabled == true)
				{
					completionUI.enabled = false;
				}
			}
        }
    }

    //Collisions & Triggers
    private void OnTriggerEnter2D(Collider2D collision)
    {
            //Plant
            if (collision.tag == "LevelPlant")
            {
                // Level0 and Level17 are recorded whatever their unlock state. Other plants are
                // recorded only if unlocked, so locked plants are never stored in plant.
                if(collision.gameObject.name == "Level0" || collision.gameObject.name == "Level17")
                {
                    nearPlant = true;
                    plant = collision.gameObject;
                    // The plant is highlighted only when a filled can of either kind is held.
                    if((has_can || has_hard_can) && can_filled)
                    {
                        plant.GetComponent<TutorialPlantController>().Swap(true);
                    }
                    StartCoroutine(LevelAppear(true));
                } else if (collision.gameObject.GetComponent<LevelPlantController>().unlocked)
                {
                    // Unlocked plant: the same recording and highlight as above, through
                    // LevelPlantController.
                    nearPlant = true;
                    plant = collision.gameObject;
                    if ((has_can || has_hard_can) && can_filled)
                    {
                        plant.GetComponent<LevelPlantController>().Swap(true, has_hard_can);
                    }
                    StartCoroutine(LevelAppear(false));
                }
            }

            else if (collision.tag == "Tap")
            {
                // Only the first tap is kept. Its parent object is stored because the animator and
                // sprite swapper live there or below it.
                if(tap == null)
                {
                    tap = collision.gameObject.transform.parent.gameObject;
                    // The tap is highlighted only when a regular can is in reach or carried and
                    // still empty.
                    if(can && !can_filled)
                    {
                        tap.GetComponent<TapSpriteSwap>().Swap(true);
                    }
                }
            }

            else if (collision.tag == "Dog")
            {
                // Only the first dog is kept; a second dog trigger is ignored until the first is
                // left.
                if (dog == null)
                {
                    dog = collision.gameObject;
                    AkSoundEngine.PostEvent("DogStart", dog);
                    dog.GetComponent<Animator>().SetBool("PlayerNear", true);
                }
            }

            //Water Can
            else if (collision.tag == "WateringCan")
            {
                // The can's highlight shows whether it is filled.
                if (can == null)
                {
                    can = collision.gameObject.transform.parent.gameObject;
                    // Swap(true, can_filled) turns the highlight on in the sprite matching the
                    // fill state.
                    can.GetComponent<CanSpriteSwap>().Swap(true, can_filled);
                }
            }

            else if (collision.tag == "HardCan")
            {
                if (hard_can == null)
                {
                    hard_can = collision.gameObject.transform.parent.gameObject;
                    hard_can.GetComponent<CanSpriteSwap>().Swap(true, can_filled);
                }
            }

            else if (collision.tag == "SkinObject")
			{
				// Entering the wardrobe highlights it and schedules the outfit prompt.
				if (wardrobe == null)
				{
					wardrobe = collision.gameObject.transform.parent.gameObject;
					Debug.Log(wardrobe.name);
					wardrobe.GetComponent<SkinSelectionScript>().ToggleHighlight(true);
                    StartCoroutine(SkinAppear());
                }
			}

			else if (collision.tag == "Radio")
			{
                // The radio reference is overwritten on every entry, unlike the tap, dog and cans.
                radio = collision.gameObject;
			}

            else if(collision.tag == "LevelDoor")
            {
                // Left of the door, the transition is called with true as the second argument;
                // otherwise with false. Both pass 0 for the position.
                if(transform.position.x < collision.transform.position.x)
                {
                    GameObject.FindGameObjectWithTag("GameController").GetComponent<TransitionController>().PlayerTransition(false, true, 0.0f, 0.0f);
                }
                else
                {
                    GameObject.FindGameObjectWithTag("GameController").GetComponent<TransitionController>().PlayerTransition(false, false, 0.0f, 0.0f);
                }
            }
        
    }

    /// <summary>
    /// Swaps the Animator controller to the saved skin. Weights of layers 0 to 8 are copied before
    /// and restored after, so the can-carrying layers survive the swap.
    /// </summary>
    public void equipSkin(){
        
        // Nine layers are assumed, matching the highest layer index 8 used in PickupPutdown.
        float[] layer_weights = new float[9];
        for(int i = 0; i < 9; i++){
            layer_weights[i] = animator.GetLayerWeight(i);
        }

        // A "Skin" value outside 0 to 3 matches no case and leaves the current controller in
        // place.
        skin_index = PlayerPrefs.GetInt("Skin", 0);

        Debug.Log("Skin index is: " + skin_index);
        switch (skin_index){
            case 0:
                animator.runtimeAnimatorController = skin_default;
                break;
            case 1:
                animator.runtimeAnimatorController = skin_ancient;
                break;
            case 2:
                animator.runtimeAnimatorController = skin_jungle;
                break;
            case 3:
                animator.runtimeAnimatorController = skin_cyberpunk;
                break;
        }

        // Restores the weights saved above onto the new controller.
        for(int i = 0; i < 9; i++){
            animator.SetLayerWeight(i, layer_weights[i]);
        }
    }
    
    /// <summary>
    /// Ignored while Time.timeScale is 0. Otherwise it stops rumble, plays the click, and returns
    /// after the pressed-button delay.
    /// </summary>
    void ReturnToMainMenu()
    {
        if (Time.timeScale != 0)
        {
            if (Gamepad.current != null) {
                Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
            }
            clickSound.Post(gameObject);
            StartCoroutine(DelayReturnToMainMenu());
        }
        
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        //Plant
        if (collision.tag == "LevelPlant")
        {
            // For Level0 and Level17, the highlight is removed only if a filled can was held. The
            // prompt is hidden in the same case.
            if (collision.gameObject.name == "Level0" || collision.gameObject.name == "Level17")
            {
                if (has_can || has_hard_can)
                {
                    if (can_filled)
                    {
                        plant.GetComponent<TutorialPlantController>().Swap(false);
                    }
                }
                nearPlant = false;
                if ((has_can || has_hard_can) && can_filled)
                {
                    bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
                }
            }
            else
            {
                // Any other plant always has its highlight removed with the current has_hard_can.
                if (plant)
                {
                    plant.GetComponent<LevelPlantController>().Swap(false, has_hard_can);
                }
                nearPlant = false;
                if ((has_can || has_hard_can) && can_filled)
                {
                    bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
                }
            }
            
            // The plant reference is dropped last, after the calls above that use it.
            plant = null;
        }

        //Water Can
        else if (collision.tag == "WateringCan")
        {
            // A carried can is kept so it can still be dropped later; only a can left on the
            // ground is released.
            if (has_can == false)
            {
                can.GetComponent<CanSpriteSwap>().Swap(false, can_filled);
                can = null;
            }
        }
        else if (collision.tag == "Dog")
        {
            if (dog)
            {
                dog.GetComponent<Animator>().SetBool("PlayerNear", false);
                AkSoundEngine.PostEvent("DogStop", dog);
                dog = null;
            }
        }

        else if (collision.tag == "HardCan")
        {
            // Same rule for the hard can.
            if (!has_hard_can)
            {
                hard_can.GetComponent<CanSpriteSwap>().Swap(false, can_filled);
                hard_can = null;
            }
        }

        // This is a separate if rather than an else-if, so it is checked for every exit that
        // matches none of the earlier tags or matches one of them.
        if (collision.tag == "SkinObject")
		{
			if (wardrobe)
			{
				wardrobe.GetComponent<SkinSelectionScript>().ToggleHighlight(false);
                // Leaving the wardrobe with empty hands brings back the can prompt; otherwise the
                // bar is hidden.
                if (!has_can && !has_hard_can)
                {
                    StartCoroutine(CanTutorial());
                }
                else
                {
					bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
				}
				wardrobe = null;
			}
		}

		else if (collision.tag == "Radio")
		{
			radio = null;
		}

		else if (collision.tag == "Tap")
		{
            // The tap's highlight is removed and the reference released.
            if (tap != null)
            {
                tap.GetComponent<TapSpriteSwap>().Swap(false);
                tap = null;
            }
		
		}
    }

    /// <summary>
    /// A positive axis value rotates to the next scene; zero or negative rotates to the previous
    /// one.
    /// </summary>
    private void RotateScene(float direction)
    {
        if (direction > 0)
        {
            // Only when TransitionController allows it, the help is cleared and any carried can is
            // dropped through PickupPutdown before the jump starts.
            if (GameObject.FindGameObjectWithTag("GameController").GetComponent<TransitionController>().CheckIfTransitionIsAllowed(true))
            {
                clickSound.Post(gameObject);
                if (helpNeeded)
                { helpNeeded = false; }
                if (help.activeInHierarchy)
                { help.SetActive(false); }

                // Dropping uses the normal put-down path, which is skipped while inConfirmation is
                // true.
                if (has_can || has_hard_can)
                {
                    PickupPutdown();
                }
                nextUsed = true;
                GetComponent<SpriteRenderer>().flipX = false;
                // Raises the sprite's height alteration by 15 and re-sorts its layer for the jump.
                GetComponent<SpriteLayerChange>().heightAlteration += 15;
                GetComponent<SpriteLayerChange>().UpdateLayer();
                GetComponent<Animator>().SetBool("IsJumping", true);
                // The actual transition is delayed 0.2 s so the jump animation starts first.
                StartCoroutine(DelayRotateRight());
            }
            else
            {
                // Only the next direction clears "IsJumping" when the transition is refused.
                GetComponent<Animator>().SetBool("IsJumping", false);
            }
            
        }
        else
        {
            // Mirror of the branch above for the previous scene, with the sprite flipped to face
            // left.
            if (GameObject.FindGameObjectWithTag("GameController").GetComponent<TransitionController>().CheckIfTransitionIsAllowed(false))
            {
                clickSound.Post(gameObject);
                if (helpNeeded)
                { helpNeeded = false; }
                if (help.activeInHierarchy)
                { help.SetActive(false); }

                if (has_can || has_hard_can)
                {
                    PickupPutdown();
                }
                previousUsed = true;
                GetComponent<SpriteRenderer>().flipX = true;
                GetComponent<SpriteLayerChange>().heightAlteration += 15;
                GetComponent<SpriteLayerChange>().UpdateLayer();
                GetComponent<Animator>().SetBool("IsJumping", true);
                StartCoroutine(DelayRotateLeft());
            }
        }
    }

    /// <summary>
    /// After 0.2 s, passes the player's current position to PlayerTransition and clears the pressed
    /// state of the previous button.
    /// </summary>
    public IEnumerator DelayRotateLeft()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<TransitionController>().PlayerTransition(true, false, transform.position.x, transform.position.y);
        previousUsed = false;
    }

    /// <summary>
    /// Same as DelayRotateLeft for the next direction.
    /// </summary>
    public IEnumerator DelayRotateRight()
    {
        yield return new WaitForSeconds(0.2f);
        GameObject.FindGameObjectWithTag("GameController").GetComponent<TransitionController>().PlayerTransition(true, true, transform.position.x, transform.position.y);
        nextUsed = false;
    }

    /// <summary>
    /// While this player is enabled, the Player map is active and the Menu map is off. OnDisable
    /// restores the reverse.
    /// </summary>
    private void OnEnable()
    {
        input.Menu.Disable();
        input.Player.Enable();
    }

    void OnDisable()
    {
        // Posts "Reset_All" before swapping the maps back to the menu.
        AkSoundEngine.PostEvent("Reset_All", gameObject);
        input.Menu.Enable();
        input.Player.Disable();
    }

    /// <summary>
    /// Facing bools and the horizontal flip are set from direction_string on every physics step. Up
    /// and Down leave flipX unchanged.
    /// </summary>
    private void FixedUpdate()
    {
        //Player animations
        switch (direction_string)
        {
            case "Up":
                GetComponent<Animator>().SetBool("IsFacingUp", true);
                GetComponent<Animator>().SetBool("IsFacingSide", false);
                GetComponent<Animator>().SetBool("IsFacingDown", false);
                break;
            case "Left":
                GetComponent<SpriteRenderer>().flipX = true;
                GetComponent<Animator>().SetBool("IsFacingUp", false);
                GetComponent<Animator>().SetBool("IsFacingSide", true);
                GetComponent<Animator>().SetBool("IsFacingDown", false);
                break;
            case "Down":
                GetComponent<Animator>().SetBool("IsFacingUp", false);
                GetComponent<Animator>().SetBool("IsFacingSide", false);
                GetComponent<Animator>().SetBool("IsFacingDown", true);
                break;
            case "Right":
                GetComponent<SpriteRenderer>().flipX = false;
                GetComponent<Animator>().SetBool("IsFacingUp", false);
                GetComponent<Animator>().SetBool("IsFacingSide", true);
                GetComponent<Animator>().SetBool("IsFacingDown", false);
                break;
        }
    }

    /// <summary>
    /// Hides the bar at once, then shows the pickup-can prompt after the delay only if no can of
    /// either kind is held by then.
    /// </summary>
    private IEnumerator CanTutorial()
    {
        bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
        currentText = "can";
        yield return new WaitForSeconds(can_tutorial_delay);
        if (!has_can && !has_hard_can)
        {
            // Reactivates the bar, which Start deactivated, before unhiding it.
            bottomBarText.SetActive(true);
            bottomBarText.GetComponent<Animator>().SetBool("Hidden", false);
        }
    }

    /// <summary>
    /// Unlike CanTutorial, currentText changes only after the delay. The prompt shows only if the
    /// regular can is still held and empty.
    /// </summary>
    private IEnumerator TapTutorial()
    {
        bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
        yield return new WaitForSeconds(can_tutorial_delay);
        currentText = "tap";
        if (has_can && !can_filled) {
            bottomBarText.SetActive(true);
            bottomBarText.GetComponent<Animator>().SetBool("Hidden", false);
        }
    }

    /// <summary>
    /// Shows a plant prompt only with a filled can at a recorded plant. Otherwise it waits 0.01 s
    /// and does nothing.
    /// </summary>
    IEnumerator LevelAppear(bool tutorial)
    {
        if ((has_can || has_hard_can) && can_filled && nearPlant)
        {
            currentText = "plant";
            // The tutorial flag is combined with the plant's name: Level0 gets "tutorialPlant",
            // Level17 gets "hellPlant", and other plants keep "plant".
            if (tutorial && plant.name == "Level0")
            {
                currentText = "tutorialPlant";
            }
            else if (tutorial && plant.name == "Level17")
            {
                currentText = "hellPlant";
            }
            // level_index is read from LevelPlantController for every plant, including Level0 and
            // Level17.
            currentPlantNumber = plant.GetComponent<LevelPlantController>().level_index;
            bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
            yield return new WaitForSeconds(can_tutorial_delay);
            // The prompt is revealed only if the player is still at a plant after the delay.
            if (plant)
            {
                bottomBarText.GetComponent<Animator>().SetBool("Hidden", false);
            }
        } else
        {
            yield return new WaitForSeconds(0.01f);
        }
    }

	/// <summary>
	/// Expects wardrobe to be set when it starts. It maps the wardrobe's name and unlock state to a
	/// skin prompt index, then reveals the bar after the delay.
	/// </summary>
	IEnumerator SkinAppear()
	{
		currentText = "outfit";
		// Index table: Ancient uses 0 locked, 3 unlocked, 6 in use; Jungle uses 1, 4, 6; Future
		// uses 2, 5, 6. Any wardrobe that cannot be unlocked uses 7.
		if (wardrobe.GetComponent<SkinSelectionScript>().ableToUnlock())
		{
			// A wardrobe name outside the three cases keeps the previous currentSkinNumber.
			switch (wardrobe.name)
			{
				case "AncientSkin":
					if (!wardrobe.GetComponent<SkinSelectionScript>().isUnlocked())
					{
						currentSkinNumber = 0;
					}
					else if (wardrobe.GetComponent<SkinSelectionScript>().state == SaveSystem.SkinState.USED)
					{
						currentSkinNumber = 6;
					}
					else
					{
						currentSkinNumber = 3;
					}
					break;
				case "JungleSkin":
					if (!wardrobe.GetComponent<SkinSelectionScript>().isUnlocked())
					{
						currentSkinNumber = 1;
					}
					else if (wardrobe.GetComponent<SkinSelectionScript>().state == SaveSystem.SkinState.USED)
					{
						currentSkinNumber = 6;
					}
					else
					{
						currentSkinNumber = 4;
					}
					break;
				case "FutureSkin":
					if (!wardrobe.GetComponent<SkinSelectionScript>().isUnlocked())
					{
						currentSkinNumber = 2;
					}
					else if (wardrobe.GetComponent<SkinSelectionScript>().state == SaveSystem.SkinState.USED)
					{
						currentSkinNumber = 6;
					}
					else
					{
						currentSkinNumber = 5;
					}
					break;
				default:
					break;
			}
		}
		else
		{
			currentSkinNumber = 7;
		}

		bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);
		yield return new WaitForSeconds(can_tutorial_delay);
		// The prompt appears only if the player is still at the wardrobe.
		if (wardrobe)
		{
			bottomBarText.GetComponent<Animator>().SetBool("Hidden", false);
		}
	}

	/// <summary>
	/// Update calls this at bar step 20 while an empty can is held. It turns the tap off, marks the
	/// can filled and hides the tap prompt.
	/// </summary>
	private void FinishedFilling()
    {
        if (currently_interacting)
        {
            tap.GetComponentInChildren<Animator>().SetBool("TapOn", false);
            tap.GetComponent<TapSpriteSwap>().Swap(false);
            // Layer 2 weight shows the filled-can carrying state.
            animator.SetLayerWeight(2, 1f);
            if (Gamepad.current != null) {
                Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
            }
            Debug.Log("Filled");
            // Filling is recorded in the shared flag, which both cans read.
            can_filled = true;
            can.GetComponent<CanSpriteSwap>().Swap(false, true);

            AkSoundEngine.PostEvent("Tap_Off", tap);
            bottomBarText.GetComponent<Animator>().SetBool("Hidden", true);

            currently_interacting = false;
        }
    }

    /// <summary>
    /// A dash multiplies speed for sprint_duration, then waits sprint_cooldown before another dash
    /// is accepted. Presses during a dash or cooldown end at once.
    /// </summary>
    IEnumerator Sprint()
    {
        if (sprint_used)
        {
            yield break;
        }
        else
        {
            sprint_used = true;
            AkSoundEngine.PostEvent("Dash", gameObject);
            Debug.Log("Sprint");
            // Multiplying and later dividing by the same factor returns player_speed to its prior
            // value.
            player_speed *= sprint_multiplier;
            // Particles, the 5× animation speed and the strong rumble only happen when moving. The
            // speed boost applies either way.
            if (!Mathf.Approximately(input_direction.x, Vector2.zero.x) || !Mathf.Approximately(input_direction.y, Vector2.zero.y))
            {
                dash_particles.Play();
                animator.SetFloat("SpeedMultiplier", 5);
                if (Gamepad.current != null) {
                    Gamepad.current.SetMotorSpeeds(0.4f, 0.55f);
                }
            }
            // Example with the defaults: rumble stops after 0.01875 s, and speed is restored
            // 0.00625 s later.
            yield return new WaitForSeconds(sprint_duration / 4f * 3f);
            if (Gamepad.current != null) {
                Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);
            }
            yield return new WaitForSeconds(sprint_duration / 4f);
            // Speed, animation speed and particles are restored before the cooldown starts.
            player_speed /= sprint_multiplier;
            animator.SetFloat("SpeedMultiplier", 1);
            dash_particles.Stop();
            // sprint_used stays true through the cooldown, so with the defaults a new dash is
            // possible about 0.525 s after the last one started.
            yield return new WaitForSeconds(sprint_cooldown);
            sprint_used = false;
            yield return null;
        }
    }

    /// <summary>
    /// Shows the pressed close-button sprite for selectTime, then clears it and fades to the main
    /// menu.
    /// </summary>
    private IEnumerator DelayReturnToMainMenu()
    {
        escUsed = true;
        yield return new WaitForSeconds(selectTime);
        escUsed = false;
        StartCoroutine(FadeDelay("MainMenu", true));
    }
}
