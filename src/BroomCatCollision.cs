using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A short-lived hit area: it makes the cat escape on contact and removes itself after 0.2 seconds
/// either way.
/// </summary>
public class BroomCatCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(DestroyWithTime());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log(collision.tag);
        if(collision.tag == "CatTrigger")
        {
            // The CatController sits on a parent of the trigger collider.
            collision.GetComponentInParent<CatController>().Escape();
            Destroy(this.gameObject);
        }
        
    }
    IEnumerator DestroyWithTime()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(this.gameObject);
    }
}
