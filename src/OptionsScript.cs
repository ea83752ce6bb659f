using UnityEngine;

/// <summary>
/// Marks the options canvas; the main menu looks for it to know the player came back from Options.
/// </summary>
public class OptionsScript : MonoBehaviour
{
}
