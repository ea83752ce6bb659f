using UnityEngine;

/// <summary>
/// The player in a level: what it holds, the level's watering can, and the pause toggle.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public GameObject active_item;
    public GameObject can;
    public GameObject pauseMenu;

    private PlayerInput input;

    void Awake()
    {
        input = new PlayerInput();
        input.Player.PauseToggle.started += ctx => TogglePause();
    }

    public void TogglePause()
    {
        if (!pauseMenu.activeSelf)
        {
            pauseMenu.GetComponent<PauseScript>().toggledStart = true;
            pauseMenu.SetActive(true);
            Time.timeScale = 0f;
        }
        else
        {
            pauseMenu.SetActive(false);
            Time.timeScale = 1f;
        }
    }

    void OnEnable()
    {
        input.Player.Enable();
    }

    void OnDisable()
    {
        input.Player.Disable();
    }
}
