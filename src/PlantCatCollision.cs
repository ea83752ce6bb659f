using UnityEngine;

public class PlantCatCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Cat")
        {
            Debug.Log("Cat should knock up");
            // Passes the cat's x so the plant can tell which side it was hit from; the cat must
            // carry a CatController or the next lines throw.
            GetComponentInParent<PlantController>().KnockOver(collision.transform.position.x);

            CatController cat = collision.gameObject.GetComponent<CatController>();
            cat.Escape();

            // Cleared after Escape so the cat's walk animation stops even if Escape left it set.
            cat.animator.SetBool("IsMoving", false);
        }
    }
}
