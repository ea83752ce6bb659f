/*
 * Drives a main menu that is navigated only by input actions. Awake shows the canvas for the saved
 * language, caches the menu, credits and quit-confirmation buttons with their resting sprites, and
 * binds the menu actions to the handlers. The selection is held as integers: currentlySelected is
 * 1–4 on the main list and creditsCurrentlySelected is 1–3 in credits. It is shown only by
 * swapping each button's image between its resting sprite and its SpriteState highlighted or
 * pressed sprite. Each input is routed by inCredits first, then by isConfirming, then by the main
 * list. Select plays the click and starts ButtonPress, which acts on that same state only after
 * selectTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

//UI
using UnityEngine.UI;
using UnityEngine.InputSystem;

/// <summary>
/// The scene must contain an active object for every tag looked up in Awake. FindGameObjectWithTag
/// returns null for a missing tag, and the chained GetComponent call would then throw.
/// </summary>
public class MainMenuScript : MonoBehaviour
{
    //sounds
    public AK.Wwise.Event clickSound;
    /// <summary>
    /// Wwise events posted on this GameObject. The selection sound plays on each move that passes
    /// its mode check, and the click sound plays on each recognised Select.
    /// </summary>
    public AK.Wwise.Event changeSelectionSound;

    //buttons
    Button startButton;
    Button optionsButton;
    Button creditsButton;
    Button quitButton;

    Button websiteButton;
    Button closeButton;
    Button donateButton;

    /// <summary>
    /// Resting sprites. Awake overwrites them with whatever each button shows at load, so values
    /// set in the Inspector are replaced. Navigation writes them back to un-highlight a button.
    /// </summary>
    public Sprite startNormal;
    public Sprite optionsNormal;
    public Sprite creditsNormal;
    public Sprite quitNormal;

    public Sprite websiteNormal;
    public Sprite closeNormal;
    public Sprite donateNormal;

    /// <summary>
    /// Loaded in Start only to push the saved music and effects volumes into Wwise.
    /// </summary>
    Options current_options;
    /// <summary>
    /// Set in Awake when an options canvas is found, so the Options entry starts highlighted and
    /// the menu music is not restarted.
    /// </summary>
    bool fromOptions;

    //input
    PlayerInput input;
    Vector2 input_direction;

    /// <summary>
    /// Stays within 1–4 through wrap-around in PreviousSelection and NextSelection. It also picks
    /// the action ButtonPress performs after the delay.
    /// </summary>
    int currentlySelected; //1=start, 2=option, 3=credits, 4=quit
    /// <summary>
    /// Seconds the pressed sprite is held, during which the whole Menu action map is disabled.
    /// </summary>
    public float selectTime;

    //confirmation
    Button yesButton;
    Button noButton;
    public Sprite yesNormal;
    public Sprite noNormal;
    /// <summary>
    /// While true, Up and Down toggle between Yes and No instead of moving through the main list,
    /// and Select answers the dialog.
    /// </summary>
    public bool isConfirming;
    /// <summary>
    /// Reset to false each time the dialog opens, so No is the default answer.
    /// </summary>
    private bool isYes;

    //credits
    GameObject confirmationGO;
    GameObject creditsGO;
    /// <summary>
    /// Checked before every other mode in each handler, so the credits panel captures all input
    /// while it is open.
    /// </summary>
    bool inCredits;
    /// <summary>
    /// 1 = website, 2 = close, 3 = donate. It is set to 2 whenever the panel opens.
    /// </summary>
    int creditsCurrentlySelected;

    private void Awake()
    {
        // Used only to pick the language canvas here; Start loads the options again for the
        // volumes.
        Options temp_options = SaveSystem.LoadOptions();

        //Find Canvas With Options and destroy it
        //find all objects with Canvas tag
        foreach (GameObject optionsCanv in GameObject.FindGameObjectsWithTag("CanvasSpanish"))
        {
            if (optionsCanv.GetComponent<OptionsScript>())
            {
                fromOptions = true;
                Debug.Log("Found OptionsCanvas");
                Destroy(optionsCanv);
            }

        }

        foreach (GameObject optionsCanv in GameObject.FindGameObjectsWithTag("CanvasEnglish"))
        {
            if (optionsCanv.GetComponent<OptionsScript>())
            {
                fromOptions = true;
                Debug.Log("Found OptionsCanvas");
                Destroy(optionsCanv);
            }

        }

        // Returning from options keeps Options highlighted and leaves the music alone. Otherwise
        // Start is highlighted and the menu music is stopped and started again on the object
        // tagged Radio.
        if(fromOptions)
        {
            Debug.Log("From Options");
            currentlySelected = 2;

        }
        else
        {
            currentlySelected = 1;
            Debug.Log("Not From Options");

            // Music
            AkSoundEngine.PostEvent("Stop_Music_Menu", GameObject.FindGameObjectWithTag("Radio"));
            AkSoundEngine.PostEvent("Start_Music_Menu", GameObject.FindGameObjectWithTag("Radio"));
        }

        //set canvas active
        if (temp_options.language == "Spanish")
        {
            GameObject.FindGameObjectWithTag("CanvasSpanish").SetActive(true);
            GameObject.FindGameObjectWithTag("CanvasEnglish").SetActive(false);
        }
        else if (temp_options.language == "English")
        {
            GameObject.FindGameObjectWithTag("CanvasEnglish").SetActive(true);
            GameObject.FindGameObjectWithTag("CanvasSpanish").SetActive(false);
        }

        //buttons
        confirmationGO = GameObject.FindGameObjectWithTag("ConfirmationGO");
        creditsGO = GameObject.FindGameObjectWithTag("CreditsGO");

        // Runs after the language switch, so with the other canvas inactive each tag lookup
        // resolves to the button in the visible canvas.
        startButton = GameObject.FindGameObjectWithTag("StartButton").GetComponent<Button>();
        optionsButton = GameObject.FindGameObjectWithTag("OptionsButton").GetComponent<Button>();
        creditsButton = GameObject.FindGameObjectWithTag("CreditsButton").GetComponent<Button>();
        quitButton = GameObject.FindGameObjectWithTag("QuitButton").GetComponent<Button>();

        websiteButton = GameObject.FindGameObjectWithTag("WebsiteButton").GetComponent<Button>();
        closeButton = GameObject.FindGameObjectWithTag("CloseButton").GetComponent<Button>();
        donateButton = GameObject.FindGameObjectWithTag("DonateButton").GetComponent<Button>();

        yesButton = GameObject.FindGameObjectWithTag("YesButton").GetComponent<Button>();
        noButton = GameObject.FindGameObjectWithTag("NoButton").GetComponent<Button>();


        //base sprites
        startNormal = startButton.image.sprite;
        optionsNormal = optionsButton.image.sprite;
        creditsNormal = creditsButton.image.sprite;
        quitNormal = quitButton.image.sprite;

        websiteNormal = websiteButton.image.sprite;
        closeNormal = closeButton.image.sprite;
        donateNormal = donateButton.image.sprite;

        yesNormal = yesButton.image.sprite;
        noNormal = noButton.image.sprite;

        //updating input
        input = new PlayerInput();

        // Bound to started, which fires once per press, so holding a direction moves only one
        // step. Up and Down serve the main list and the dialog, Left and Right serve only credits,
        // Enter selects and Return closes credits.
        input.Menu.Up.started += ctx =>
        {
            PreviousSelection();
        };
        input.Menu.Down.started += ctx =>
        {
            NextSelection();
        };
        input.Menu.Left.started += ctx =>
        {
            PreviousOption();
        };
        input.Menu.Right.started += ctx =>
        {
            NextOption();
        };
        input.Menu.Enter.started += ctx =>
        {
            Select();
        };
        input.Menu.Return.started += ctx =>
        {
            ReturnFromCredits();
        };
    }

    // Start is called before the first frame update
    void Start()
    {
        Destroy(GameObject.FindGameObjectWithTag("Glass"));

        // Applies the highlight that matches the entry chosen in Awake: 1 highlights Start, and 2
        // (from options) highlights Options.
        if(currentlySelected == 1)
        { startButton.image.sprite = startButton.spriteState.highlightedSprite; }
        else
        { optionsButton.image.sprite = optionsButton.spriteState.highlightedSprite; }


        // The quit dialog always starts hidden with No as the pending answer.
        isConfirming = false;
        confirmationGO.SetActive(false);
        isYes = false;

        // If an object tagged LavaLayout exists, it is destroyed and the menu opens straight on
        // credits with Close highlighted. The main list is moved to 3 with Credits highlighted,
        // overriding the highlight set above, so closing the panel leaves Credits selected.
        if(GameObject.FindGameObjectWithTag("LavaLayout"))
        {
            Destroy(GameObject.FindGameObjectWithTag("LavaLayout"));
            
            inCredits = true;
            if (creditsGO.activeInHierarchy)
                Debug.Log("credits name: " + creditsGO.name);
            else
                Debug.Log("creditsGO not existing");

            creditsGO.SetActive(true);

            if(creditsGO.activeInHierarchy)
            {
                Debug.Log("credits now active");
            }
            creditsCurrentlySelected = 2;
            closeButton.image.sprite = closeButton.spriteState.highlightedSprite;

            //Sets Up The Main Menu
            startButton.image.sprite = startNormal;
            optionsButton.image.sprite = optionsNormal;
            creditsButton.image.sprite = creditsButton.spriteState.highlightedSprite;
            currentlySelected = 3;

        }
        else
        {
            inCredits = false;
            // The credits panel is hidden here, after Awake has already cached it.
            creditsGO.SetActive(false);
        }

        //music variables
        current_options = SaveSystem.LoadOptions();
        AkSoundEngine.SetRTPCValue("MusicVolume", current_options.music_vol);
        AkSoundEngine.SetRTPCValue("SFXVolume", current_options.sfx_vol);
    }


    // Update is called once per frame
    void Update()
    {
    }

    //Input Directions
    private void PreviousSelection()
    {
        // Ignored while credits are open, since there Left and Right move the selection instead.
        if (!inCredits)
        {
            changeSelectionSound.Post(gameObject);

            // In the dialog, Up and Down both just flip between the two buttons, so the direction
            // makes no difference.
            if (isConfirming)
            {
                if(isYes)
                {
                    yesButton.image.sprite = yesNormal;
                    noButton.image.sprite = noButton.spriteState.highlightedSprite;
                    isYes = false;
                }
                else
                {
                    yesButton.image.sprite = yesButton.spriteState.highlightedSprite;
                    noButton.image.sprite = noNormal;
                    isYes = true;
                }
            }
            else
            {
                // Wraps upward past the first entry. For example, 1 becomes 0, which is raised by
                // 4 to 4, so Quit gets the highlight.
                currentlySelected--;

                if (currentlySelected == 0)
                { currentlySelected = currentlySelected + 4; }

                // Every case sets all four sprites, so exactly one button is highlighted whatever
                // the previous state was.
                switch (currentlySelected)
                {
                    case 1:
                        startButton.image.sprite = startButton.spriteState.highlightedSprite;
                        optionsButton.image.sprite = optionsNormal;
                        creditsButton.image.sprite = creditsNormal;
                        quitButton.image.sprite = quitNormal;
                        break;
                    case 2:
                        startButton.image.sprite = startNormal;
                        optionsButton.image.sprite = optionsButton.spriteState.highlightedSprite;
                        creditsButton.image.sprite = creditsNormal;
                        quitButton.image.sprite = quitNormal;
                        break;
                    case 3:
                        startButton.image.sprite = startNormal;
                        optionsButton.image.sprite = optionsNormal;
                        creditsButton.image.sprite = creditsButton.spriteState.highlightedSprite;
                        quitButton.image.sprite = quitNormal;
                        break;
                    case 4:
                        startButton.image.sprite = startNormal;
                        optionsButton.image.sprite = optionsNormal;
                        creditsButton.image.sprite = creditsNormal;
                        quitButton.image.sprite = quitButton.spriteState.highlightedSprite;
                        break;
                    default:
                        Debug.Log("ERROR in Change - CurrentlySelected");
                        break;
                }
            }
        }
    }

    private void NextSelection()
    {
        // Mirrors PreviousSelection, including the identical Yes/No toggle while confirming.
        if (!inCredits)
        {
            changeSelectionSound.Post(gameObject);

            if (isConfirming)
            {
                if (isYes)
                {
                    yesButton.image.sprite = yesNormal;
                    noButton.image.sprite = noButton.spriteState.highlightedSprite;
                    isYes = false;
                }
                else
                {
                    yesButton.image.sprite = yesButton.spriteState.highlightedSprite;
                    noButton.image.sprite = noNormal;
                    isYes = true;
                }
            }
            else
            {
                // Wraps downward past the last entry. For example, 4 becomes 5, which is lowered
                // by 4 to 1, so Start gets the highlight.
                currentlySelected++;

                if (currentlySelected == 5)
                { currentlySelected = currentlySelected - 4; }

                switch (currentlySelected)
                {
                    case 1:
                        startButton.image.sprite = startButton.spriteState.highlightedSprite;
                        optionsButton.image.sprite = optionsNormal;
                        creditsButton.image.sprite = creditsNormal;
                        quitButton.image.sprite = quitNormal;
                        break;
                    case 2:
                        startButton.image.sprite = startNormal;
                        optionsButton.image.sprite = optionsButton.spriteState.highlightedSprite;
                        creditsButton.image.sprite = creditsNormal;
                        quitButton.image.sprite = quitNormal;
                        break;
                    case 3:
                        startButton.image.sprite = startNormal;
                        optionsButton.image.sprite = optionsNormal;
                        creditsButton.image.sprite = creditsButton.spriteState.highlightedSprite;
                        quitButton.image.sprite = quitNormal;
                        break;
                    case 4:
                        startButton.image.sprite = startNormal;
                        optionsButton.image.sprite = optionsNormal;
                        creditsButton.image.sprite = creditsNormal;
                        quitButton.image.sprite = quitButton.spriteState.highlightedSprite;
                        break;
                    default:
                        Debug.Log("ERROR in Change - CurrentlySelected");
                        break;
                }
            }
        }
    }

    private void PreviousOption()
    {
        // Acts only while credits are open; on the main list, Left and Right do nothing.
        if (inCredits)
        {
            changeSelectionSound.Post(gameObject);

            // Wraps within 1–3. For example, 1 becomes 0, which is raised by 3 to 3, so Donate
            // gets the highlight.
            creditsCurrentlySelected--;
            if (creditsCurrentlySelected == 0)
            {
                creditsCurrentlySelected = creditsCurrentlySelected + 3;
            }

            // Sets all three credits sprites on each move, so only the current button stays
            // highlighted.
            switch (creditsCurrentlySelected)
            {
                case 1:
                    websiteButton.image.sprite = websiteButton.spriteState.highlightedSprite;
                    closeButton.image.sprite = closeNormal;
                    donateButton.image.sprite = donateNormal;
                    break;
                case 2:
                    websiteButton.image.sprite = websiteNormal;
                    closeButton.image.sprite = closeButton.spriteState.highlightedSprite;
                    donateButton.image.sprite = donateNormal;
                    break;
                case 3:
                    websiteButton.image.sprite = websiteNormal;
                    closeButton.image.sprite = closeNormal;
                    donateButton.image.sprite = donateButton.spriteState.highlightedSprite;
                    break;
                default:
                    Debug.Log("Changing Credits Currently Selected is broken");
                    break;
            }
        }
    }

    private void NextOption()
    {
        if (inCredits)
        {
            changeSelectionSound.Post(gameObject);

            // For example, 3 becomes 4, which is lowered by 3 to 1, so Website gets the highlight.
            creditsCurrentlySelected++;
            if (creditsCurrentlySelected == 4)
            {
                creditsCurrentlySelected = creditsCurrentlySelected - 3;
            }

            switch (creditsCurrentlySelected)
            {
                case 1:
                    websiteButton.image.sprite = websiteButton.spriteState.highlightedSprite;
                    closeButton.image.sprite = closeNormal;
                    donateButton.image.sprite = donateNormal;
                    break;
                case 2:
                    websiteButton.image.sprite = websiteNormal;
                    closeButton.image.sprite = closeButton.spriteState.highlightedSprite;
                    donateButton.image.sprite = donateNormal;
                    break;
                case 3:
                    websiteButton.image.sprite = websiteNormal;
                    closeButton.image.sprite = closeNormal;
                    donateButton.image.sprite = donateButton.spriteState.highlightedSprite;
                    break;
                default:
                    Debug.Log("Changing Credits Currently Selected is broken");
                    break;
            }
        }
    }

    private void Select()
    {
        // Only shows feedback and starts ButtonPress. The real action is chosen after the delay
        // from the same flags and indices, so they must not change in between.
        if (inCredits)
        {
            switch (creditsCurrentlySelected)
            {
                case 1:
                    Debug.Log("Clicked Website");
                    clickSound.Post(gameObject);
                    StartCoroutine(ButtonPress(websiteButton));
                    break;
                case 2:
                    Debug.Log("Clicked Options");
                    clickSound.Post(gameObject);
                    StartCoroutine(ButtonPress(closeButton));
                    break;
                case 3:
                    Debug.Log("Clicked Credits");
                    clickSound.Post(gameObject);
                    StartCoroutine(ButtonPress(donateButton));
                    break;
                default:
                    Debug.Log("Issue with CreditsCurrentlySelected Click");
                    break;
            }
        }
        else
        {
            // The Yes and No branches differ only in which button shows the pressed sprite;
            // ButtonPress decides what each answer does.
            if (isConfirming)
            {
                if (isYes)
                {
                    clickSound.Post(gameObject);
                    StartCoroutine(ButtonPress(yesButton));
                }
                else
                {
                    clickSound.Post(gameObject);
                    StartCoroutine(ButtonPress(noButton));
                }
            }
            else
            {
                switch (currentlySelected)
                {
                    case 1:
                        Debug.Log("Clicked Start");
                        clickSound.Post(gameObject);
                        StartCoroutine(ButtonPress(startButton));
                        break;
                    case 2:
                        Debug.Log("Clicked Options");
                        clickSound.Post(gameObject);
                        StartCoroutine(ButtonPress(optionsButton));
                        break;
                    case 3:
                        Debug.Log("Clicked Credits");
                        clickSound.Post(gameObject);
                        StartCoroutine(ButtonPress(creditsButton));
                        break;
                    case 4:
                        Debug.Log("Clicked Quit");
                        clickSound.Post(gameObject);
                        StartCoroutine(ButtonPress(quitButton));
                        break;
                    default:
                        Debug.Log("ERROR in Change - CurrentlySelected");
                        break;
                }
            }
        }
    }

    //delay
    IEnumerator ButtonPress(Button currentButton)
    {
        //Set Pressed
        currentButton.image.sprite = currentButton.spriteState.pressedSprite;

        //Wait, with the menu keys held back so the pressed entry is the one that acts
        input.Menu.Disable();
        // Enter is in the Menu map too, so a second press during the wait cannot start another
        // ButtonPress for the same choice.
        yield return new WaitForSeconds(selectTime);
        // Input is re-enabled before the action runs. If the action loads another scene, OnDisable
        // turns the map off again as this object is unloaded.
        input.Menu.Enable();

        //Undo Pressed
        currentButton.image.sprite = currentButton.spriteState.highlightedSprite;

        //do function
        if (inCredits)
        {
            // Any choice made in credits closes the panel first, including website and donate,
            // which open their link afterwards.
            inCredits = false;
            creditsGO.SetActive(false);

            switch (creditsCurrentlySelected)
            {
                case 1:
                    Debug.Log("Clicked Website");
                    // Application.OpenURL hands the address to the platform's default handler
                    // while the menu stays open underneath.
                    Application.OpenURL("https://www.studio.example/growbig");
                    break;
                case 2:
                    Debug.Log("Clicked Close");                    
                    break;
                case 3:
                    Debug.Log("Clicked Donate");
                    Application.OpenURL("https://www.studio.example/donate");
                    break;
                default:
                    Debug.Log("Issue with CreditsCurrentlySelected Click");
                    break;
            }
        }
        else
        {
            if (isConfirming)
            {
                if (isYes)
                {
                    // Ends the player build; inside the Unity editor this call has no effect, so
                    // the dialog stays open there.
                    Application.Quit();
                }
                else
                {
                    // Declining hides the dialog and returns to the main list, still at 4 with
                    // Quit selected.
                    confirmationGO.SetActive(false);
                    isConfirming = false;
                }
            }
            else
            {

                switch (currentlySelected)
                {
                    // Single mode unloads this scene, which runs this object's OnDisable. The
                    // scene names must be in the build settings.
                    case 1:

                        //change scene
                        SceneManager.LoadScene("LevelSelect", LoadSceneMode.Single);

                        break;
                    // When the options screen returns here, Awake detects its canvas and starts
                    // with Options highlighted.
                    case 2:
                        //change scene
                        SceneManager.LoadScene("Options", LoadSceneMode.Single);
                        break;
                    case 3:
                        // Once inCredits is set, later inputs go to the credits handlers, because
                        // each handler checks that flag first.
                        creditsGO.SetActive(true);
                        inCredits = true;
                        // Opening credits always resets the selection to Close.
                        creditsCurrentlySelected = 2;
                        websiteButton.image.sprite = websiteNormal;
                        closeButton.image.sprite = closeButton.spriteState.highlightedSprite;
                        donateButton.image.sprite = donateNormal;
                        break;
                    case 4:
                        // Opens the dialog with No preselected, so an accidental second Enter
                        // cancels rather than quits.
                        isConfirming = true;
                        confirmationGO.SetActive(true);
                        isYes = false;
                        yesButton.image.sprite = yesNormal;
                        noButton.image.sprite = noButton.spriteState.highlightedSprite;
                        break;
                    default:
                        Debug.Log("ERROR in Delay - CurrentlySelected");
                        break;
                }
            }
        }
    }

    private void ReturnFromCredits()
    {
        // Closes the panel without any action. It leaves creditsCurrentlySelected and the credits
        // sprites as they are, since the next opening resets both.
        if(inCredits)
        {
            inCredits = false;
            creditsGO.SetActive(false);
        }
        
    }

    private void OnEnable()
    {
        // While the menu is active, only the Menu map is live. OnDisable reverses this so the
        // Player actions come back once the menu is disabled or unloaded.
        input.Menu.Enable();
        input.Player.Disable();
    }

    private void OnDisable()
    {
        input.Menu.Disable();
        input.Player.Enable();
    }

}
