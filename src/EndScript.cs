/*
 * Runs the end-of-level menu, with three buttons walked by the Menu input actions: 1 is Return to
 * level select, 2 is Restart and 3 is Next. Next can only be reached when the score or high score
 * is at least 0.5, when there are no more levels, or when a tutorial is completed. Left and Right
 * change currentlySelected and redraw the sprites through UpdateSelection. Enter runs Select,
 * which starts ButtonPress; after a pause that calls ButtonAction, which either starts the
 * FadeDelay scene load or opens and closes the MoreInfo panel. The canInput flag gates every step
 * and stays false until DelayAppear runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class EndScript : MonoBehaviour
{
    public AK.Wwise.Event clickSound;
    public AK.Wwise.Event changeSelectionSound;

    public Button returnButton;
    public Button restartButton;
    public Button nextButton;


    /// <summary>
    /// Unselected sprites; the selected, pressed and disabled looks are read from each Button's
    /// spriteState instead.
    /// </summary>
    public Sprite returnNormal;
    public Sprite restartNormal;
    public Sprite nextNormal;

    /// <summary>
    /// Scaled seconds for which ButtonPress shows the pressed sprite. Select first drops
    /// Time.timeScale to 0.1, so the real wait is ten times this: 0.2 gives 2 real seconds.
    /// </summary>
    public float selectTime;

    public bool tutorial;
    public bool finalLevel;
    /// <summary>
    /// When false, Next is always reachable and opens the MoreInfo panel instead of loading a
    /// scene.
    /// </summary>
    public bool moreLevels = true;
    /// <summary>
    /// Compared against 0.5 throughout; at or above it the Next button is unlocked.
    /// </summary>
    [HideInInspector]
    public float score;
    [HideInInspector]
    public float highScore;

    /// <summary>
    /// Looked up only when moreLevels is false. Every use sits behind inMoreInfo, which is only set
    /// on that same path.
    /// </summary>
    GameObject moreInfoGO;

    private PlayerInput input;
    private Vector2 input_direction;

    /// <summary>
    /// 1 = return, 2 = restart, 3 = next. The wrapping in PreviousSelection and NextSelection keeps
    /// it in 1..3, with 0 and 4 only as in-between values inside those methods.
    /// </summary>
    private int currentlySelected;

    /// <summary>
    /// Starts false, so Menu presses do nothing until DelayAppear opens it; ButtonPress and
    /// FadeDelay close it again.
    /// </summary>
    private bool canInput;
    /// <summary>
    /// True while the MoreInfo panel is shown. Left and Right are ignored then, and Enter only
    /// closes the panel.
    /// </summary>
    private bool inMoreInfo;

    /// <summary>
    /// Instantiated just before MainMenu is loaded from the Next path.
    /// </summary>
    public GameObject tracer2Prefab;

    /// <summary>
    /// Unity finds only active objects by tag, so the MoreInfo object must be active when this
    /// runs.
    /// </summary>
    private void Awake()
    {
        if (!moreLevels)
        {
            moreInfoGO = GameObject.FindGameObjectWithTag("MoreInfo");
        }

        // Created here because OnEnable, which enables the Menu map, runs right after Awake and
        // needs this instance.
        input = new PlayerInput();
        // Handlers fire on started, so holding a direction moves the selection once per press.
        input.Menu.Left.started += ctx => PreviousSelection();
        input.Menu.Enter.started += ctx => Select();
        input.Menu.Right.started += ctx => NextSelection();
    }

    // Start is called before the first frame update
    void Start()
    {
        // Stops any gamepad rumble still running from play.
        if (Gamepad.current != null)
            Gamepad.current.SetMotorSpeeds(0.0f, 0.0f);

        AkSoundEngine.PostEvent("Pause_Game", this.gameObject);

        // Tutorial and last-level screens open input at once. Otherwise canInput stays false and
        // the buttons stay untouched until DelayAppear is called.
        if (!moreLevels || tutorial)
        {
            DelayAppear();
        }
    }

    public void DelayAppear()
    {
        // Preselects Next (3) when this test allows it, else Restart (2). This test reads score
        // but not highScore.
        if (score >= 0.5 || !moreLevels || (tutorial && TutorialCompleted()))
        {
            currentlySelected = 3;
        }
        else
        {
            currentlySelected = 2;
        }
        restartButton.gameObject.SetActive(true);
        returnButton.gameObject.SetActive(true);
        nextButton.gameObject.SetActive(true);

        UpdateSelection();

        // Input opens only after the index and sprites are set, so the first press acts on a valid
        // selection.
        canInput = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator DelayInputAcceptance()
    {
        yield return new WaitForSecondsRealtime(1);

        canInput = true;
    }

    /// <summary>
    /// Needs an active object tagged Tutorial that carries a TutorialController. It is only reached
    /// when tutorial is true, because each caller's condition checks tutorial first or sits in the
    /// tutorial branch.
    /// </summary>
    private bool TutorialCompleted()
    {
        return GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialController>().tutorialCompleted();
    }

    private void PreviousSelection()
    {

        if (canInput && !inMoreInfo)
        {
            changeSelectionSound.Post(this.gameObject);
            // Moving left from Return gives 0, which wraps to Next (3) when Next is unlocked and
            // to Restart (2) when it is not. For example, with score 0.3, highScore 0.2 and
            // moreLevels true, 1 goes to 0 and then to 2.
            currentlySelected--;

            if (currentlySelected == 0)
            {
                if (score >= .5 || highScore >= .5 || !moreLevels || (tutorial && TutorialCompleted()))  //end level ui
                {
                    currentlySelected += 3;
                }
                else
                {
                    currentlySelected += 2;
                }
            }

            UpdateSelection();
        }
    }

    private void NextSelection()
    {
        if (canInput && !inMoreInfo)
        {
            changeSelectionSound.Post(this.gameObject);
            currentlySelected++;

            if (!tutorial)
            {
                // From Next, the step to 4 wraps back to Return (1) when Next is unlocked.
                if (currentlySelected == 4)
                {
                    if (score >= .5 || highScore >= .5 || !moreLevels) //end level ui
                    {
                        currentlySelected -= 3;
                    }
                }
                // With Next locked, the step from Restart lands on 3 and is folded back by 2 to
                // Return. For example, with score 0.3 and highScore 0.2, 2 goes to 3 and then to
                // 1.
                if (currentlySelected == 3 && score < .5 && highScore < .5 && moreLevels) //no medal ui
                {
                    currentlySelected -= 2;
                }
            }
            else
            {
                // Tutorial branch: 4 always wraps to 1, and 3 is skipped back to 1 until the
                // tutorial is completed. Score and highScore are not read here.
                if (currentlySelected == 4)
                {                  
                    currentlySelected -= 3;
                }
                else if(!TutorialCompleted() && currentlySelected == 3)
                {
                    currentlySelected -= 2;
                }
            }

            UpdateSelection();
        }
    }

    /// <summary>
    /// Redraws all three buttons from currentlySelected. Next shows its disabled sprite while
    /// locked, unless it is itself the selected button.
    /// </summary>
    private void UpdateSelection()
    {
        switch (currentlySelected)
        {
            case 1:
                {
                    returnButton.image.sprite = returnButton.spriteState.selectedSprite;
                    restartButton.image.sprite = restartNormal;

                    if (score >= .5 || highScore >= .5 || !moreLevels || (tutorial && TutorialCompleted()))  //validate tutorial
                    {
                        nextButton.image.sprite = nextNormal;
                    }
                    else
                    {
                        nextButton.image.sprite = nextButton.spriteState.disabledSprite;
                    }
                    break;
                }
            case 2:
                {
                    returnButton.image.sprite = returnNormal;
                    restartButton.image.sprite = restartButton.spriteState.selectedSprite;

                    if (score >= .5 || highScore >= .5 || !moreLevels || (tutorial && TutorialCompleted()))  //validate tutorial
                    {
                        nextButton.image.sprite = nextNormal;
                    }
                    else
                    {
                        nextButton.image.sprite = nextButton.spriteState.disabledSprite;
                    }
                    break;
                }
            case 3:
                {
                    returnButton.image.sprite = returnNormal;
                    restartButton.image.sprite = restartNormal;
                    nextButton.image.sprite = nextButton.spriteState.selectedSprite;
                    break;
                }
            default:
                {
                    // Reached only for values outside 1..3; the sprites are left as they were.
                    Debug.Log("ERROR in Change - CurrentlySelected");
                    Debug.Log(currentlySelected);
                    break;
                }
        }
    }

    /// <summary>
    /// Input is closed while a press is playing and while a fade runs, so one press acts once.
    /// </summary>
    private void Select()
    {
        if (canInput)
        {
            // With the panel open, Enter presses the first Button found under the panel, whatever
            // currentlySelected holds.
            if (inMoreInfo)
            {
                Debug.Log("Clicked Return");
                clickSound.Post(this.gameObject);
                // Time is slowed rather than left at zero because ButtonPress waits with scaled
                // WaitForSeconds, which never finishes at timeScale 0. The panel path sets
                // timeScale to 0.
                Time.timeScale = .1f;
                StartCoroutine(ButtonPress(moreInfoGO.GetComponentInChildren<Button>()));
            }

            else
            {
                switch (currentlySelected)
                {
                    case 1:
                        {
                            Debug.Log("Clicked Return");
                            clickSound.Post(this.gameObject);

                            Time.timeScale = 0.1f;
                            StartCoroutine(ButtonPress(returnButton));

                            break;
                        }
                    case 2:
                        {
                            clickSound.Post(this.gameObject);
                            Time.timeScale = 0.1f;
                            StartCoroutine(ButtonPress(restartButton));
                            break;
                        }
                    case 3:
                        {
                            clickSound.Post(this.gameObject);
                            Time.timeScale = 0.1f;
                            StartCoroutine(ButtonPress(nextButton));
                            break;
                        }
                    default:
                        {
                            Debug.Log("ERROR in Select - CurrentlySelected");
                            break;
                        }
                }
            }
        }
    }

    /// <summary>
    /// Shows the pressed sprite for selectTime of scaled time, then restores the selected sprite
    /// and runs ButtonAction. canInput is reopened before ButtonAction, and FadeDelay may close it
    /// again.
    /// </summary>
    private IEnumerator ButtonPress(Button currentButton)
    {
        canInput = false;
        currentButton.image.sprite = currentButton.spriteState.pressedSprite;
        yield return new WaitForSeconds(selectTime);
        canInput = true;
        currentButton.image.sprite = currentButton.spriteState.selectedSprite;
        ButtonAction();
    }

    private void ButtonAction()
    {
        if (inMoreInfo)
        {
            // Closing the panel returns time to 0, the value it held while the panel was open.
            Time.timeScale = 0f;
            moreInfoGO.SetActive(false);
            inMoreInfo = false;
        }
        else
        {
            // Normal speed is restored before any fade, so FadeDelay's scaled wait runs at its
            // real length.
            Time.timeScale = 1f;

            switch (currentlySelected)
            {
                case 1:
                    {
                        Debug.Log("Clicked Return");
                        StartCoroutine(FadeDelay());
                        break;
                    }
                case 2:
                    {
                        Debug.Log("Clicked Restart");
                        StartCoroutine(FadeDelay());
                        break;
                    }
                case 3:
                    {
                        Debug.Log("Clicked Next");

                        if (moreLevels)
                        {
                            StartCoroutine(FadeDelay());
                        }
                        else
                        {
                            // Without further levels, Next opens the info panel and freezes time.
                            // The following Enter then goes through Select's inMoreInfo branch.
                            inMoreInfo = true;
                            Time.timeScale = 0f;
                            moreInfoGO.SetActive(true);
                        }
                        break;
                    }
                default:
                    {
                        Debug.Log("ERROR in Select - CurrentlySelected");
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Sets the FadingOut trigger on the FadeUI object's Animator and waits the length of its layer
    /// 0 state, read right after the trigger is set. It then posts Reset_All and loads the scene
    /// for currentlySelected. Without a FadeUI object it only logs and loads nothing.
    /// </summary>
    private IEnumerator FadeDelay()
    {
        // Input stays open only when there is no fade to wait for.
        canInput = GameObject.FindGameObjectWithTag("FadeUI") == null;
        switch (currentlySelected)
        {
            case 1:
                {
                    if (GameObject.FindGameObjectWithTag("FadeUI") != null)
                    {
                        GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>().SetTrigger("FadingOut");
                        yield return new WaitForSeconds(GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

                        AkSoundEngine.PostEvent("Reset_All", this.gameObject);
                        SceneManager.LoadScene("LevelSelect");
                    }
                    else
                    {
                        Debug.Log("FadeUI Not Found + Return");
                        yield return null;
                    }
                    break;
                }
            case 2:
                {
                    if (GameObject.FindGameObjectWithTag("FadeUI") != null)
                    {
                        GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>().SetTrigger("FadingOut");
                        yield return new WaitForSeconds(GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
                        
                        AkSoundEngine.PostEvent("Reset_All", this.gameObject);
                        // Restart reloads the active scene by its name.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    else
                    {
                        Debug.Log("FadeUI Not Found + Restart");
                        yield return null;
                    }
                    break;
                }
            case 3:
                {
                    if (GameObject.FindGameObjectWithTag("FadeUI") != null)
                    {
                        GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>().SetTrigger("FadingOut");
                        yield return new WaitForSeconds(GameObject.FindGameObjectWithTag("FadeUI").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);

                        AkSoundEngine.PostEvent("Reset_All", this.gameObject);
                        // Scene names must be Level followed by digits. Substring(5) drops the
                        // first five characters, so Level12 gives 12 and next_scene_index 13. A
                        // shorter name or a non-numeric rest makes Substring or int.Parse throw.
                        string s = SceneManager.GetActiveScene().name.Substring(5);
                        Time.timeScale = 1.0f;

                        int next_scene_index = int.Parse(s)+1;

                        // && binds tighter than ||, so this reads as: (score or highScore at least
                        // 0.5, and moreLevels) or a completed tutorial. Failing both sends the
                        // player to MainMenu.
                        if ((score >= .5 || highScore >= .5) && moreLevels || (tutorial && TutorialCompleted()))  //end level ui
                        {
                            if(!finalLevel)
                            {
                                string next_level = ("Level" + next_scene_index);
                                // A true result means CheckForNextArea has already loaded
                                // LevelSelect, so the next level is not loaded.
                                if (CheckForNextArea(next_level, next_scene_index) == false)
                                {
                                    SceneManager.LoadScene(next_level);
                                }
                                
                            }
                            else
                            {
                                Debug.Log("FinalLevel");
                                Instantiate(tracer2Prefab);
                                SceneManager.LoadScene("MainMenu");
                            }
                        }
                        else
                        {
                            Debug.Log("FinalLevel");
                            Instantiate(tracer2Prefab);
                            SceneManager.LoadScene("MainMenu");
                        }
                    }
                    else
                    {
                        Debug.Log("FadeUI Not Found + Next");
                        yield return null;
                    }
                    break;
                }
            default:
                Debug.Log("Error with Fade");
                break;
        }
    }

    /// <summary>
    /// Returns true and loads LevelSelect when next_level is Level5, Level9, Level13 or Level17 and
    /// the GameController's levels entry at next_scene_index - 1 has a score below 0.5; for
    /// example, Level9 reads levels[8]. Every other name returns false without loading. It needs an
    /// active object tagged GameController.
    /// </summary>
    private bool CheckForNextArea(string next_level, int next_scene_index)
    {
        bool isLocked = false;
        Debug.Log("Checking for next area");
        Debug.Log("Next level: " + next_level);
        Debug.Log("Next level index" + next_scene_index);

        
        switch(next_level)
        {
            case "Level5":
                Debug.Log("Next level score: " + GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score);
                if (GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score < .5)
                {
                    isLocked = true;
                    SceneManager.LoadScene("LevelSelect");
                }
                    break;
            case "Level9":
                Debug.Log("Next level score: " + GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score);
                if (GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score < .5)
                {
                    isLocked = true;
                    SceneManager.LoadScene("LevelSelect");
                }
                    break;
            case "Level13":
                Debug.Log("Next level score: " + GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score);
                if (GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score < .5)
                {
                    isLocked = true;
                    SceneManager.LoadScene("LevelSelect");
                }
                    break;
            case "Level17":
                Debug.Log("Next level score: " + GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score);
                if (GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().levels[next_scene_index - 1].score < .5)
                {
                    isLocked = true;
                    SceneManager.LoadScene("LevelSelect");
                }
                    break;
            default:
                break;
        }
        return isLocked;
    }

    /// <summary>
    /// While this menu is enabled, the Menu map drives it and the Player map is off; disabling
    /// reverses both.
    /// </summary>
    private void OnEnable()
    {
        input.Menu.Enable();
        input.Player.Disable();
    }

    private void OnDisable()
    {
        input.Menu.Disable();
        input.Player.Enable();
    }
}
