/*
 * Simulates one potted plant: light and water levels drive growth through six stages, too much
 * light sets it burning, and watering, knocking over and fixing change its state, while sprites,
 * icons, two animators and sound events mirror each change. Update runs the simulation only at
 * normal time scale: HandleResources decides whether Grow runs, and Burn runs instead while
 * burning. FixedUpdate calls ResetLit first, so lit stays true only while BeingLit keeps being
 * called between physics steps. A burn ends through AddWater, or through Burn reaching zero
 * growth, which starts Recover and then calls AddWater after five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlantController : MonoBehaviour
{
    //Speeds for each plant type
    public float growth_speed = 0.01f;
    /// <summary>
    /// Start also divides this by 100; 0.05 becomes 0.0005.
    /// </summary>
    public float burn_speed = 0.05f;
    public float light_increase_speed = 1.0f;
    public float sunlight_increase_speed = 1.0f;
    public float light_decrease_speed = 1.0f;
    public float water_decrease_speed = 1.0f;
    /// <summary>
    /// Start sets this to false whatever the inspector says.
    /// </summary>
    public bool fullyGrown = true;
    public Sprite plantGrowth1, plantGrowth2, plantGrowth3, plantGrowth4, plantGrowth5, plantGrowth6;
    /// <summary>
    /// Set while a Recover coroutine is pending, so Burn starts only one even though growth sits at
    /// zero for many frames.
    /// </summary>
    bool recovering = false;
    //States for the plant
    public float growth_level = 0.1f;
    public float light_level = 50.0f;
    public Sprite growthBar1, growthBar2, growthBar3, growthBar4, growthBar5, growthBar6;
    public SpriteRenderer growthBarRenderer;
    //This is so not every plant begins at 50%
    public float minStartingWater = 50.0f;
    public float maxStartingWater = 50.0f;
    //This is so not every plant begins at 50%
    public float minStartingLight = 50.0f;
    public float maxStartingLight = 50.0f;
    /// <summary>
    /// Scales how much light_level adds to growth in Grow.
    /// </summary>
    public float lightLevelGrowthMultiplier = 1.0f;




    /// <summary>
    /// Indexed 0 to 4 by HandleBottomBar, so at least five sprites are needed.
    /// </summary>
    public Sprite[] growth_indicators;
    public SpriteRenderer growth_bar;
    //States for what the plant can and can't do
    [HideInInspector]
    public bool assist_mode = false;

    /// <summary>
    /// One flag per stage threshold, so each growth sound plays once per crossing; Burn clears them
    /// so regrowing replays the sounds.
    /// </summary>
    private bool[] growthSoundPlayed;

    /// <summary>
    /// Indexed by floor(light_level / 5); light 0..100 gives indexes 0..20, so 21 sprites are
    /// needed.
    /// </summary>
    public Sprite[] lightBars;
    /// <summary>
    /// When true, the fire icon is left visible at start.
    /// </summary>
    public bool isFireEnabledStart = false;

    //Reference to each plants animator
    Animator anim;

    /// <summary>
    /// Runs the setup in order: caches components, rolls the starting levels, gives the unlit grey
    /// look, hides icons, then rescales the tuning values.
    /// </summary>
    private void Start()
    {
        anim = GetComponent<Animator>();
        fullyGrown = false;
        gameController = GameObject.FindGameObjectWithTag("GameController"). GetComponent<GameController>();
        water_level = Random.Range(minStartingWater, maxStartingWater);
        light_level = Random.Range(minStartingLight, maxStartingLight);
        growthSoundPlayed = new bool[5];
        plant_image = GetComponentInChildren<Image>();
        if(!plant_image)
        {
            Debug.LogError("Missing plant sprite");
        }
        // GetComponentInChildren also searches this object, so the Animator is taken from
        // whichever object holds the first Image found.
        plantAnimator = GetComponentInChildren<Image>().gameObject.GetComponent<Animator>();
        if(!plantAnimator)
        {
            Debug.LogError("Missing plant animator");
        }
        GetComponentInChildren<Image>().color = Color.grey;
        // Color.grey is 0.5 per channel, so this is 0.75 with full alpha; ResetLit uses the same
        // tint for the unlit look.
        GetComponent<SpriteRenderer>().color = new Color(Color.grey.r * 1.5f, Color.grey.g * 1.5f, Color.grey.b * 1.5f);
        plant_image.color = new Color(Color.grey.r*1.5f, Color.grey.g * 1.5f, Color.grey.b * 1.5f);
        waterIcon.SetActive(false);
        if(!isFireEnabledStart)
        {
            fireIcon.SetActive(false);
        }
        if (GetComponentInChildren<PoisonCloud>() != null)
        {
            poisonCloud = GetComponentInChildren<PoisonCloud>().gameObject;
        }
        litIcon.SetActive(false);
        maxIcon.SetActive(false);
        //Get state for game mode
        assist_mode = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().show_tutorial;
        // Inspector value is 10000 times the floor used in Grow.
        minimumGrowthClamp /= 10000.0f;
        growth_speed /= 100.0f;
        burn_speed /= 100.0f;
        
    }
    /// <summary>
    /// ResetLit comes first so lit reflects only BeingLit calls since the previous step.
    /// </summary>
    private void FixedUpdate()
    {
        ResetLit();
        // The light bar shows unless the plant is burning or is fully grown and unlit.
        if(!burning && !(fullyGrown && !lit))
        {
            if (!newUIbar.enabled && !knocked)
            {
                growthBarRenderer.enabled = true;
                newUIbar.enabled = true;
            }
            if (!knocked)
            {
                // Example: light 37 gives floor(7.4) = 7.
                newUIbar.sprite = lightBars[(int)Mathf.Floor(light_level / 5.0f)];
            }
        }
        else
        {
            // Hiding the bar also hides the water icon.
            if (newUIbar.enabled)
            {
                newUIbar.enabled = false;
                waterIcon.SetActive(false);
            }
        }
        // A dry plant keeps its bar but fades it to 25% alpha.
        if (water_level > 0)
        {
            newUIbar.color = new Color(newUIbar.color.r, newUIbar.color.g, newUIbar.color.b, 1.0f);
        }
        else
        {
            newUIbar.color = new Color(newUIbar.color.r, newUIbar.color.g, newUIbar.color.b, 0.25f);
        }
        waterIcon.GetComponent<Animator>().SetFloat("Water_Level", water_level);
    }
    //Handle resource level management
    bool HandleResources()
    {
        bool grow = false;
        if (lit && !knocked)
        {
            // Mirror only: adds light_increase_speed per second with a medium icon.
            if (sun_lit == false && mirror_lit == true)
            {
                light_level += light_increase_speed * Time.deltaTime;
                litIcon.SetActive(true);
                litIcon.GetComponent<Animator>().SetFloat("LightPower", 1.0f);
                litIcon.GetComponent<SpriteRenderer>().color = new Color(litIcon.GetComponent<SpriteRenderer>().color.r, litIcon.GetComponent<SpriteRenderer>().color.g, litIcon.GetComponent<SpriteRenderer>().color.b, 0.75f);
                grow = true;
            }
            else if(sun_lit == true && mirror_lit == false)
            {
                light_level += sunlight_increase_speed * Time.deltaTime;
                litIcon.SetActive(true);
                litIcon.GetComponent<Animator>().SetFloat("LightPower", 0.25f);
                litIcon.GetComponent<SpriteRenderer>().color = new Color(litIcon.GetComponent<SpriteRenderer>().color.r, litIcon.GetComponent<SpriteRenderer>().color.g, litIcon.GetComponent<SpriteRenderer>().color.b, 0.25f);
                grow = true;
            }
            else
            {
                light_level += sunlight_increase_speed * Time.deltaTime;
                light_level += light_increase_speed * Time.deltaTime;
                litIcon.SetActive(true);
                litIcon.GetComponent<Animator>().SetFloat("LightPower", 1.5f);
                litIcon.GetComponent<SpriteRenderer>().color = new Color(litIcon.GetComponent<SpriteRenderer>().color.r, litIcon.GetComponent<SpriteRenderer>().color.g, litIcon.GetComponent<SpriteRenderer>().color.b, 1.0f);
                grow = true;
            }
        }
        else
        {
            litIcon.SetActive(false);
            if (!knocked)
            {
                light_level -= light_decrease_speed * Time.deltaTime;
            }
        }
        // Clamping makes any overshoot exactly 100, which the next test treats as burning.
        light_level = Mathf.Clamp(light_level, 0.0f, 100.0f);
        if (light_level < 100.0f)
        {
            // The integer Random.Range returns 0..9, so water drains on about half the frames.
            if (Random.Range(0, 10) >= 5)
            {
                // Drain grows with light: below 25 a third, below 50 half, below 75 divided by
                // 1.25, otherwise full. With speed 1, deltaTime 0.02 and light 30, water drops
                // 0.01.
                if (light_level < 25.0f)
                {
                    water_level -= (water_decrease_speed * Time.deltaTime) / 3.0f;
                }
                else if (light_level < 50.0f)
                {
                    water_level -= (water_decrease_speed * Time.deltaTime) / 2.0f;
                }
                else if (light_level < 75.0f)
                {
                    water_level -= (water_decrease_speed * Time.deltaTime) / 1.25f;
                }
                else
                {
                    water_level -= (water_decrease_speed * Time.deltaTime);
                }

            }
            // Between 0 and 50 the plant still grows but shows the water icon, unless it is fully
            // grown.
            if (water_level < 50.0f && water_level > 0)
            {
                if (waterIcon.activeInHierarchy == false)
                {
                    if (!fullyGrown)
                    {
                        waterIcon.SetActive(true);
                    }
                    else
                    {
                        waterIcon.SetActive(false);
                    }
                }
                grow = true;
            }
            else if (water_level <= 0)
            {
                litIcon.SetActive(false);
                grow = false;
            }
            else
            {
                if (waterIcon.activeInHierarchy == true)
                {
                    waterIcon.SetActive(false);
                }
                grow = true;
            }
            water_level = Mathf.Clamp(water_level, 0.0f, 100.0f);
        }
        else 
        {
            Debug.Log("Should Burn");
            litIcon.SetActive(false);
            fireIcon.SetActive(true);
            fullyGrown = false;
            burning = true;
            grow = false;
            // burningPlayed makes the cloud shutdown and burning sound happen once per burn;
            // AddWater, KnockOver and the zero-growth branch of Burn clear it.
            if (!burningPlayed)
            {
                burningPlayed = true;
                
                

                if (poisonCloud != null)
                {
                    poisonCloud.GetComponent<PoisonCloud>().StopAllCoroutines();
                    poisonCloud.SetActive(false);
                }
                AkSoundEngine.PostEvent("Start_Burning_Plant", gameObject);
            }
        }
        return grow;
    }
    /// <summary>
    /// Maps growth to five bands of 0.2; growth 0.45 picks index 2.
    /// </summary>
    void HandleBottomBar()
    {
        if(growth_level < 0.2f)
        {
            growth_bar.sprite = growth_indicators[0];
        }
       else if (growth_level < 0.4f)
        {
            growth_bar.sprite = growth_indicators[1];
        }
        else if (growth_level < 0.6f)
        {
            growth_bar.sprite = growth_indicators[2];
        }
        else if (growth_level < 0.8f)
        {
            growth_bar.sprite = growth_indicators[3];
        }
        else
        {
            growth_bar.sprite = growth_indicators[4];
        }
    }
    //Handle growth of plants - called only growth is enabled
    void Grow()
    {
        if (fullyGrown == true)
        {
            water_level = 100.0f;
            growthBarRenderer.color = new Color(growthBarRenderer.color.r, growthBarRenderer.color.g, growthBarRenderer.color.b, 0.0f);
        }
        else
        { 
            // Rate is growth_speed times light fraction, floored at minimumGrowthClamp, then
            // scaled by deltaTime*140. Example: 0.0001 (after Start) at light 50 gives 0.00005;
            // with a zero floor and deltaTime 0.02 that adds 0.00014.
            growth_level += Mathf.Clamp(growth_speed*(light_level*lightLevelGrowthMultiplier/100.0f), minimumGrowthClamp, float.PositiveInfinity) * Time.deltaTime * 140.0f;

            growth_level = Mathf.Clamp(growth_level, 0.0f, 1.0f);
            growthBarRenderer.color = new Color(growthBarRenderer.color.r, growthBarRenderer.color.g, growthBarRenderer.color.b, 1.0f);
            // Bands are tested from the top, so exactly 0.8 falls into stage 4; stage N uses sound
            // flag N-2.
            if (growth_level >= 1.0f)
            {
                if (tutorial)
                {
                    // This local hides the tutorial field inside the block; the field only gates
                    // the lookup.
                    TutorialController tutorial = GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialController>();
                    if(tutorial)
                    {
                        tutorial.FullyGrown();
                    }
                }
                // Reaching full growth plays the grow sound and the finish sound once.
                if(!growthSoundPlayed[4])
                {
                    AkSoundEngine.PostEvent("Plant_Grow", gameObject);
                    AkSoundEngine.PostEvent("Plant_Finish", gameObject);
                    growthSoundPlayed[4] = true;
                }
                growthBarRenderer.color = new Color(growthBarRenderer.color.r, growthBarRenderer.color.g, growthBarRenderer.color.b, 0.0f);

                growthBarRenderer.sprite = growthBar6;
                Debug.Log("Growth = " + growth_level);
                fullyGrown = true;
                maxIcon.SetActive(true);
                plantAnimator.SetInteger("GrowthStage", 6);
                anim.SetInteger("GrowthStage", 6);
            }
            else  if(growth_level > 0.8f)
            {
                if(!growthSoundPlayed[3])
                {
                    AkSoundEngine.PostEvent("Plant_Grow", gameObject);
                    growthSoundPlayed[3] = true;
                }
                growthBarRenderer.sprite = growthBar5;
                plantAnimator.SetInteger("GrowthStage", 5);
                anim.SetInteger("GrowthStage", 5);
            }
            else if(growth_level > 0.6f)
            {
                if (!growthSoundPlayed[2])
                {
                    AkSoundEngine.PostEvent("Plant_Grow", gameObject);
                    growthSoundPlayed[2] = true;
                }
                growthBarRenderer.sprite = growthBar4;
                plantAnimator.SetInteger("GrowthStage", 4);
                anim.SetInteger("GrowthStage", 4);
            }
            else if(growth_level > 0.4f)
            {
                if (!growthSoundPlayed[1])
                {
                    AkSoundEngine.PostEvent("Plant_Grow", gameObject);
                    growthSoundPlayed[1] = true;
                }
                growthBarRenderer.sprite = growthBar3;

                plantAnimator.SetInteger("GrowthStage", 3);
                anim.SetInteger("GrowthStage", 3);
            }
            else if(growth_level > 0.2f)
            {
                if (!growthSoundPlayed[0])
                {
                    AkSoundEngine.PostEvent("Plant_Grow", gameObject);
                    growthSoundPlayed[0] = true;
                }
                growthBarRenderer.sprite = growthBar2;
                plantAnimator.SetInteger("GrowthStage", 2);
                anim.SetInteger("GrowthStage", 2);
            }
            else if(growth_level >= 0.0f)
            {
                growthBarRenderer.color = new Color(growthBarRenderer.color.r, growthBarRenderer.color.g, growthBarRenderer.color.b, 0.25f);
                growthBarRenderer.sprite = growthBar1;
                plantAnimator.SetInteger("GrowthStage", 1);
                anim.SetInteger("GrowthStage", 1);
            }
        }
    }
    //Handle Burning - called only when burning is enabled
    void Burn()
    {
        growth_level -= (burn_speed * (light_level/100.0f)) * Time.deltaTime * 140.0f;
        growth_level = Mathf.Clamp(growth_level, 0.0f, 1.0f);
        growthBarRenderer.color = new Color(growthBarRenderer.color.r, growthBarRenderer.color.g, growthBarRenderer.color.b, 0.25f);
        //Check amount and flag warnings accordingly
        if (growth_level >= 1.0f)
        {
            growthSoundPlayed[4] = false;
            growthBarRenderer.sprite = growthBar6;
            plantAnimator.SetInteger("GrowthStage", 6);
            anim.SetInteger("GrowthStage", 6);
        }
        else if (growth_level > 0.8f)
        {
            growthSoundPlayed[4] = false;
            growthSoundPlayed[3] = false;
            growthBarRenderer.sprite = growthBar5;
            plantAnimator.SetInteger("GrowthStage", 5);
            anim.SetInteger("GrowthStage", 5);
        }
        else if (growth_level > 0.6f)
        {
            growthSoundPlayed[2] = false;
            growthBarRenderer.sprite = growthBar4;
            plantAnimator.SetInteger("GrowthStage", 4);
            anim.SetInteger("GrowthStage", 4);
        }
        else if (growth_level > 0.4f)
        {
            growthSoundPlayed[1] = false;
            growthBarRenderer.sprite = growthBar3;
            plantAnimator.SetInteger("GrowthStage", 3);
            anim.SetInteger("GrowthStage", 3);
        }
        else if (growth_level > 0.2f)
        {
            growthSoundPlayed[0] = false;
            growthBarRenderer.sprite = growthBar2;
            plantAnimator.SetInteger("GrowthStage", 2);
            anim.SetInteger("GrowthStage", 2);
        }
        else if (growth_level >= 0.0f)
        {
            growthBarRenderer.sprite = growthBar1;
            plantAnimator.SetInteger("GrowthStage", 1);
            anim.SetInteger("GrowthStage", 1);
            // Exact zero after the clamp ends the fire and starts recovery once; recovering blocks
            // repeats while growth stays at zero.
            if (growth_level == 0 && !recovering)
            {
                recovering = true;
                Debug.Log("Recovering");
                fireIcon.SetActive(false);
                AkSoundEngine.PostEvent("Stop_Burning_Plant", gameObject);
                burningPlayed = false;
                StartCoroutine(Recover());
            }
        }
            
    }

    /// <summary>
    /// Darkens the plant, waits five seconds of scaled time, then calls AddWater. burning is still
    /// set, so the extinguish branch runs, and Burn already hid the fire icon, so it takes water 50
    /// and light 20 to 40.
    /// </summary>
    IEnumerator Recover()
    {
        plant_image.color = new Color(0.1f, 0.1f, 0.1f, 0.9f);
        yield return new WaitForSeconds(5.0f);
        AddWater();
        recovering = false;
    }
    //Called when water is added to the plant
    public void AddWater()
    {
        //Water the plant here
        if (!burning)
        {
            water_level = 100.0f;
            if(lit)
            {
                if(!knocked)
                {
                    litIcon.SetActive(true);
                }
                else
                {
                    litIcon.SetActive(false);
                }
            }
        }
        else
        {
            burning = false;
            burningPlayed = false;
            if(lit)
            {
                plant_image.color = Color.white;
            }
            else
            {
                plant_image.color = new Color(Color.grey.r * 1.5f, Color.grey.g * 1.5f, Color.grey.b * 1.5f, 1.0f);
            }
            if (poisonCloud != null)
            {
                poisonCloud.SetActive(true);
                StartCoroutine(poisonCloud.GetComponent<PoisonCloud>().DissipateSmoke(2.0f, 1, false));
            }
            // An active fire icon means it was watered mid-burn: full water and light 60 to 80.
            // Otherwise, as after recovery, half water and light 20 to 40.
            if(fireIcon.activeInHierarchy)
            {
                AkSoundEngine.PostEvent("Stop_Burning_Plant", gameObject);
                water_level = 100.0f;
                light_level = Random.Range(60.0f, 80.0f);
            }
            else
            {
                water_level = 50.0f;
                light_level = Random.Range(20.0f, 40.0f);
            }
            
            fireIcon.SetActive(false);
        }
    }
    //Call to update the plant values
    void Update()
    {
        if (Time.timeScale == 1.0f)
        {
            if (!burning && !knocked)
            {
                if (HandleResources())
                {
                    Grow();
                }
            }
            else
            {
                if(burning)
                {
                    Burn();
                }
            }
        }
    }
    //Called when the plant should be knocked over.. self explanatory 
    public void KnockOver(float cat_pos_x)
    {
        knocked = true;
        if (burning)
        {
            burning = false;
            burningPlayed = false;
            AkSoundEngine.PostEvent("Stop_Burning_Plant", gameObject);
        }
        litIcon.SetActive(false);
        plant_image.enabled = false;
        if (cat_pos_x < transform.position.x)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        if (poisonCloud != null)
        {
            poisonCloud.GetComponent<PoisonCloud>().StopAllCoroutines();
            poisonCloud.SetActive(false);
        }
        growthBarRenderer.enabled = false;
        anim.SetBool("Broken", true);
        newUIbar.enabled = false;
        fireIcon.SetActive(false);
        waterIcon.SetActive(false);
        StartCoroutine(PlantThud());
    }

    IEnumerator PlantThud()
    {
        yield return new WaitForSeconds(0.3f);
        AkSoundEngine.PostEvent("Knock_Plant", gameObject);
    }

    /// <summary>
    /// Restores visuals and sets water 50 and light 25; growth_level is left as it was.
    /// </summary>
    public void FixPlant()
    {
        knocked = false;
        plant_image.enabled = true;
        transform.rotation = Quaternion.identity;
        anim.SetBool("Broken", false);
        water_level = 50;
        light_level = 25;
        growthBarRenderer.enabled = true;
        newUIbar.enabled = true;
        if (poisonCloud != null)
        {
            poisonCloud.SetActive(true);
            StartCoroutine(poisonCloud.GetComponent<PoisonCloud>().DissipateSmoke(2.0f, 1, false));
        }
    }

    /// <summary>
    /// Turns animator layer 1 fully on or off.
    /// </summary>
    public void SwapSprite(bool is_close)
    {
        if (is_close)
        {
            anim.SetLayerWeight(1, 1.0f);
        }
        else
        {
            anim.SetLayerWeight(1, 0.0f);
        }
    }

    /// <summary>
    /// Work inside the first branch runs only when the plant goes from unlit to lit: tutorial
    /// notice, sound and white tint. A burning plant keeps its image colour, and a knocked one
    /// keeps its grey tint.
    /// </summary>
    public void BeingLit()
    {
        if(lit == false)
        {
            if(tutorial)
            {
                TutorialController tutorial = GameObject.FindGameObjectWithTag("Tutorial").GetComponent<TutorialController>();
                if (tutorial)
                {
                    tutorial.LitPlant();
                }
            }
            Debug.Log("Plant Lit");
            if (!knocked)
            {
                if (!burning)
                {
                    AkSoundEngine.PostEvent("Light_Hit_Plant", gameObject);
                    Debug.Log("Should be white");
                    plant_image.color = Color.white;
                }
                GetComponent<SpriteRenderer>().color = Color.white;
            }
            // ResetLit hides a fully grown plant's bar each step, and FixedUpdate shows it again
            // while lit.
            if (fullyGrown && !newUIbar.enabled)
            {
                Debug.Log("FullyGrown and Lit");
                newUIbar.enabled = true;
            }
        }
        // Both flags are set on every call; was_lit keeps lit alive through the next ResetLit.
        lit = true;
        was_lit = true;
    }

    /// <summary>
    /// lit drops to false only if BeingLit was not called since the last ResetLit; the grey tint
    /// then returns, but a burning plant's image keeps its colour.
    /// </summary>
    void ResetLit()
    {
        if (was_lit == false)
        {
            lit = false;
            GetComponent<SpriteRenderer>().color = new Color(Color.grey.r * 1.5f, Color.grey.g * 1.5f, Color.grey.b * 1.5f);
            if (!burning)
            {
                plant_image.color = new Color(Color.grey.r * 1.5f, Color.grey.g * 1.5f, Color.grey.b * 1.5f);
            }
        }
        was_lit = false;
        // Both light source flags last only until the next FixedUpdate.
        sun_lit = false;
        mirror_lit = false;
        if (fullyGrown && newUIbar.enabled)
        {
            newUIbar.enabled = false;
        }
    }

    public bool lit;
    /// <summary>
    /// Read with sun_lit by HandleResources to pick the light gain.
    /// </summary>
    public bool mirror_lit = false;
    public bool sun_lit = false;
    public bool was_lit;
    [HideInInspector]
    public bool burning;
    /// <summary>
    /// Kept in 0..100 after each HandleResources pass; Start rolls its first value.
    /// </summary>
    public float water_level;
    [HideInInspector]
    public bool knocked = false;
    /// <summary>
    /// Marks that the burn start effects have already run for the current burn.
    /// </summary>
    private bool burningPlayed = false;
    private GameObject poisonCloud;
    /// <summary>
    /// Shows the light level using lightBars.
    /// </summary>
    public SpriteRenderer newUIbar;
    public GameObject waterIcon;
    public GameObject fireIcon;
    public GameObject litIcon;
    public GameObject maxIcon;
    private Image plant_image;
    private Animator plantAnimator;

    //Different levels for each custom plant
    public float minimumGrowthClamp;
    private GameController gameController;

    public enum PlantType
    {
        DEFAULT,
        POISON,
        FUTURE
    }

    public PlantType type = PlantType.DEFAULT;
    /// <summary>
    /// When true, Grow and BeingLit look up the object tagged "Tutorial" and notify its
    /// TutorialController.
    /// </summary>
    public bool tutorial = false;
}
