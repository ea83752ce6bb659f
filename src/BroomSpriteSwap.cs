/*
 * Swap shows the interactable sprite when given true and the uninteractable one otherwise; Start
 * caches the renderer and shows the uninteractable sprite first.
 */
using UnityEngine;

public class BroomSpriteSwap : MonoBehaviour
{
    public Sprite uninteractable;
    public Sprite interactable;

    SpriteRenderer renderer;
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
        Swap(false);
    }

    public void Swap(bool is_close)
    {

        if (is_close)
        {
            renderer.sprite = interactable;
        }
        else
        {
            renderer.sprite = uninteractable;
        }
    }
}
