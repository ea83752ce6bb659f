/*
 * Shows on-screen key prompts that teach picking up and rotating a mirror. A Ctrl prompt is shown
 * first. When the pickup action fires with the Player-tagged object within 0.5 units and the
 * PlayerController check passes, that prompt is swapped for Q and E prompts. Each rotate press
 * then shows that key's pressed sprite and hides the prompt 0.2 seconds later. Every frame, Update
 * picks keyboard or gamepad art depending on whether a gamepad is connected, except for a prompt
 * that has already been pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class MirrorHelpController : MonoBehaviour
{
    PlayerInput input;

    public AK.Wwise.Event clickSound;

    /// <summary>
    /// Once set, these flags stay true, so Update stops refreshing that prompt and its pressed
    /// sprite is not overwritten before it hides.
    /// </summary>
    bool E_pressed = false;
    bool Q_pressed = false;

    public Sprite q;
    public Sprite e;
    public Sprite ctrl;
    public Sprite qController;
    public Sprite eController;
    public Sprite ctrlController;
    public Sprite qDown;
    public Sprite eDown;
    public Sprite qDownController;
    public Sprite eDownController;

    public GameObject rotateParent;

    public SpriteRenderer Q_Renderer;
    public SpriteRenderer E_Renderer;
    public SpriteRenderer Ctrl_Renderer;

    bool switchingStates = false;
    /// <summary>
    /// Never reset, so the Ctrl-to-Q/E swap happens at most once per component lifetime.
    /// </summary>
    bool pickedUp = false;

    void Awake()
    {
        input = new PlayerInput();
        input.Player.RotateMirror.started += ctx => MirrorRotated(ctx.ReadValue<float>());
        input.Player.Pickup.started += ctx => MirrorPickedUp();
    }

    // Start is called before the first frame update
    void Start()
    {
        E_Renderer.gameObject.SetActive(false);
        // Q and E stay hidden until the first pickup, leaving only the Ctrl prompt visible.
        Q_Renderer.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Gamepad.current == null)
        {
            Ctrl_Renderer.sprite = ctrl;
        } 
        else
        {
            Ctrl_Renderer.sprite = ctrlController;
        }

        if (!E_pressed)
        {
            if (Gamepad.current == null)
            {
                E_Renderer.sprite = e;
            } 
            else
            {
                E_Renderer.sprite = eController;
            }
        }
        
        if (!Q_pressed)
        {
            if (Gamepad.current == null)
            {
                Q_Renderer.sprite = q;
            }
            else
            {
                Q_Renderer.sprite = qController;
            }
        }
    }

    void MirrorPickedUp()
    {
        Debug.Log("Picked up is: " + pickedUp.ToString());
        PlayerController pc = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        if (!pickedUp && Vector3.Distance(GameObject.FindGameObjectWithTag("Player").transform.position, transform.position) < 0.5f)
        {
            if ((pc.active_item != pc.can) || pc.can == false)
            {
                pickedUp = true;
                // activeInHierarchy is false when the prompt or any parent is inactive, so no
                // click plays while it is hidden.
                if (Ctrl_Renderer.gameObject.activeInHierarchy)
                {
                    clickSound.Post(gameObject);
                }
                E_Renderer.gameObject.SetActive(true);
                Q_Renderer.gameObject.SetActive(true);
                Ctrl_Renderer.gameObject.SetActive(false);
            }
            
        }
    }

    void MirrorRotated(float direction)
    {
        if (pickedUp)
        {
            // Exact comparison: only a reading of -1 counts as Q, and every other value, such as
            // 1, counts as E.
            if (direction == -1f)
            {
                PressedQ();
            }
            else
            {
                PressedE();
            }
        }
    }

    void PressedE()
    {
        if (E_Renderer.gameObject.activeInHierarchy)
        {
            clickSound.Post(gameObject);
        }
        E_pressed = true;
        // The current sprite shows which device's art was on screen: the keyboard E sprite leads
        // to the keyboard pressed art, anything else to the gamepad one.
        if (E_Renderer.sprite == e)
        {
            E_Renderer.sprite = eDown;
        } 
        else
        {
            E_Renderer.sprite = eDownController;
        }
        StartCoroutine(EDisappear());
    }

    void PressedQ()
    {
        if (Q_Renderer.gameObject.activeInHierarchy)
        {
            clickSound.Post(gameObject);
        }
        Q_pressed = true;
        if (Q_Renderer.sprite ==  q)
        {
            Q_Renderer.sprite = qDown;
        }
        else
        {
            Q_Renderer.sprite = qDownController;
        }
        
        StartCoroutine(QDisappear());
    }

    IEnumerator EDisappear()
    {
        yield return new WaitForSeconds(0.2f);
        E_Renderer.gameObject.SetActive(false);
    }

    IEnumerator QDisappear()
    {
        yield return new WaitForSeconds(0.2f);
        Q_Renderer.gameObject.SetActive(false);
    }

    public void EnableHelp()
    {
        rotateParent.SetActive(true);
    }

    public void DisableHelp()
    {
        rotateParent.SetActive(false);
    }

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so input already exists here; only its
    /// Player map is turned on.
    /// </summary>
    void OnEnable()
    {
        input.Player.Enable();
    }

    void OnDisable()
    {
        input.Player.Disable();
    }
}
