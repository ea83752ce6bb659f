/*
 * Sets the sorting order of a sprite, and of a particle renderer on the same object, from its
 * world y so that lower objects draw in front. Start computes the order once. FixedUpdate
 * recomputes it only for non-static, enabled sprites whose y has changed since the last
 * computation.
 */
using UnityEngine;

public class SpriteLayerChange : MonoBehaviour
{
    //get to sprite renderer component

    SpriteRenderer thisSpriteRenderer;
    int currentLayer;

    [Range(0, 4), Tooltip("for tweaking other stuff")]
    public int layerAlteration;
    [Range(-30, 30), Tooltip("for tweaking based on height")]
    public int heightAlteration;

    public bool isStatic = true;

    float previousY;

    // Start is called before the first frame update
    void Start()
    {
        thisSpriteRenderer = GetComponent<SpriteRenderer>();
        if (!thisSpriteRenderer) { Debug.Log(this.name + "'s SpriteRenderer is missing"); }

        // y from -3.5 to 3.2 maps to orders 500 down to 0 in steps of 5; for y = 0, 3.5 / 6.7 *
        // 100 = 52.24 rounds to 52, giving 500 - 260 = 240.
        currentLayer = 500 - Mathf.RoundToInt((transform.position.y + 3.5f) / 6.7f * 500 / 5 ) * 5;

        previousY = transform.position.y;

        // A layerAlteration of 0 to 4 stays inside one step of 5, while each unit of
        // heightAlteration shifts the order by a whole step.
        thisSpriteRenderer.sortingOrder = currentLayer + layerAlteration + (heightAlteration * 5);

        if (GetComponent<ParticleSystemRenderer>() != null)
        {
            GetComponent<ParticleSystemRenderer>().sortingOrder = currentLayer + layerAlteration + (heightAlteration * 5);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void FixedUpdate()
    {
        if (isStatic == false && thisSpriteRenderer.enabled && previousY != transform.position.y) 
        {
            UpdateLayer();
        }
    }

    public void UpdateLayer()
    {
        currentLayer = 500 - Mathf.RoundToInt((transform.position.y + 3.5f) / 6.7f * 500 / 5) * 5;

        previousY = transform.position.y;

        thisSpriteRenderer.sortingOrder = currentLayer + layerAlteration + (heightAlteration * 5);

        if (GetComponent<ParticleSystemRenderer>() != null)
        {
            GetComponent<ParticleSystemRenderer>().sortingOrder = currentLayer + layerAlteration + (heightAlteration * 5);
        }
    }

    public void LowerCurtain()
    {
        GetComponentInParent<LevelSelectScript>().LowerCurtain();
    }
}
