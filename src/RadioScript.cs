using UnityEngine;

/// <summary>
/// Cycles through paired start and end Wwise events, one pair per song.
/// </summary>
public class RadioScript : MonoBehaviour
{
    public AK.Wwise.Event[] songStarts;
    public AK.Wwise.Event[] songEnds;
    int currentSong;
    bool isPlaying;
    public GameObject musicNotes;

    // Start is called before the first frame update
    void Start()
    {
        currentSong = 0;
    }
    public void TriggerRadio()
    {
        if(!isPlaying)
        {
            //play first
            isPlaying = true;
            // The first trigger only starts the current song; later triggers end it and move on.
            AkSoundEngine.PostEvent(songStarts.GetValue(currentSong).ToString(), gameObject);
        } 
        else
        {
            //play
            AkSoundEngine.PostEvent(songEnds.GetValue(currentSong).ToString(), gameObject);
            Debug.Log("Before: " + songEnds.GetValue(currentSong).ToString());
            if(!musicNotes.activeInHierarchy){
                musicNotes.SetActive(true);
            }

            //increment to next song
            currentSong += 1;

            //is at end of array, go back to start
            if(currentSong >= songStarts.Length)
            {
                // With N songs, after the last one the index returns to 0 and nothing plays until
                // the next trigger, which starts song 0 again.
                currentSong = currentSong - songStarts.Length;
                isPlaying = false;
                musicNotes.SetActive(false);//music notes wont show if there are no songs playing
            }
            else
            {
                AkSoundEngine.PostEvent(songStarts.GetValue(currentSong).ToString(), gameObject);
                Debug.Log("After: " + songStarts.GetValue(currentSong).ToString() + " and " + currentSong);

            }
        }
        
    }
    // Update is called once per frame
    void Update()
    {
    }
}
