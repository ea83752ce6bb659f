/*
 * Runs one skin slot on the skin selection screen, with a state of locked, unlocked, equipped
 * (USED) or unavailable that Awake restores from player preferences. setPrice ties the star cost
 * to how many skins are already bought. TryToUnlock turns a click into a result code and equips or
 * unequips the skin. UnlockSkin saves a purchase and calls setPrice on every slot tagged
 * SkinController, so all slots share the rising price. The star total always comes from the
 * LevelSelectController on the object tagged GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkinSelectionScript : MonoBehaviour
{
    public Sprite lockedIcon;
    public Sprite unlockedIcon;

    public Animator lock_animator;

    public Sprite normalOutfit;
    public Sprite outfit;

    public int skin_index;

    /// <summary>
    /// Count of skins bought so far; it indexes both prices and price_sprites, so those arrays need
    /// an entry for every count that setPrice receives.
    /// </summary>
    int amount_unlocked = 0;
    [HideInInspector] public SaveSystem.SkinState state;
    int stars_needed;

    Animator animator;

    public int[] prices;
    public Sprite[] price_sprites;

    public SpriteRenderer price_display;
    public Animator price_display_animator;

    public Sprite baseNormal;
    public Sprite baseHighlighted;

    public SpriteRenderer baseRenderer;

    private void Awake()
    {
        // A saved value of 1 under the key made from skin_index marks the skin as bought, and a
        // saved "Skin" value equal to skin_index marks it as equipped, where 0 stands for the
        // default skin.
        state = SaveSystem.SkinState.LOCKED;


        if (PlayerPrefs.GetInt(skin_index.ToString(), 0) == 1)
        {
            state = SaveSystem.SkinState.UNLOCKED;
            // Index 3 of price_sprites is the sprite for an already bought skin, so that array
            // needs at least four entries.
            price_display.sprite = price_sprites[3];

            if (PlayerPrefs.GetInt("Skin", 0) == skin_index)
            {
                state = SaveSystem.SkinState.USED;
            }

            price_display.transform.gameObject.SetActive(false);

            lock_animator.transform.gameObject.SetActive(false);
        }

        Debug.Log(state);

        animator = this.GetComponent<Animator>();
    }

    public void setUnavailable()
    {
        // Halves the RGB values to grey out the slot; ableToUnlock still returns true for
        // UNAVAILABLE.
        GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        state = SaveSystem.SkinState.UNAVAILABLE;
    }

    public bool isUnlocked()
    {
        if (state == SaveSystem.SkinState.UNLOCKED || state == SaveSystem.SkinState.USED)
        {
            Debug.Log("IS Unlocked");
            return true;
        }
        else
        {
            return false;
        }
    }

    public void setPrice(int amount_unlocked)
    {
        this.amount_unlocked = amount_unlocked;
        // Example: after two purchases every slot receives 2, so a locked slot costs prices[2] and
        // shows price_sprites[2].
        stars_needed = prices[amount_unlocked];

        if (isUnlocked() == false)
        {
            price_display.sprite = price_sprites[amount_unlocked];
            state = SaveSystem.SkinState.LOCKED;
        }
        else
        {
            price_display.sprite = price_sprites[3];

            state = SaveSystem.SkinState.UNLOCKED;

            if (PlayerPrefs.GetInt("Skin", 0) == skin_index)
            {
                state = SaveSystem.SkinState.USED;
            }
        }
    }

    public int TryToUnlock()
    {
        Debug.Log("Stares needed: " + stars_needed);
        Debug.Log("Stars in possesion: " + GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().getScore());

        // Only the USED and UNLOCKED branches change state; a result of 1 only reports that a
        // locked skin is affordable and leaves the purchase to UnlockSkin.
        int result = 0;
        // returns 1 if it can be unlocked; returns 2 if equipped, returns 3 if unequipped, returns 0 If can't afford 

        if (state == SaveSystem.SkinState.USED)
        {
            // unequip this skin!

            state = SaveSystem.SkinState.UNLOCKED;
            
            Debug.Log("Equipping default skin");
            GetComponent<SpriteRenderer>().sprite = outfit;

            // Stores 0, the default skin, as the equipped one.
            PlayerPrefs.SetInt("Skin", 0);

            result = 3;
        }
        else if (state == SaveSystem.SkinState.UNLOCKED)
        {
            Debug.Log("Skin Equiped");
            GetComponent<SpriteRenderer>().sprite = normalOutfit;

            PlayerPrefs.SetInt("Skin", skin_index);

            state = SaveSystem.SkinState.USED;

            // Only one skin stays equipped: every other slot shows its outfit sprite, and each one
            // that is not LOCKED is set to UNLOCKED.
            GameObject[] skinSelectionScripts = GameObject.FindGameObjectsWithTag("SkinController");

            foreach (GameObject skin in skinSelectionScripts)
            {
                if (skin != this.gameObject)
                {
                    skin.GetComponent<SpriteRenderer>().sprite = skin.GetComponent<SkinSelectionScript>().outfit;

                    if (skin.GetComponent<SkinSelectionScript>().state != SaveSystem.SkinState.LOCKED)
                    {
                        skin.GetComponent<SkinSelectionScript>().state = SaveSystem.SkinState.UNLOCKED;
                    }
                }

            }

            result = 2;
        }
        else if (state == SaveSystem.SkinState.LOCKED && GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().getScore() >= stars_needed)
        {
            result = 1;
        }

        return result;
    }

    public bool ableToUnlock()
    {
        // True for any state other than LOCKED, and for LOCKED only when the star total reaches
        // stars_needed.
        if ((state == SaveSystem.SkinState.LOCKED && GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().getScore() >= stars_needed) || state != SaveSystem.SkinState.LOCKED) 
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void UnlockSkin()
    {
        if (GameObject.FindGameObjectWithTag("Steam") != null)
        {
            GameObject.FindGameObjectWithTag("Steam").GetComponent<AchievementManager>().UnlockedSkin(skin_index);
        }

        Debug.Log("Skin unlocked");
        price_display_animator.SetTrigger("Purchased");

        PlayerPrefs.SetInt(skin_index.ToString(), 1);

        GameObject[] skinSelectionScripts = GameObject.FindGameObjectsWithTag("SkinController");

        // The loop below passes this new count, so every locked slot moves on to the next price.
        amount_unlocked += 1;

        // Must be set before the loop, because setPrice on this slot checks isUnlocked and so
        // shows the bought sprite instead of a price.
        state = SaveSystem.SkinState.UNLOCKED;

        for (int i = 0; i < skinSelectionScripts.Length; i++)
        {
            skinSelectionScripts[i].GetComponent<SkinSelectionScript>().setPrice(amount_unlocked);
        }

        lock_animator.SetTrigger("Purchased");
    }

    public void ToggleHighlight(bool on)
    {
        // Locked slots the player cannot afford, and unavailable slots, keep their current base
        // sprite.
        if(state == SaveSystem.SkinState.UNLOCKED || state == SaveSystem.SkinState.USED || 
            (state == SaveSystem.SkinState.LOCKED && GameObject.FindGameObjectWithTag("GameController").GetComponent<LevelSelectController>().getScore() >= stars_needed))
        {
            if (on)
            {
                baseRenderer.sprite = baseHighlighted;
            }
            else
            {
                baseRenderer.sprite = baseNormal;
            }
        
        }
        
    }

    private IEnumerator LockFade()
    {
        yield return new WaitForSeconds(2f);
    }
}
