/*
 * Opens a gate once a required level has been completed or its opening was saved earlier. After
 * opening_delay seconds, it looks for the level plant whose level_index is levels_needed minus
 * one. The gate opens when that plant's score is at least 0.5 or PlayerPrefs holds 1 under "Door"
 * plus door_id. Opening saves that flag, hides the closed-gate sprite and activates the first
 * three children. The initial door also hides the help and star-count UI at start and reveals it
 * on opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class DoorScript : MonoBehaviour
{
    public float opening_delay = 0;
    public bool locked = true;
    public int door_id;
    public int levels_needed;
    public bool initialDoor = false;
    private GameObject uIHelp;
    private GameObject uIStarCount;
    void Start() 
    {
        if (initialDoor)
        {
            uIHelp = GameObject.FindGameObjectWithTag("AssistGO");
            uIStarCount = GameObject.FindGameObjectWithTag("TotalStars");
            uIStarCount.SetActive(false);
            uIHelp.SetActive(false);

        }
        // Children 1 and 2 start hidden while child 0 is left as it is; all three are shown when
        // the gate opens.
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        StartCoroutine(CheckIfOpen());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CheckIfOpen()
    {
        // The two halves add up to opening_delay seconds.
        yield return new WaitForSeconds(opening_delay/2);
        yield return new WaitForSeconds(opening_delay/2);
        GameObject[] plants = GameObject.FindGameObjectsWithTag("LevelPlant");
        GameObject plant = null;
        // The check is skipped when there is no level plant; with no match the plant is null and
        // only the saved flag can open the gate.
        if (plants.Length > 0) 
        {
            for(int i = 0; i < plants.Length; i++)
            {
                // levels_needed counts levels, so a value of 3 matches the plant with level_index
                // 2.
                if(plants[i].GetComponent<LevelPlantController>().level_index == levels_needed - 1)
                {
                    plant = plants[i];
                    break;
                }
            }
            
            string door_key = "Door" + door_id;
            if ((plant != null && plant.GetComponent<LevelPlantController>().score >= 0.5) || PlayerPrefs.GetInt(door_key, 0) == 1)
            {
                if (initialDoor)
                {
                    uIHelp.SetActive(true);
                    uIStarCount.SetActive(true);
                    foreach(Animator animator in uIHelp.GetComponentsInChildren<Animator>())
                    {
                        animator.SetBool("Hidden", false);
                    }
                    uIStarCount.GetComponent<Animator>().SetBool("Hidden", false);
                }

                // Saving the flag lets the gate open on later loads without relying on the plant's
                // score.
                PlayerPrefs.SetInt(door_key, 1);
                locked = false;
                GetComponent<SpriteRenderer>().enabled = false;
                
                AkSoundEngine.PostEvent("Opening_Gates", gameObject); 
                transform.GetChild(0).gameObject.SetActive(true);
                transform.GetChild(1).gameObject.SetActive(true);
                transform.GetChild(2).gameObject.SetActive(true);
                
            }
        }
        
    }
}
