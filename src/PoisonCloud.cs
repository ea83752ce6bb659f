/*
 * Shows a poison cloud child of a plant while the parent PlantController's growth_level is above
 * poison_activation and the plant is not burning. StartSmoke activates the cloud but enables its
 * CircleCollider2D only after the current animation state's length has passed. StopSmoke cancels
 * that pending enable, plays the fanned animation and then hides the cloud. A fan calls Fanned,
 * which keeps the cloud away for a given time through the dissipated flag before restarting it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoisonCloud : MonoBehaviour
{
    private PlantController plant;
    private PlayerController player;
    private GameObject poison;
    public float fan_displacement;
    public float poison_activation = 0.5f;
    private bool dissipated;
    private Animator anim;
    /// <summary>
    /// Handle of the latest StartSmoke, kept so StopSmoke can stop it before it enables the
    /// collider.
    /// </summary>
    private Coroutine start_smoke;


    // Start is called before the first frame update
    void Start()
    {
        plant = GetComponentInParent<PlantController>();
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        poison = transform.GetChild(0).gameObject;
        anim = transform.GetChild(0).GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The !poison.activeSelf check keeps this branch from starting a new StartSmoke every
        // frame once the cloud is shown.
        if(plant.growth_level > poison_activation && !plant.burning && !dissipated && !poison.activeSelf)
        {
            start_smoke = StartCoroutine(StartSmoke());
        }
        else if (plant.growth_level < poison_activation || plant.burning)
        {
            // The collider test means StopSmoke starts only while the cloud is harmful; StopSmoke
            // disables the collider at once, so it is not started again on later frames.
            if(poison.GetComponent<CircleCollider2D>().enabled)
                StartCoroutine(StopSmoke(1));
        }
    }

    IEnumerator StartSmoke()
    {
        poison.SetActive(true);
        poison.GetComponent<CircleCollider2D>().enabled = false;
        anim.SetBool("Fanned", false);
        Debug.Log(anim.GetCurrentAnimatorStateInfo(0).length);
        // Waits for the length of the state currently playing on layer 0 before the cloud can hit
        // anything.
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
        poison.GetComponent<CircleCollider2D>().enabled = true;
    }

    IEnumerator StopSmoke(int fan_angle)
    {
        if(start_smoke != null)
            StopCoroutine(start_smoke);
        poison.GetComponent<CircleCollider2D>().enabled = false;
        anim.SetInteger("Fan_Angle", fan_angle);
        Debug.Log("Fan Angle: " + fan_angle);
        anim.SetBool("Fanned", true);
        yield return new WaitForSeconds(anim.GetCurrentAnimatorStateInfo(0).length);
        poison.SetActive(false);
    }

    public void Fanned(float duration, int fan_angle)
    {
        StartCoroutine(DissipateSmoke(duration, fan_angle, true));
    }

    /// <summary>
    /// While dissipated is true, Update's start branch is blocked, so the cloud stays gone for the
    /// full duration even if the plant is still grown.
    /// </summary>
    public IEnumerator DissipateSmoke(float duration, int fan_angle, bool fanned)
    {
        if(fanned)
        {
            //Stop cloud, dissipate for duration, then appear
            dissipated = true;
            StartCoroutine(StopSmoke(fan_angle));
            yield return new WaitForSeconds(duration);
            dissipated = false;
            start_smoke = StartCoroutine(StartSmoke());
        }
        else
        {
            yield return new WaitForSeconds(duration);
            dissipated = false;
            start_smoke = StartCoroutine(StartSmoke());
        }
    }

    private void OnDisable() 
    {
        // Blocks Update from restarting the cloud until a later DissipateSmoke clears the flag.
        dissipated = true;
    }
}
