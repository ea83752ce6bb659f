using UnityEngine;

public class PlantBeamCollision : MonoBehaviour
{

    private PlantController plant;

    // Start is called before the first frame update
    void Start()
    {
        plant = GetComponentInParent<PlantController>();
        if (plant == null)
            Debug.LogError("Plant Script not FOUND");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "LightBeam")
        {
            // Runs every physics step the beam overlaps, so the plant is re-marked lit and
            // BeingLit is called repeatedly, not once.
            plant.sun_lit = true;
            plant.BeingLit();
        }
    }
}
