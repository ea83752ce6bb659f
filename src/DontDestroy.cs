using UnityEngine;

/// <summary>
/// Keeps this object across scene loads; loading its scene again creates another copy.
/// </summary>
public class DontDestroy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
