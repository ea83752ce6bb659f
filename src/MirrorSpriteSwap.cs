using UnityEngine;

/// <summary>
/// Marks a mirror's sprite swap; MirrorController looks it up.
/// </summary>
public class MirrorSpriteSwap : MonoBehaviour
{
}
