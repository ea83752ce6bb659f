/*
 * Reads the saved options once on wake, shows the UI canvas tagged for the chosen language and
 * hides the other one. On the LevelSelect scene it also deactivates every Player-tagged object
 * except the one whose name matches that language, so only one character stays in play. Only the
 * exact strings "Spanish" and "English" are handled; any other value leaves the canvases and
 * players as the scene set them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LanguageSelector : MonoBehaviour
{
    private Options current_options;

    void Awake()
    {
        current_options = SaveSystem.LoadOptions();
        if (current_options.language == "Spanish")
        {
            GameObject.FindGameObjectWithTag("CanvasSpanish").SetActive(true);
            GameObject.FindGameObjectWithTag("CanvasEnglish").SetActive(false);
            Scene currentScene = SceneManager.GetActiveScene();
            if (currentScene.name == "LevelSelect")
            {
                // The skip is by exact object name, so a renamed character would be switched off
                // with the rest.
                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                foreach (var player in players)
                {
                    if (player.name == "LevelBruceSpanish")
                    {
                        continue;
                    }
                    player.SetActive(false);
                }
            }
        }
        // Same steps as the Spanish branch, with the tags and the kept name swapped.
        if (current_options.language == "English")
        {
            GameObject.FindGameObjectWithTag("CanvasEnglish").SetActive(true);
            GameObject.FindGameObjectWithTag("CanvasSpanish").SetActive(false);
            Scene currentScene = SceneManager.GetActiveScene();
            if (currentScene.name == "LevelSelect")
            {
                GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
                foreach (var player in players)
                {
                    if (player.name == "LevelBruceEnglish")
                    {
                        continue;
                    }
                    player.SetActive(false);
                }
            }
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
