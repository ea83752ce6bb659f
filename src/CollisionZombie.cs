using UnityEngine;

/// <summary>
/// Keeps the last collision received so other scripts can read it.
/// </summary>
public class CollisionZombie : MonoBehaviour
{
    public Collision2D collisionOut;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        collisionOut = collision;
    }
}
