using UnityEngine;

/// <summary>
/// The object is active for Awake and then turns itself off in its first Start.
/// </summary>
public class DeactivateOnStart : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
