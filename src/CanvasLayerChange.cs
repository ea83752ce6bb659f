/*
 * Sets a canvas's sorting order from its height so lower objects draw in front; non-static
 * canvases recompute it whenever their y changes.
 */
using UnityEngine;

public class CanvasLayerChange : MonoBehaviour
{
    private Canvas thisCanvas;
    private int currentLayer;
    [Range(0, 4)]
    [Tooltip("for tweaking other stuff")]
    public int layerAlteration;
    [Range(-5, 10)]
    [Tooltip("for tweaking based on height")]
    public int heightAlteration;
    public bool isStatic = true;
    private float previousY;

    // Start is called before the first frame update
    void Start()
    {
        thisCanvas = GetComponent<Canvas>();

        if (!thisCanvas) Debug.Log(name + "'s SpriteRenderer is missing");

        // Maps y from -3.5 to 3.2 onto orders 500 down to 0 in steps of 5. For y 0, 3.5/6.7*100 ≈
        // 52.24 rounds to 52, times 5 is 260, giving order 240 before the tweaks.
        currentLayer = 500 - ((Mathf.RoundToInt((transform.position.y + 3.5f) / 6.7f * 500 / 5) * 5));
        previousY = transform.position.y;
        thisCanvas.sortingOrder = currentLayer + layerAlteration + heightAlteration * 5;

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Recomputes only for non-static canvases that are enabled and have moved vertically since the
    /// last check.
    /// </summary>
    void FixedUpdate()
    {
        if (!isStatic)
        {
            if (thisCanvas.enabled && previousY != transform.position.y)
            {
                currentLayer = 500 - ((Mathf.RoundToInt((transform.position.y + 3.5f) / 6.7f * 500 / 5) * 5));
                previousY = transform.position.y;
                thisCanvas.sortingOrder = currentLayer + layerAlteration + heightAlteration * 5;
            }
        }
    }
}
