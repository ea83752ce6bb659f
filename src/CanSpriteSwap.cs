using UnityEngine;

/// <summary>
/// The watering can shows one of four sprites: empty or filled, near the player or not.
/// </summary>
public class CanSpriteSwap : MonoBehaviour
{
    public Sprite uninteractable;
    public Sprite interactable;
    public Sprite filledUninteractable;
    public Sprite filledInteractable;

    SpriteRenderer renderer;
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    public void Swap(bool is_close, bool filled)
    {
        if (filled)
        {
            renderer.sprite = is_close ? filledInteractable : filledUninteractable;
        }
        else
        {
            renderer.sprite = is_close ? interactable : uninteractable;
        }
    }
}
