using UnityEngine;

/// <summary>
/// Holds the prompt sprites, with parallel Controller variants for gamepad input.
/// </summary>
public class SpriteHolder : MonoBehaviour
{
    public Sprite[] levelTexts;
    public Sprite pickupCanText;
    public Sprite fillCanText;

    // Controller Sprites
    public Sprite[] levelTextsController;
    public Sprite pickupCanTextController;
    public Sprite fillCanTextController;

    // end

    public Sprite[] skinTexts;

    // Controller
    public Sprite[] skinTextsController;

    public Sprite tutorialText;

    public Sprite tutorialTextController;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
