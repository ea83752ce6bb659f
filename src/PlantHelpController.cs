/*
 * Shows a language-specific help sprite above a plant, chosen every frame from the parent
 * PlantController's burning, water and lit state. The order of priority is burning, then three
 * water tiers, then an unlit-plant prompt, and otherwise no sprite. Once a plant has stayed lit
 * long enough, the unlit prompt is suppressed for good, and DisableHelp can hide only that prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlantHelpController : MonoBehaviour
{
    public GameObject rotateParent;

	public Sprite[] waterText;
	public Sprite[] lowWaterText;
	public Sprite[] criticalWaterText;
	public Sprite[] burningText;
	public Sprite[] lightText;

	private bool plantHasBeenLit;

    /// <summary>
    /// 0 for English, 1 for Spanish; it indexes every sprite array, so each array needs an entry at
    /// that index.
    /// </summary>
    private int currentLanguage = 0;

	void Start()
    {
		// The language is read only for tutorial plants; all other plants keep index 0.
		if (GetComponentInParent<PlantController>().tutorial)
		{
            Options current_options = SaveSystem.LoadOptions();

            if (current_options.language == "Spanish")
            {
                currentLanguage = 1;
            }
            else if (current_options.language == "English")
            {
                currentLanguage = 0;
            }
        }
		
	}

	void Update()
    {
        //if Text is visible
        if (rotateParent.activeInHierarchy)
		{
            //if plant is burning
            if (GetComponentInParent<PlantController>().burning == true)
			{
                rotateParent.GetComponent<SpriteRenderer>().sprite = burningText[currentLanguage];
            }
            //if plant is low on water
            else if (GetComponentInParent<PlantController>().water_level <= 50)
			{
                //if plant is out of water
                if (GetComponentInParent<PlantController>().water_level <= 0)
				{
                    rotateParent.GetComponent<SpriteRenderer>().sprite = waterText[currentLanguage];
                }
                //if plant is critically low on water
                else if (GetComponentInParent<PlantController>().water_level <= 25)
				{
                    rotateParent.GetComponent<SpriteRenderer>().sprite = criticalWaterText[currentLanguage];
                }
                //else plant is in the 26-50 range
                else
				{
                    rotateParent.GetComponent<SpriteRenderer>().sprite = lowWaterText[currentLanguage];
                }
            }
            //if plant has not been lit
            else if (GetComponentInParent<PlantController>().lit == false && plantHasBeenLit == false)
			{
                rotateParent.GetComponent<SpriteRenderer>().sprite = lightText[currentLanguage];
                // Cancels any pending delay from an earlier lit moment, so the flag is set only
                // after the plant stays lit for the full delay without falling back here.
                StopAllCoroutines();
            }
            //else everything is hunky dory
            else
			{
                rotateParent.GetComponent<SpriteRenderer>().sprite = null;
            }

            if (GetComponentInParent<PlantController>().lit == true)
			{
                // A new delay starts on every frame the help is visible and the plant is lit.
                StartCoroutine(DelayPlantLitBool());
            }
        }

        //if text is not visible and either plant is using water or burning
        else if (GetComponentInParent<PlantController>().burning == true || GetComponentInParent<PlantController>().water_level <= 50)
		{
			if (GetComponentInParent<PlantController>().tutorial)
			{
                rotateParent.SetActive(true);
            }
        }
	}

    IEnumerator DelayPlantLitBool()
	{
        // Scaled seconds, so the delay stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(7);
        plantHasBeenLit = true;
	}

    public void EnableHelp()
	{
        rotateParent.SetActive(true);
	}

    public void DisableHelp()
	{
        // Hides only while the light prompt is showing, in either language; this reads
        // lightText[1], so the array needs two entries.
        if (rotateParent.GetComponent<SpriteRenderer>().sprite == lightText[0] || rotateParent.GetComponent<SpriteRenderer>().sprite == lightText[1])
        {
            rotateParent.SetActive(false);
        }
    }
}
