/*
 * Runs a pause menu driven only by the Menu action map. Up and down move a highlight through six
 * entries numbered 1 to 6: resume, restart, controls, music volume, SFX volume and exit. Left and
 * right change the two volume sliders, and enter activates the highlighted entry. Activation
 * happens in two stages: Select raises Time.timeScale from 0 to 0.1 and starts a press coroutine,
 * and ButtonAction then runs and pauses time again unless it leaves the scene. The shared flags
 * inControls and isConfirming route every input, checking the controls panel first, then the
 * yes/no confirmation, then the main list. Volume changes go to Wwise RTPCs and are saved through
 * GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class PauseScript : MonoBehaviour
{
    /// <summary>
    /// Posted on this object: the click on every Enter that activates something, the selection
    /// sound on every up/down move outside the controls panel.
    /// </summary>
    public AK.Wwise.Event clickSound;
    public AK.Wwise.Event changeSelectionSound;

    /// <summary>
    /// Yes and no belong to the confirmation panel, close to the controls panel; highlighted and
    /// pressed looks for every button come from its own spriteState.
    /// </summary>
    public Button resumeButton, restartButton, controlsButton, exitButton, yesButton, noButton, closeButton;

    public Slider musicVolumeSlider, sFXVolumeSlider;

    /// <summary>
    /// Unhighlighted sprites restored by UpdateSelection and by the yes/no toggle; sliderNormal is
    /// shared by both sliders.
    /// </summary>
    public Sprite resumeNormal, restartNormal, controlsNormal, exitNormal, sliderNormal, yesNormal,
        noNormal, closeNormal;

    public GameObject controller, keyboard;

    public Image sFXMyFill, musicMyFill;

    /// <summary>
    /// Step per left/right press in slider units; the fill images move by a tenth of it because a
    /// 0-10 volume maps to a 0-1 fill, so a step of 1 moves the fill by 0.1.
    /// </summary>
    public float sliderChangeValue = 1;


    private PlayerInput input;
    private Vector2 input_direction;

    /// <summary>
    /// 1-based index of the highlighted entry, with the same numbering in UpdateSelection, Select
    /// and ButtonAction; navigation wraps it within 1 to 6.
    /// </summary>
    public int currentlySelected;
    private PlayerController playerController;
    private float startingMusicVol, startingSFXVol;

    /// <summary>
    /// True while the yes/no panel is open; isYes then says which of its two buttons is
    /// highlighted, false meaning No.
    /// </summary>
    public bool isConfirming;
    private bool isYes;
    public GameObject confirmationGO;
    public GameObject controlsGO;
    /// <summary>
    /// True while the controls panel is open; navigation and volume input are ignored and Enter
    /// only closes it.
    /// </summary>
    public bool inControls;
    public Sprite musicSliderBKG_Normal, sFXSliderBKG_Normal, musicSliderBKG_Highlighted, sFXSliderBKG_Highlighted;

    public Image musicSliderBKG, sFXSliderBKG;

    private Options current_options;
    private GameController game_controller;

    /// <summary>
    /// Press animation length in scaled seconds; the clock runs at 0.1 during the animation, so the
    /// real wait is ten times this, e.g. 0.05 gives 0.5 s.
    /// </summary>
    public float selectTime;
    private bool isSliderUsed;

    /// <summary>
    /// When true, enabling and disabling this menu also posts the Wwise pause and resume events.
    /// </summary>
    public bool toggledStart;

    /// <summary>
    /// Input must be built here because Unity calls OnEnable right after Awake on an active object,
    /// and OnEnable enables the Menu map. Handlers hang on started, so each fires once per press
    /// rather than while a key is held.
    /// </summary>
    void Awake()
    {
        // Connect our input stuff what we created earlier
        input = new PlayerInput();

        // Our callbacks are run when we press the given key-binding

        // Go up one selection in menu
        input.Menu.Up.started += ctx => PreviousSelection();

        // Go down one selection in menu
        input.Menu.Down.started += ctx => NextSelection();

        // Select the highlighted thing on the screen (close it if on a UI window)
        input.Menu.Enter.started += ctx => Select();

        // Decrease the volume
        input.Menu.Left.started += ctx => VolumeDown();

        // Increase the volume
        input.Menu.Right.started += ctx => VolumeUp();

        // Get the player
        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
    }

    /// <summary>
    /// Runs after OnEnable, so the input maps are already live when the saved options are applied.
    /// </summary>
    void Start()
    {
        current_options = SaveSystem.LoadOptions();
        
        game_controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();

        inControls = false;
        isConfirming = false;
        isYes = false;

        // Starting out, you have the resume button selected, highlight it
        currentlySelected = 1;
        resumeButton.image.sprite = resumeButton.spriteState.highlightedSprite;

        // Set the starting volumes
        musicVolumeSlider.value = current_options.music_vol;
        sFXVolumeSlider.value = current_options.sfx_vol;
        Debug.Log(current_options.sfx_vol);

        // Fill is the saved volume scaled to 0-1, e.g. music_vol 7 gives a fill of 0.7.
        musicMyFill.fillAmount = current_options.music_vol / 10;
        sFXMyFill.fillAmount = current_options.sfx_vol / 10;

        // DeActivate the controller and keyboard buttons for controls
        controller.SetActive(false);
        // Both layouts stay hidden until Update picks one while the controls panel is open.
        keyboard.SetActive(false);
    }
    
    // Update is called once per frame
    void Update()
    {
        // At the time we're pressed a key to press a button, set it to the control menu that the user is using
        if (inControls)
        {
            // Gamepad.current is non-null whenever the Input System knows a gamepad, so a
            // connected pad selects the controller layout even if keys were used.
            if (Gamepad.current != null) // Is the player using a gamepad? 
            {
                // The active checks keep the two SetActive calls from repeating every frame.
                if (!controller.activeInHierarchy)
                {
                    controller.SetActive(true);
                    keyboard.SetActive(false);
                }
            }
            else
            {
                if (!keyboard.activeInHierarchy)
                {
                    keyboard.SetActive(true);
                    controller.SetActive(false);
                }
            }
        }
    }

    // Want to move up
    private void PreviousSelection()
    {
        // While the controls panel is open, up presses make no sound and change nothing.
        if (!inControls)
        {
            changeSelectionSound.Post(gameObject);
            // The confirmation has only two buttons, so up and down both simply flip between them.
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
                // Moving off an entry clears the flag set by VolumeUp.
                isSliderUsed = false;
                currentlySelected--;
                // Wraps from the top entry to the bottom: 1 becomes 0, then 6.
                if (currentlySelected == 0)
                {
                    currentlySelected = currentlySelected + 6;
                }
                UpdateSelection();
            }
        }
    }

    // Want to move down
    private void NextSelection()
    {
        if (!inControls)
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
                isSliderUsed = false;
                currentlySelected++;
                // Wraps from the bottom entry to the top: 6 becomes 7, then 1.
                if (currentlySelected == 7)
                {
                    currentlySelected = currentlySelected - 6;
                }
                UpdateSelection();
            }
        }
    }

    // Update the selected button
    public void UpdateSelection()
    {
        // Repaints all six entries every time, so exactly one looks highlighted whatever was
        // highlighted before; the sliders swap both their background image and their own image. A
        // value outside 1 to 6 only logs and leaves the sprites as they were.
        switch (currentlySelected)
        {
            //Highlight resume, others normal
            case 1:
                resumeButton.image.sprite = resumeButton.spriteState.highlightedSprite;
                restartButton.image.sprite = restartNormal;
                controlsButton.image.sprite = controlsNormal;
                musicSliderBKG.sprite = musicSliderBKG_Normal;
                musicVolumeSlider.image.sprite = sliderNormal;
                sFXSliderBKG.sprite = sFXSliderBKG_Normal;
                sFXVolumeSlider.image.sprite = sliderNormal;
                exitButton.image.sprite = exitNormal;
                break;
            //Highlight restart, others normal
            case 2:
                resumeButton.image.sprite = resumeNormal;
                restartButton.image.sprite = restartButton.spriteState.highlightedSprite;
                controlsButton.image.sprite = controlsNormal;
                musicSliderBKG.sprite = musicSliderBKG_Normal;
                musicVolumeSlider.image.sprite = sliderNormal;
                sFXSliderBKG.sprite = sFXSliderBKG_Normal;
                sFXVolumeSlider.image.sprite = sliderNormal;
                exitButton.image.sprite = exitNormal;
                break;
            //Highlight controls, others normal
            case 3:
                resumeButton.image.sprite = resumeNormal;
                restartButton.image.sprite = restartNormal;
                controlsButton.image.sprite = controlsButton.spriteState.highlightedSprite;
                musicSliderBKG.sprite = musicSliderBKG_Normal;
                musicVolumeSlider.image.sprite = sliderNormal;
                sFXSliderBKG.sprite = sFXSliderBKG_Normal;
                sFXVolumeSlider.image.sprite = sliderNormal;
                exitButton.image.sprite = exitNormal;
                break;
            //Highlight music, others normal
            case 4:
                resumeButton.image.sprite = resumeNormal;
                restartButton.image.sprite = restartNormal;
                controlsButton.image.sprite = controlsNormal;
                musicSliderBKG.sprite = musicSliderBKG_Highlighted;
                musicVolumeSlider.image.sprite = musicVolumeSlider.spriteState.highlightedSprite;
                sFXSliderBKG.sprite = sFXSliderBKG_Normal;
                sFXVolumeSlider.image.sprite = sliderNormal;
                exitButton.image.sprite = exitNormal;
                break; 
            //Highlight sfx, others normal
            case 5:
                resumeButton.image.sprite = resumeNormal;
                restartButton.image.sprite = restartNormal;
                controlsButton.image.sprite = controlsNormal;
                musicSliderBKG.sprite = musicSliderBKG_Normal;
                musicVolumeSlider.image.sprite = sliderNormal;
                sFXSliderBKG.sprite = sFXSliderBKG_Highlighted;
                sFXVolumeSlider.image.sprite = sFXVolumeSlider.spriteState.highlightedSprite;
                exitButton.image.sprite = exitNormal;
                break;
            //Highlight exit, others normal
            case 6:
                resumeButton.image.sprite = resumeNormal;
                restartButton.image.sprite = restartNormal;
                controlsButton.image.sprite = controlsNormal;
                musicSliderBKG.sprite = musicSliderBKG_Normal;
                musicVolumeSlider.image.sprite = sliderNormal;
                sFXSliderBKG.sprite = sFXSliderBKG_Normal;
                sFXVolumeSlider.image.sprite = sliderNormal;
                exitButton.image.sprite = exitButton.spriteState.highlightedSprite;
                break;
            default:
                Debug.Log("ERROR in Change - CurrentlySelected");
                break;
        }
    }

    /// <summary>
    /// Only entries 4 and 5 change a volume, but the save at the end runs for any highlighted entry
    /// once the guard passes.
    /// </summary>
    private void VolumeDown()
    {
        if (!inControls && !isConfirming)
        {
            Debug.Log(currentlySelected + " and voldown");
            if (currentlySelected == 4)
            {
                // Update the music sfx by decreasing the slider by sliderChangeValue
                Mathf.Clamp(musicVolumeSlider.value -= sliderChangeValue, 0, 10);
                Debug.Log("MusicDown: " + Mathf.Clamp(musicMyFill.fillAmount - sliderChangeValue / 10, 0, 1));
                // Moves the fill by a tenth of the slider step so it tracks the 0-10 slider on a
                // 0-1 scale.
                Mathf.Clamp(musicMyFill.fillAmount -= sliderChangeValue / 10, 0, 1);
                // WaitForSeconds uses scaled time, so at a timeScale of 0 the press animation
                // would never end; SliderFinal drops it back to 0 afterwards.
                Time.timeScale = 0.1f;
                StartCoroutine(SliderPress(musicVolumeSlider));
                // Sent after the slider change, so Wwise receives the new level.
                AkSoundEngine.SetRTPCValue("MusicVolume", musicVolumeSlider.value);
            }
            if (currentlySelected == 5)
            {
                // Update the sound sfx by decreasing the slider by sliderChangeValue
                Mathf.Clamp(sFXVolumeSlider.value -= sliderChangeValue, 0, 10);
                Debug.Log("SFXDown: " + Mathf.Clamp(sFXMyFill.fillAmount - sliderChangeValue / 10, 0, 1));
                Mathf.Clamp(sFXMyFill.fillAmount -= sliderChangeValue / 10, 0, 1);
                Time.timeScale = 0.1f;
                StartCoroutine(SliderPress(sFXVolumeSlider));
                AkSoundEngine.SetRTPCValue("SFXVolume", sFXVolumeSlider.value);
            }

            // Saves both current slider values on every accepted press.
            game_controller.SaveOptions(musicVolumeSlider.value, sFXVolumeSlider.value);
        }
    }
    /// <summary>
    /// Mirrors VolumeDown with the step added, and also marks the slider as used.
    /// </summary>
    private void VolumeUp()
    {
        if (!inControls && !isConfirming)
        {
            Debug.Log(currentlySelected + " and volup");
            if (currentlySelected == 4)
            {
                isSliderUsed = true;
                //Update the music sfx by increasing the slider by sliderChangeValue
                Mathf.Clamp(musicVolumeSlider.value += sliderChangeValue, 0, 10);
                Debug.Log("MusicUp: " + Mathf.Clamp(musicMyFill.fillAmount + sliderChangeValue / 10, 0, 1));
                Mathf.Clamp(musicMyFill.fillAmount += sliderChangeValue / 10, 0, 1);
                Time.timeScale = 0.1f;
                StartCoroutine(SliderPress(musicVolumeSlider));
                AkSoundEngine.SetRTPCValue("MusicVolume", musicVolumeSlider.value);
            }
            if (currentlySelected == 5)
            {
                isSliderUsed = true;
                //Update the sound sfx by increasing the slider by sliderChangeValue
                Mathf.Clamp(sFXVolumeSlider.value += sliderChangeValue, 0, 10);
                Debug.Log("SFXUp: " + Mathf.Clamp(sFXMyFill.fillAmount + sliderChangeValue / 10, 0, 1));
                Mathf.Clamp(sFXMyFill.fillAmount += sliderChangeValue / 10, 0, 1);
                Time.timeScale = 0.1f;
                StartCoroutine(SliderPress(sFXVolumeSlider));
                AkSoundEngine.SetRTPCValue("SFXVolume", sFXVolumeSlider.value);
            }

            game_controller.SaveOptions(musicVolumeSlider.value, sFXVolumeSlider.value);
        }
        

    }

    /// <summary>
    /// Only starts the press animation; the real effect happens later in ButtonAction, which reads
    /// the same flags and currentlySelected once the wait ends.
    /// </summary>
    private void Select()
    {
        // if in the controls GameObject, close it
        if (inControls)
        {
            // In the controls panel, Enter always presses Close, whatever entry is highlighted
            // underneath.
            Debug.Log("Closed Controls");
            clickSound.Post(gameObject);

            Time.timeScale = 0.1f;
            StartCoroutine(ButtonPress(closeButton));
        }
        else
        {
            // If we selected yes on a confirm gameobject
            if (isConfirming)
            {
                // we pressed y
                if (isYes)
                {
                    // for restart
                    if (currentlySelected == 2)
                    {
                        Debug.Log("Clicked Yes To Restart");
                        clickSound.Post(gameObject);

                        Time.timeScale = 0.1f;
                        StartCoroutine(ButtonPress(yesButton));
                    }
                    // for exit
                    else if (currentlySelected == 6)
                    {
                        Debug.Log("Clicked Yes To Exit");
                        clickSound.Post(gameObject);

                        Time.timeScale = 0.1f;
                        StartCoroutine(ButtonPress(yesButton));
                    }
                }
                else
                {
                    Debug.Log("Clicked No");
                    clickSound.Post(gameObject);

                    Time.timeScale = 0.1f;
                    StartCoroutine(ButtonPress(noButton));

                }
            }
            // We aren't confirming an item
            else
            {
                switch (currentlySelected)
                {
                    // resume button
                    case 1:
                        Debug.Log("Clicked Resume");
                        clickSound.Post(gameObject);
                        Time.timeScale = 0.1f;
                        StartCoroutine(ButtonPress(resumeButton));
                        break;
                    // restart button
                    case 2:
                        Debug.Log("Clicked Restart");
                        clickSound.Post(gameObject);
                        Time.timeScale = 0.1f;
                        StartCoroutine(ButtonPress(restartButton));
                        break;
                    // controls button
                    case 3:
                        Debug.Log("Clicked Controls");
                        clickSound.Post(gameObject);
                        Time.timeScale = 0.1f;
                        StartCoroutine(ButtonPress(controlsButton));
                        break;
                    //Music Volume Slider
                    case 4:
                        Debug.Log("Clicked MusicVol");
                        break;
                    //SFX Volume Slider
                    case 5:
                        Debug.Log("Clicked SFXVol");
                        break;
                    //Exit Button
                    case 6:
                        Debug.Log("Clicked Quit");
                        clickSound.Post(gameObject);

                        Time.timeScale = 0.1f;
                        StartCoroutine(ButtonPress(exitButton));
                        break;
                    default:
                        Debug.Log("ERROR in Change - CurrentlySelected");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Sets both sliders and pushes them to Wwise, but leaves the fill images and the saved options
    /// untouched.
    /// </summary>
    public void SetVolumes(float music, float sfx)
    {
        musicVolumeSlider.value = music;
        AkSoundEngine.SetRTPCValue("MusicVolume", musicVolumeSlider.value);

        sFXVolumeSlider.value = sfx;
        AkSoundEngine.SetRTPCValue("SFXVolume", sFXVolumeSlider.value);
    }

    /// <summary>
    /// Disabling the whole Menu map for the wait blocks navigation, volume and a second Enter until
    /// the action below has run.
    /// </summary>
    IEnumerator ButtonPress(Button currentButton)
    {
        currentButton.image.sprite = currentButton.spriteState.pressedSprite;
        // Menu keys wait for the pressed button, so its own action is the one that runs.
        input.Menu.Disable();
        // At a timeScale of 0.1 this lasts ten times selectTime in real seconds.
        yield return new WaitForSeconds(selectTime);
        input.Menu.Enable();
        // Restores the highlight before ButtonAction, which may then repaint the buttons, for
        // example yes and no.
        currentButton.image.sprite = currentButton.spriteState.highlightedSprite;
        ButtonAction();
        
    }

    private void ButtonAction()
    {
        // Pausing first leaves every branch paused, except restart and exit. Those set the scale
        // back to 1 before loading, because Time.timeScale carries over into the new scene.
        Time.timeScale = 0;
        // If we're in the controls menu, close it
        if (inControls)
        {
            // Closing the panel also stops Update from switching the controller and keyboard
            // layouts.
            controlsGO.SetActive(false);
            inControls = false;
        }
        // If we're confirming something
        else if (isConfirming) 
        {
            // We're confirming yes
            if (isYes)
            {
                // Restart Button
                if (currentlySelected == 2)
                {
                    Time.timeScale = 1;
                    // Reset_All is posted before the scene load starts.
                    AkSoundEngine.PostEvent("Reset_All", gameObject);
                    confirmationGO.SetActive(false);
                    // Reload the current level scene
                    SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                }
                // Exit Button
                else if (currentlySelected == 6)
                {
                    Time.timeScale = 1;
                    AkSoundEngine.PostEvent("Reset_All", gameObject);
                    confirmationGO.SetActive(false);
                    SceneManager.LoadScene("LevelSelect");
                }
            }
            else
            {
                // currentlySelected is still 2 or 6, so the main list keeps its highlight on the
                // entry that opened the panel.
                confirmationGO.SetActive(false);
                isConfirming = false;
            }
        }
        // No confirmation needed
        else
        {
            switch(currentlySelected)
            {
                // resume button
                case 1:
                    playerController.TogglePause();
                    break;
                // restart button
                case 2:
                    // The confirmation opens with No highlighted, so an immediate second Enter
                    // closes it without restarting.
                    isConfirming = true;
                    confirmationGO.SetActive(true);

                    isYes = false;
                    yesButton.image.sprite = yesNormal;
                    noButton.image.sprite = noButton.spriteState.highlightedSprite;
                    break;
                // controls button
                case 3:
                    controlsGO.SetActive(true);
                    closeButton.image.sprite = closeButton.spriteState.highlightedSprite;
                    inControls = true;
                    break;
                // exit button
                case 6:
                    // Same setup as restart; currentlySelected stays 6 so a Yes here loads
                    // LevelSelect.
                    isConfirming = true;
                    confirmationGO.SetActive(true);

                    isYes = false;
                    yesButton.image.sprite = yesNormal;
                    noButton.image.sprite = noButton.spriteState.highlightedSprite;
                    break;
                //Music Volume Slider
                case 4:
                    break;
                //SFX Volume Slider
                case 5:
                    break;
                default:
                    Debug.Log("ERROR in Delay - CurrentlySelected");
                    break;
            }
        }
    }

    IEnumerator SliderPress(Slider currentSlider)
    {
        // Shorter than a button press: a third of selectTime, e.g. 0.05 gives about 0.17 s of real
        // time at a timeScale of 0.1.
        currentSlider.image.sprite = currentSlider.spriteState.pressedSprite;
        yield return new WaitForSeconds(selectTime / 3);
        currentSlider.image.sprite = currentSlider.spriteState.highlightedSprite;
        // Skips re-pausing while a button press is still waiting, since that press sets the time
        // scale itself.
        SliderFinal();
    }

    private void SliderFinal()
    {
        // A button press still waiting keeps its slowed time; ButtonAction pauses again after it.
        if (input.Menu.Enter.enabled)
        {
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Both maps belong to this script's own input instance: the menu listens while shown, and its
    /// Player map is switched off.
    /// </summary>
    void OnEnable()
    {
        if (toggledStart)
        {
            AkSoundEngine.PostEvent("Pause_Game", gameObject);
        }

        input.Menu.Enable();
        // Disable player controls
        input.Player.Disable();
    }

    /// <summary>
    /// Reverses OnEnable: menu input stops and the Player map of this instance is re-enabled.
    /// </summary>
    void OnDisable()
    {
        if (toggledStart)
        {
            AkSoundEngine.PostEvent("Resume_Game", gameObject);
        }

        input.Menu.Disable();
        // Re-enable player controls
        input.Player.Enable();
    }
}
