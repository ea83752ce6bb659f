/*
 * Drives a fan that points in one of eight directions and, when switched on, pushes the first
 * object its ray meets. fan_angle (1 to 8, clockwise from up) selects the animator facing through
 * RotateSprite, the ray through GetDirection and the wind visual through winds[fan_angle - 1].
 * Toggle turns the fan on with CastBeam plus ActivationTimer, which holds active true for
 * activation_duration seconds and then shuts the fan off. Switching off, being picked up or being
 * rotated while on stops that timer with StopAllCoroutines before resetting. The ray is cast once
 * per activation, not every frame.
 */
using System.Collections;
using UnityEngine;

public class FanController : MonoBehaviour
{
    private int fan_angle;      //1 = up, 2 = up&right, 3 = right, 4 = right&down, 5 = down, 6 = down&left, 7 = left, 8 = left&up
    public float fan_distance = 10f;
    public float activation_duration = 5f;
    /// <summary>
    /// Indexed by fan_angle - 1 and cleared by loops of eight, so it needs at least eight entries,
    /// one wind visual per direction.
    /// </summary>
    public GameObject[] winds;
    private SpriteRenderer sprite_renderer;
    private Animator anim;
    /// <summary>
    /// Layers the fan's ray can hit.
    /// </summary>
    public LayerMask mask;

    /// <summary>
    /// Set true by ActivationTimer and cleared when that timer ends or the fan is shut down.
    /// </summary>
    private bool active;

    // Start is called before the first frame update
    void Start()
    {
        sprite_renderer = GetComponent<SpriteRenderer>();
        // Starts facing down (5), matching the IsFacingDown bool set below.
        fan_angle = 5;

        foreach (var wind in winds)
        {
            wind.SetActive(false);
        }

        anim = GetComponent<Animator>();
        if (anim == null)
        {
            Debug.Log("Fan Anim not found");
        }
        anim.SetBool("IsFacingDown", true);
    }

    //turns fan on if off, off if on
    public void Toggle()
    {
        if (active)
        {
            // Stops the running ActivationTimer so that its delayed switch-off cannot fire later.
            StopAllCoroutines();
            AkSoundEngine.PostEvent("Fan_String_Pull", gameObject);
            AkSoundEngine.PostEvent("Fan_Off", gameObject);
            active = false;
            for (int i = 0; i < 8; i++)
            {
                winds[i].SetActive(false);
            }

            anim.SetBool("FanOn", false);
        }
        else
        {
            // CastBeam runs before the timer, so the push uses the current direction.
            // StartCoroutine runs the timer up to its first yield at once, so active is already
            // true when Toggle returns.
            CastBeam();
            AkSoundEngine.PostEvent("Fan_String_Pull", gameObject);
            StartCoroutine(ActivationTimer());
            anim.SetBool("FanOn", true);
        }
    }

    //Turns the Fan off when picked up
    public void PickedUp()
    {
        // The same shutdown as Toggle's off branch, without the string-pull sound. It does nothing
        // when the fan is off.
        if (active)
        {
            StopAllCoroutines();
            AkSoundEngine.PostEvent("Fan_Off", gameObject);
            active = false;
            for (int i = 0; i < 8; i++)
            {
                winds[i].SetActive(false);
            }

            anim.SetBool("FanOn", false);
        }
    }

    // Update is called once per frame
    void Update()
    {


    }

    //rotating the fan
    public void Drop(string direction)
    {
        // Sets only the four straight directions; any other string leaves fan_angle as it was. A
        // running fan is not re-aimed here.
        switch (direction)
        {
            case "Up":
                {
                    fan_angle = 1;
                    break;
                }
            case "Right":
                {
                    fan_angle = 3;
                    break;
                }
            case "Down":
                {
                    fan_angle = 5;
                    break;
                }
            case "Left":
                {
                    fan_angle = 7;
                    break;
                }
        }

        Debug.Log(fan_angle);
        RotateSprite();
    }


