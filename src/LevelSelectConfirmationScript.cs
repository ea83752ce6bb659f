/*
 * Runs a two-choice yes/no dialog on the level select screen while the game is paused. Enabling it
 * freezes time, preselects No and turns on its own input. Up and Down cycle the choice. Enter
 * plays a click, shows the pressed sprite for the level select's selectTime and then reports the
 * answer through SkinUnlocked on the LevelSelectScript found on the Player-tagged object. The
 * pause toggle answers No at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class LevelSelectConfirmationScript : MonoBehaviour
{
    PlayerInput input;
    public AK.Wwise.Event changeSelectionSound;
    public AK.Wwise.Event clickSound;
    LevelSelectScript levelSelectScript;
    Button yesButton;
    Button noButton;
    /// <summary>
    /// Only 1 (Yes) and 2 (No) are valid; the starting 0 is replaced in OnEnable before any input
    /// is enabled.
    /// </summary>
    int currentlySelected = 0;

    void Awake()
    {
        input = new PlayerInput();
        input.Menu.Up.started += ctx => Previous();
        input.Menu.Down.started += ctx => Next();
        input.Menu.Enter.started += ctx => Select();
        input.Player.PauseToggle.started += ctx => ExitConfirmation();
        // Buttons are matched by their GameObject names, so a renamed YesButton or NoButton leaves
        // its field unset.
        levelSelectScript = GameObject.FindGameObjectWithTag("Player").GetComponent<LevelSelectScript>();
        foreach (var button in GetComponentsInChildren<Button>())
        {
            if (button.gameObject.name == "YesButton")
            {
                yesButton = button;
            }
            else if (button.gameObject.name == "NoButton")
            {
                noButton = button;
            }
        }

    }

    void Previous()
    {
        currentlySelected -= 1;
        // Wraps downward: from 1 it goes to 0 and then back up to 2; from 2 it goes to 1.
        if (currentlySelected < 1)
        {
            currentlySelected += 2;
        }
        UpdateSelection();
    }
    void Next()
    {
        currentlySelected += 1;
        // Wraps upward: from 2 it goes to 3 and then down to 1.
        if (currentlySelected > 2)
        {
            currentlySelected -= 2;
        }
        UpdateSelection();
    }
    void Select()
    {
        switch (currentlySelected)
        {
            case (1):
                clickSound.Post(gameObject);
                // Time is unfrozen first because the WaitForSeconds in ButtonPress runs on scaled
                // time and would never end at timeScale 0.
                Time.timeScale = 1.0f;
                StartCoroutine(ButtonPress(yesButton));
                break;
            case (2):
                clickSound.Post(gameObject);
                Time.timeScale = 1.0f;
                StartCoroutine(ButtonPress(noButton));
                break;
            default:
                Debug.Log("Confirmation Error");
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
    }

    void ExitConfirmation()
    {
        // Declines straight away, with no pressed-sprite delay and without touching
        // inConfirmation.
        levelSelectScript.SkinUnlocked(false);
    }
    IEnumerator ButtonPress(Button currentButton)
    {
        // Menu keys wait for the pressed button, so its own choice is the one carried out.
        input.Menu.Disable();
        currentButton.image.sprite = currentButton.spriteState.pressedSprite;
        yield return new WaitForSeconds(levelSelectScript.selectTime);
        currentButton.image.sprite = currentButton.spriteState.selectedSprite;
        ButtonAction();
    }

    void ButtonAction()
    {
        Time.timeScale = 1.0f;
        switch (currentlySelected)
        {
            case (1):
                levelSelectScript.SkinUnlocked(true);
                levelSelectScript.inConfirmation = false;
                break;
            case (2):
                levelSelectScript.SkinUnlocked(false);
                levelSelectScript.inConfirmation = false;
                break;
            default:
                Debug.Log("Confirmation Error");
                break;
        }
    }

    void UpdateSelection()
    {
        switch (currentlySelected)
        {
            case (1):
                yesButton.gameObject.GetComponent<Image>().sprite = yesButton.spriteState.highlightedSprite;
                noButton.gameObject.GetComponent<Image>().sprite = noButton.spriteState.selectedSprite;
                break;
            case (2):
                yesButton.gameObject.GetComponent<Image>().sprite = yesButton.spriteState.selectedSprite;
                noButton.gameObject.GetComponent<Image>().sprite = noButton.spriteState.highlightedSprite;
                break;
            default:
                Debug.Log("Can't update CurrentlySelected");
                break;
        }
    }

    void OnEnable()
    {
        // Each opening starts on No (2) and highlights it; time stays stopped until Select or
        // OnDisable sets it back to 1.
        currentlySelected = 2;
        UpdateSelection();
        Time.timeScale = 0.0f;
        input.Enable();
    }

    void OnDisable()
    {
        Time.timeScale = 1.0f;
        // Disables the whole input set, including the Menu map that ButtonPress may already have
        // turned off.
        input.Disable();
    }
}
