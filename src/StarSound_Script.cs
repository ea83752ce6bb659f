/*
 * Posts four Wwise events on this object; the win and lose sounds also call DelayAppear on the
 * EndScript found in a parent.
 */
using UnityEngine;

public class StarSound_Script : MonoBehaviour
{
    public AK.Wwise.Event starSound;
    public AK.Wwise.Event starSoundEnd;
    public AK.Wwise.Event winSound;
    public AK.Wwise.Event loseSound;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void PlayStarSound()
    {
    
        starSound.Post(gameObject);
    }

    public void PlayStarSoundEnd()
    {
        starSoundEnd.Post(gameObject);
    }

    public void PlayWinSound()
    {
        winSound.Post(gameObject);
        GetComponentInParent<EndScript>().DelayAppear();
    }

    public void PlayLoseSound()
    {
        loseSound.Post(gameObject);
        GetComponentInParent<EndScript>().DelayAppear();
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
}
