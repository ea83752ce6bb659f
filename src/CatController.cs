/*
 * Drives a cat through a repeating cycle. After a random initial delay it posts warning and entry
 * sounds, walks to starting_pos, then makes several short random wanders with pauses between them,
 * and finally targets the nearest PlantPot. If nothing blocks the straight line to that plant it
 * walks there, calls KnockOver and flees; otherwise it wanders around the plant and tries again
 * after the next pause. FixedUpdate reads the shared flags cat_appeared, wandering, waiting,
 * fleeing and chasing_plant to choose each step, while the coroutines change those flags over
 * time. On reaching its flee point, CatReenter clears everything and, after a random delay,
 * restarts the entry from the position recorded in Start.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class CatController : MonoBehaviour
{
    //Attributes
    public float cat_speed = 5f;
    /// <summary>
    /// Multiplies the step length while fleeing and is also written to the animator "speed" float,
    /// so one value sets both movement and animation rate.
    /// </summary>
    public float cat_flee_mulitplier = 1.25f;
    
    /// <summary>
    /// Half-size of the box around the current objective in which newObjective samples the next
    /// wander target on each axis.
    /// </summary>
    public Vector2 wander_variation;

    public float min_wander_amount = 2f;
    /// <summary>
    /// Random range rounded to a whole number, e.g. Random.Range(2, 3) returning 2.6 gives 3. Once
    /// wander_counter reaches it, the next pause ends in SelectObjective instead of another wander.
    /// </summary>
    private int true_wander_amount;
    public float max_wander_amount = 3f;
    private int wander_counter;
    public float min_cat_wait_time = 2f;
    public float max_cat_wait_time = 3f;
    /// <summary>
    /// Rounded the same way, so every pause lasts a whole number of seconds.
    /// </summary>
    private int true_cat_wait_time;
    public float min_respawn_time = 5f;
    public float max_respawn_time = 7f;

    public float minimum_wander_distance = 1f;
    /// <summary>
    /// Scales the path to a wander target so the cat stops short of it: with 0.75, a target 4 units
    /// away becomes 3.
    /// </summary>
    public float collision_offset_modifier = 0.75f;

    public float minInitialWait;
    public float maxInitialWait;
    public float catWarningTime;
    /// <summary>
    /// Each sound is posted at most once per appearance; CatReenter clears all three flags for the
    /// next visit.
    /// </summary>
    private bool catHasWarned, catHasEntered, catHasBeenPissed;

    private Vector2 objective;
    private bool cat_appeared;

    public Vector2 starting_pos;
    /// <summary>
    /// Position captured in Start; CatReenter teleports the cat back here before every re-entry.
    /// </summary>
    private Vector2 original_pos;

    /// <summary>
    /// wandering stays true from arrival at starting_pos until CatReenter. waiting is true while a
    /// WaitAndWander pause runs and blocks FixedUpdate from starting another one.
    /// </summary>
    bool wandering, waiting;

    public bool fleeing;
    private Vector2 fleeing_pos;

    public LayerMask chase_mask;
    public LayerMask wander_mask;
    public LayerMask flee_mask;

    [HideInInspector]
    public Animator animator;

    private Vector2 pos2d;

    void Start()
    {
        // Recorded before anything moves the cat, so it is the spawn point for every later
        // re-entry.
        original_pos = transform.position;
        //Calulate true wander amount (inbetween range)
        true_cat_wait_time = Mathf.RoundToInt(Random.Range(min_cat_wait_time, max_cat_wait_time));
        true_wander_amount = Mathf.RoundToInt(Random.Range(min_wander_amount, max_wander_amount));
        animator = GetComponent<Animator>();

        catHasWarned = false;
        catHasEntered = false;
        catHasBeenPissed = false;

        // The cat stays idle until InitialWait and then CatEnter set cat_appeared.
        StartCoroutine(InitialWait(Random.Range(minInitialWait, maxInitialWait)));
    }

    /// <summary>
    /// Time.deltaTime read inside FixedUpdate returns the fixed step, so Move advances a constant
    /// distance per call.
    /// </summary>
    private void FixedUpdate()
    {
        Vector2 currPos = new Vector2(transform.position.x, transform.position.y);
        if (!fleeing)
        {
            if (cat_appeared && !wandering)
            {
                // An exact-equality test works here because Vector2.MoveTowards returns the
                // destination itself once it is within one step.
                if (Approximately(currPos, starting_pos))
                {
                    wandering = true;
                    // Seeds objective with starting_pos so the first newObjective samples around
                    // it.
                    objective = transform.position;
                    StartCoroutine(WaitAndWander(true_cat_wait_time));
                }
                else
                {
                    Move(starting_pos);
                }
            }
            else if (wandering)
            {
                if (Approximately(currPos, objective))
                {
                    if (chasing_plant)
                    {
                        // Passes the cat's x so the plant can tell which side it was hit from; the
                        // cat then flees immediately.
                        objective_plant.GetComponent<PlantController>().KnockOver(transform.position.x);
                        Escape();
                        animator.SetBool("IsMoving", false);
                    }
                    else if (!waiting && wander_counter < true_wander_amount)
                    {
                        StartCoroutine(WaitAndWander(true_cat_wait_time));
                    }
                    else if (!waiting && wander_counter >= true_wander_amount)
                    {
                        StartCoroutine(WaitAndWander(true_cat_wait_time, true));
                    }
                }
                else
                {
                    // Clears waiting while walking, since the pause that produced this objective
                    // is already over.
                    waiting = false;
                    Move(objective);
                }
            }
        }
        else
        { //If exit the circle, fleeing
            if (Approximately(currPos, fleeing_pos))
            {
                animator.SetBool("IsMoving", false);
                // CatReenter sets fleeing to false at once, so this branch runs only once per
                // flight.
                StartCoroutine(CatReenter());
            }
            else
                Move(fleeing_pos);
        }
    }

    private bool chasing_plant = false;
    private GameObject objective_plant;
    //Cat will chase closest plant if it idles for too long
    private void SelectObjective()
    {
        List<GameObject> plants = new List<GameObject>(GameObject.FindGameObjectsWithTag("PlantPot"));
        float dist = Vector3.Distance(transform.position, plants[0].transform.position);
        objective = new Vector2(plants[0].transform.position.x, plants[0].transform.position.y);
        objective_plant = plants[0];

        //Calculate shortest distance from cat
        foreach (GameObject plant in plants)
        {
            if (Vector3.Distance(transform.position, plant.transform.position) < dist)
            {
                objective = new Vector2(plant.transform.position.x, plant.transform.position.y);
                dist = Vector3.Distance(transform.position, plant.transform.position);
                objective_plant = plant;
            }
        }

        //Check if there is an collision between cat and closest plant
        pos2d = new Vector2(transform.position.x, transform.position.y);
        Vector2 dir = objective - pos2d;
        float dist2 = dir.magnitude;
        LayerMask mask = chase_mask;

        // On a hit, objective already holds the plant position, so newObjective wanders around the
        // plant. chasing_plant stays false and wander_counter is still at or over the limit, so
        // the next pause calls SelectObjective again.
        if (Physics2D.Raycast(pos2d, dir.normalized, dist2, mask))
        {
            newObjective();
        }
        else
        {
            //Cat is now chasing plant
            chasing_plant = true;
        }


    }

    /// <summary>
    /// Advances one step of cat_speed × Time.deltaTime toward destination, e.g. 5 × 0.02 = 0.1
    /// units, or 0.125 with the 1.25 flee multiplier.
    /// </summary>
    private void Move(Vector2 destination)
    {
        //Animator stuff
        if (!animator.GetBool("IsMoving"))
        {
            animator.SetBool("IsMoving", true);
        }
        Vector2 currPos = new Vector2(transform.position.x, transform.position.y);

        Vector2 nextPos = new Vector2();
        if (fleeing)
        {
            // Posts the flee sound once per appearance, on the first flee step.
            if (!catHasBeenPissed)
            {
                catHasBeenPissed = true;
                AkSoundEngine.PostEvent("Cat_Pissed", gameObject);
            }
            animator.SetBool("IsFleeing", true);
            nextPos = Vector2.MoveTowards(currPos, destination, cat_speed * cat_flee_mulitplier * Time.deltaTime);
            animator.SetFloat("speed", cat_flee_mulitplier);
        }
        else
        {
            nextPos = Vector2.MoveTowards(currPos, destination, cat_speed * Time.deltaTime);
        }

        //Flip cat
        if (nextPos.x < transform.position.x)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else if (nextPos.x > transform.position.x)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        //Move cat
        transform.position = new Vector3(nextPos.x, nextPos.y, transform.position.z);
    }

    private bool Approximately(Vector2 v1, Vector2 v2)
    {
        if (Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y)) return true;
        return false;
    }

    /// <summary>
    /// Repeats the sampling until the candidate is at least minimum_wander_distance away and its
    /// horizontal offset is not smaller than its vertical one. Each pass overwrites objective, so a
    /// rejected candidate becomes the center of the next sampling box.
    /// </summary>
    private void newObjective()
    {
        float x = 0f, y = 0f;
        Vector2 dir;
        do
        {
            x = Random.Range(objective.x - wander_variation.x, objective.x + wander_variation.x);
            y = Random.Range(objective.y - wander_variation.y, objective.y + wander_variation.y);

            Vector2 possible_obj = new Vector2(x, y);

            pos2d = new Vector2(transform.position.x, transform.position.y);
            dir = possible_obj - pos2d;
            float dist = dir.magnitude;
            LayerMask mask = wander_mask;


            RaycastHit2D hit;
            // A wall on the way replaces the candidate with the hit point. Example: target 4 units
            // right with a wall at 2 gives 2, then 1.5 after the 0.75 scaling.
            if (hit = Physics2D.Raycast(pos2d, dir.normalized, dist, mask))
            {
                possible_obj = hit.point;
                Debug.Log("CAT FOUND: " + hit.collider.name);
            }
            dir = possible_obj - pos2d;
            dir *= collision_offset_modifier;
            possible_obj = pos2d + dir;

            objective = possible_obj;

            dir = objective - pos2d;
        } while (dir.magnitude < minimum_wander_distance || Mathf.Abs(dir.x) < Mathf.Abs(dir.y));//make sure the cat has to wander at least 1 distance, and also that it wanders horizontally more than vertically
        
        // Lets the next arrival at the objective start another pause.
        waiting = false;

    }

    /// <summary>
    /// Casts up to 90 rays of length 100 against flee_mask, toward (-1,0), (-1,-1), (-1,-2) and so
    /// on. The first clear direction sets fleeing_pos to 20 times that vector from the cat, e.g.
    /// r=2 gives an offset of (-20,-40). If every ray hits, fleeing_pos keeps its previous value.
    /// </summary>
    public void Escape()
    {
        fleeing = true;

        pos2d = new Vector2(transform.position.x, transform.position.y);
        Vector2 dir = Vector2.right * -1; //(-1,0)
        int r = 0;

        RaycastHit2D ray;
        do
        {
            ray = new RaycastHit2D();
            dir.y = r * -1;
            if (ray = Physics2D.Raycast(pos2d, dir, 100f, flee_mask))
            {
                r++;
                Debug.Log("Escaping: " + ray.collider.gameObject.name);
                Debug.Log("Attempts: " + r);
            }
            else
            {
                fleeing_pos = transform.position + new Vector3(dir.x, dir.y, transform.position.z) * 20;
            }
        } while (ray && r < 90);
    }

    /// <summary>
    /// wander_counter grows only after the wait ends, so a counter of 2 means two completed pauses.
    /// </summary>
    IEnumerator WaitAndWander(float secs, bool towards_plant = false)
    {
        waiting = true;
        animator.SetBool("IsMoving", false);
        yield return new WaitForSeconds(secs);
        wander_counter++;
        if (!towards_plant)
        {
            newObjective();
        }
        else
        {
            SelectObjective();
        }
    }

    IEnumerator InitialWait(float secs)
    {
        animator.SetBool("IsMoving", false);
        yield return new WaitForSeconds(secs);
        StartCoroutine(CatEnter());
    }

    /// <summary>
    /// Posts the warning after 0.25 s and the entry sound after catWarningTime more; only then does
    /// cat_appeared let FixedUpdate walk the cat in. wander_counter is reset here for each visit.
    /// </summary>
    IEnumerator CatEnter()
    {
        yield return new WaitForSeconds(0.25f);

        if (!catHasWarned)
        {
            Debug.Log("PurringStarting");
            catHasWarned = true;
            AkSoundEngine.PostEvent("Cat_Warning", gameObject);
        }

        yield return new WaitForSeconds(catWarningTime);

        if (!catHasEntered)
        {
            catHasEntered = true;
            AkSoundEngine.PostEvent("Cat_Enter", gameObject);
        }

        cat_appeared = true;
        wander_counter = 0;
    }

    /// <summary>
    /// Every flag is cleared before the delay, and cat_appeared and wandering are both false, so
    /// FixedUpdate idles until CatEnter runs again.
    /// </summary>
    IEnumerator CatReenter()
    {
        fleeing = false;
        animator.SetBool("IsFleeing", false);
        animator.SetFloat("speed", 1f);
        wandering = false;
        cat_appeared = false;

        catHasWarned = false;
        catHasEntered = false;
        catHasBeenPissed = false;

        chasing_plant = false;
        objective_plant = null;

        yield return new WaitForSeconds(Random.Range(min_respawn_time, max_respawn_time));
        transform.position = original_pos;
        animator.SetBool("IsMoving", false);
        StartCoroutine(CatEnter());
    }
}
