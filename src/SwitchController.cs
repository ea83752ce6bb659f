/*
 * Switches the scene between lit and dark. Turning off hides objects tagged Tracers, dims the
 * object tagged Light to lights_off_intensity, gives Luminous objects the unlit material and the
 * LightsOff animator flag, and enables the Light2D on each LightSpot. Turning on restores full
 * light, the lit material and the flag, and disables the spots. well_lit makes each call act only
 * on a real change, and both post the Switch_Light sound. Swap changes only this switch's own
 * sprite.
 */
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine;

public class SwitchController : MonoBehaviour
{
    public Sprite uninteractable;
    public Sprite interactable;
    public float lights_off_intensity = 0.3f;

    public bool well_lit = true;

    SpriteRenderer renderer;

    public Material litMaterial;
    public Material unlitMaterial;

    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // While dark, the Light2D on every LightSpot is enabled again each frame, so a spot that
        // the tag search finds later is lit as well.
        if(!well_lit)
        {
            GameObject[] lightSpots = GameObject.FindGameObjectsWithTag("LightSpot");

            foreach (GameObject lightSpot in lightSpots)
            {
                lightSpot.GetComponent<Light2D>().enabled = true;
            }
        }
    }

    public void TurnOffLights()
    {

        if (well_lit)
        {
            well_lit = false;

            GameObject[] tracers = GameObject.FindGameObjectsWithTag("Tracers");
            foreach (GameObject tracer in tracers)
            {
                tracer.SetActive(false);
            }

            GameObject.FindGameObjectWithTag("Light").GetComponent<Light2D>().intensity = lights_off_intensity;

            AkSoundEngine.PostEvent("Switch_Light", gameObject);

            // The single lookup skips the array search when no Luminous object exists; each
            // Luminous object needs a SpriteRenderer, while an Animator is optional.
            if (GameObject.FindGameObjectWithTag("Luminous") != null)
            {
                GameObject[] luminousObjects = GameObject.FindGameObjectsWithTag("Luminous");

                foreach (GameObject luminousObject in luminousObjects)
                {
                    luminousObject.GetComponent<SpriteRenderer>().material = unlitMaterial;
                    if (luminousObject.GetComponent<Animator>() != null)
                    {
                        luminousObject.GetComponent<Animator>().SetBool("LightsOff", true);
                    }
                }
            }
            turnOnLightSpots(true);
        }
    }

    public void TurnOnLights()
    {
        if (!well_lit)
        {
            well_lit = true;
            GameObject[] tracers = GameObject.FindGameObjectsWithTag("Tracers");
            foreach (GameObject tracer in tracers)
            {
                tracer.SetActive(false);
            }

            // An intensity of 1 is full light.
            GameObject.FindGameObjectWithTag("Light").GetComponent<Light2D>().intensity = 1f;

            AkSoundEngine.PostEvent("Switch_Light", gameObject);

            if (GameObject.FindGameObjectWithTag("Luminous") != null)
            {
                GameObject[] luminousObjects = GameObject.FindGameObjectsWithTag("Luminous");

                foreach (GameObject luminousObject in luminousObjects)
                {
                    luminousObject.GetComponent<SpriteRenderer>().material = litMaterial;
                    if (luminousObject.GetComponent<Animator>() != null)
                    {
                        luminousObject.GetComponent<Animator>().SetBool("LightsOff", false);
                    }
                }
            }
            turnOnLightSpots(false);
        }
    }

    void turnOnLightSpots(bool activate)
    {
        GameObject[] lightSpots = GameObject.FindGameObjectsWithTag("LightSpot");

        foreach (GameObject lightSpot in lightSpots)
        {
            lightSpot.GetComponent<Light2D>().enabled = activate;
        }
    }

    /// <summary>
    /// A true is_close shows the interactable sprite and false the uninteractable one; renderer is
    /// assigned in Start, so Swap needs Start to have run first.
    /// </summary>
    public void Swap(bool is_close)
    {
        if(is_close)
        {
            renderer.sprite = interactable;
        }
        else
        {
            renderer.sprite = uninteractable;
        }
    }
}