    //rotating the fan
    public void RotateFan(float rotation_direction)
    {
        if (!active)//If fan is off, play noise
        {
            AkSoundEngine.PostEvent("Rotate_Fan", gameObject);
        }

        // A value of 1 turns clockwise; any other value turns counterclockwise.
        if (rotation_direction == 1)
        {
            fan_angle++;
        }
        else
        {
            fan_angle--;
        }

        // Wraps at both ends: 8 + 1 = 9 becomes 1, and 1 - 1 = 0 becomes 8.
        if (fan_angle > 8)
        {
            fan_angle -= 8;
        }
        else if (fan_angle < 1)
        {
            fan_angle = 8;
        }

        RotateSprite();

        Debug.Log("Fan Angle: " + fan_angle);

        //recalculates beam location
        if (active)
        {

            // A running fan is shut down and restarted in the new direction. This restarts the
            // full activation_duration and swaps which wind is shown.
            StopAllCoroutines();
            active = false;
            for (int i = 0; i < 8; i++)
            {
                winds[i].SetActive(false);
            }
            anim.SetBool("FanOn", false);

            CastBeam();
            StartCoroutine(ActivationTimer());
            anim.SetBool("FanOn", true);
        }
    }
    //change sprite to appropriate rotation
    private void RotateSprite()
    {
        // The animator has only up, up-side, side, down-side and down states. Left-side angles 6,
        // 7 and 8 reuse the states of 4, 3 and 2 with flipX set. Exactly one facing bool is true
        // after each case.
        switch (fan_angle)
        {
            case 1:
                {
                    sprite_renderer.flipX = false;
                    anim.SetBool("IsFacingUp", true);
                    anim.SetBool("IsFacingUpSide", false);
                    anim.SetBool("IsFacingSide", false);
                    anim.SetBool("IsFacingDownSide", false);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            case 2:
                {
                    sprite_renderer.flipX = false;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", true);
                    anim.SetBool("IsFacingSide", false);
                    anim.SetBool("IsFacingDownSide", false);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            case 3:
                {
                    sprite_renderer.flipX = false;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", false);
                    anim.SetBool("IsFacingSide", true);
                    anim.SetBool("IsFacingDownSide", false);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            case 4:
                {
                    sprite_renderer.flipX = false;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", false);
                    anim.SetBool("IsFacingSide", false);
                    anim.SetBool("IsFacingDownSide", true);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            case 5:
                {
                    sprite_renderer.flipX = false;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", false);
                    anim.SetBool("IsFacingSide", false);
                    anim.SetBool("IsFacingDownSide", false);
                    anim.SetBool("IsFacingDown", true);
                    break;
                }
            case 6:
                {
                    sprite_renderer.flipX = true;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", false);
                    anim.SetBool("IsFacingSide", false);
                    anim.SetBool("IsFacingDownSide", true);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            case 7:
                {
                    sprite_renderer.flipX = true;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", false);
                    anim.SetBool("IsFacingSide", true);
                    anim.SetBool("IsFacingDownSide", false);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            case 8:
                {
                    sprite_renderer.flipX = true;
                    anim.SetBool("IsFacingUp", false);
                    anim.SetBool("IsFacingUpSide", true);
                    anim.SetBool("IsFacingSide", false);
                    anim.SetBool("IsFacingDownSide", false);
                    anim.SetBool("IsFacingDown", false);
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    /// <summary>
    /// Animator layer 1 is fully weighted when is_close is true and off otherwise.
    /// </summary>
    public void SwapSprite(bool is_close)
    {
        if (is_close == true)
        {
            anim.SetLayerWeight(1, 1f);
        }
        else
        {
            anim.SetLayerWeight(1, 0f);
        }
    }

    //calculates direction vector
    private Vector3 GetDirection()
    {
        // Starts from the object's up vector with z dropped and turns it by -45° per step around
        // the object's forward axis. A negative angle turns clockwise with x right and y up, so
        // for angle 3 on an unrotated fan, (0,1) becomes (1,0), pointing right.
        Vector3 direction = new Vector3(transform.up.x, transform.up.y, 0f);

        switch (fan_angle)
        {
            case 1:
                {
                    direction = Quaternion.AngleAxis(0f, transform.forward) * direction;
                    break;
                }
            case 2:
                {
                    direction = Quaternion.AngleAxis(-45f, transform.forward) * direction;
                    break;
                }
            case 3:
                {
                    direction = Quaternion.AngleAxis(-90f, transform.forward) * direction;
                    break;
                }
            case 4:
                {
                    direction = Quaternion.AngleAxis(-135f, transform.forward) * direction;
                    break;
                }
            case 5:
                {
                    direction = Quaternion.AngleAxis(-180f, transform.forward) * direction;
                    break;
                }
            case 6:
                {
                    direction = Quaternion.AngleAxis(-225f, transform.forward) * direction;
                    break;
                }
            case 7:
                {
                    direction = Quaternion.AngleAxis(-270f, transform.forward) * direction;
                    break;
                }
            case 8:
                {
                    direction = Quaternion.AngleAxis(-315f, transform.forward) * direction;
                    break;
                }
                // Values outside 1..8 leave the up vector unturned.
                default:
                break;
        }
        return direction;
    }

    //applies the effect of the fan to the first object it comes in contact with, + enables visuals
    public void CastBeam()
    {
        // The wind visual is shown even when the ray hits nothing.
        winds[fan_angle - 1].SetActive(true);

        Vector3 direction = GetDirection();
        RaycastHit2D hit;

        // RaycastHit2D converts to true only when a collider was hit, so only the first collider
        // on mask within fan_distance is fanned.
        if (hit = Physics2D.Raycast(transform.position, direction, fan_distance, mask))
        {
            // The lookup result is used directly, so anything on mask needs a PoisonCloud on
            // itself or a parent. That PoisonCloud receives the duration and the 1..8 direction.
            hit.collider.gameObject.GetComponentInParent<PoisonCloud>().Fanned(activation_duration, fan_angle);
        }
    }

    /// <summary>
    /// Waits in scaled time, so the fan stays on for activation_duration game seconds. Only
    /// winds[fan_angle - 1] is hidden when it ends.
    /// </summary>
    IEnumerator ActivationTimer()
    {
        active = true;
        AkSoundEngine.PostEvent("Fan_On", this.gameObject);

        yield return new WaitForSeconds(activation_duration);

        active = false;

        AkSoundEngine.PostEvent("Fan_Off", this.gameObject);
        winds[fan_angle - 1].SetActive(false);

        anim.SetBool("FanOn", false);
    }
}
