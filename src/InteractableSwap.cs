using UnityEngine;

public class InteractableSwap : MonoBehaviour
{
    public Sprite interactable;
    public Sprite uninteractable;
    private SpriteRenderer renderer;
    // Start is called before the first frame update
    void Start()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Only a true argument changes the sprite; passing false leaves whatever sprite is currently
    /// shown.
    /// </summary>
    public void Swap(bool is_close)
    {
        if(is_close)
        {
            renderer.sprite = interactable;
        }
    }
}
