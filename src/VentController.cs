using UnityEngine;

/// <summary>
/// A vent the alien comes out of, with the objective it goes for.
/// </summary>
public class VentController : MonoBehaviour
{
    public GameObject objective;

    /// <summary>
    /// A plant pot is free until it is knocked over, a light switch while its room is still lit.
    /// </summary>
    public bool isObjectiveAvailable()
    {
        if (objective.tag == "Switch")
        {
            return objective.transform.parent.GetComponent<SwitchController>().well_lit;
        }
        return !objective.GetComponent<PlantController>().knocked;
    }
}
