/*
 * Swap shows the interactable sprite when given true and the uninteractable one otherwise, on the
 * renderer cached in Start.
 */
using UnityEngine;

public class AlarmSpriteSwap : MonoBehaviour
{
    public Sprite uninteractable;
    public Sprite interactable;

    SpriteRenderer renderer;
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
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
