/*
 * Runs a repeating alien visit. After a random delay the alien appears at a vent and walks to that
 * vent's objective. There it either knocks over a plant pot or switches off the lights, then walks
 * back, disappears and schedules the next visit. Coroutines drive the timed steps, while Update
 * moves the alien according to the returning and moving flags, with returning taking priority.
 * Flee cuts a visit short by sending the alien back. DespawnAlien resets every flag before
 * starting the next SpawnAlien, so each visit begins from the same state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AlienController : MonoBehaviour
{
    /// <summary>
    /// Distance per second passed to MoveTowards.
    /// </summary>
    public float speed = 1;
    /// <summary>
    /// Bounds in seconds of the random wait before each visit; three more seconds follow before the
    /// alien appears.
    /// </summary>
    public float min_spawn_time = 2.0f;
    public float max_spawn_time = 3.0f;

    private bool appeared = false;
    private bool moving = false;

    private bool returning = false;

    /// <summary>
    /// Set once the plant or switch action has finished. Until then, Update calls ObjectiveReached
    /// every frame the alien stands in place.
    /// </summary>
    private bool objectiveReached = false;

    /// <summary>
    /// Guards SwitchAnimDone so those repeated ObjectiveReached calls start the light sequence only
    /// once per visit; it is cleared only in DespawnAlien.
    /// </summary>
    private bool switchingOffLights = false;

    private bool lightswitch = false;

    private bool arrived = false;

    private GameObject vent;
    private GameObject objective;
    private Vector3 origin;
    public Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        objectiveReached = false;
        StartCoroutine(SpawnAlien());
    }

    // Update is called once per frame
    void Update()
    {
        if (returning)
        {
            Vector2 current = new Vector3(transform.position.x, transform.position.y);
            Vector2 destination = new Vector3(vent.transform.position.x, vent.transform.position.y);

            // The return ends only when the position matches the vent almost exactly.
            // Vector2.MoveTowards lands on its target once it is within one step, so this is
            // reached.
            if (Approximately(current, vent.transform.position))
            {
                Returned();
            }
            else
            {
                Move(destination);
            }
        }
        else if (moving)
        {
            Vector2 current = new Vector3(transform.position.x, transform.position.y);
            // Plant pots are approached at a point 0.2 below them and count as reached within 0.3
            // of it; the switch must be reached at its exact position.
            Vector2 destination = new Vector3(objective.transform.position.x, objective.transform.position.y - 0.2f);
            if (objective.gameObject.tag == "Switch")
            {
                arrived = Approximately(current, objective.transform.position);
                destination = new Vector3(objective.transform.position.x, objective.transform.position.y);
            }
            else
            {
                arrived = (Vector2.Distance(current, new Vector2(objective.transform.position.x, objective.transform.position.y - 0.2f)) < 0.3f);
            }
            if (arrived)
            {
                if (!objectiveReached)
                {
                    ObjectiveReached();
                }
            }
            else 
            {
                Move(destination);
            }
        }
    }

    /// <summary>
    /// Steps toward destination at speed units per second, keeping z. The sprite faces left on a
    /// leftward step and right on a rightward step, and stays as it is on a purely vertical step.
    /// </summary>
    void Move(Vector2 destination)
    {
        if (!animator.GetBool("IsMoving"))
        {
            animator.SetBool("IsMoving", true);
        }
        Vector2 step = Vector2.MoveTowards(new Vector2(transform.position.x, transform.position.y), destination, speed * Time.deltaTime);
        if(step.x < transform.position.x)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else if (step.x > transform.position.x)
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }
        transform.position = new Vector3(step.x, step.y, transform.position.z);
    }

    /// <summary>
    /// Picks random vents until one reports its objective available, then records that vent, its
    /// position and its objective. At least one such vent must exist.
    /// </summary>
    void SelectVent()
    {
        GameObject[] vents = GameObject.FindGameObjectsWithTag("Vent");
        int rand = 0;
        do
        {
            rand = Random.Range(0, vents.Length);
        } while (!vents[rand].GetComponent<VentController>().isObjectiveAvailable());
        vent = vents[rand];
        origin = vent.transform.position;
        objective = vent.GetComponent<VentController>().objective;
    }
    /// <summary>
    /// Chooses the nearest of all plant pots and the switch. Only a strictly smaller distance
    /// replaces the current pick, so ties keep the earlier entry.
    /// </summary>
    void SelectObjective() 
    {
        GameObject switch_ = GameObject.FindGameObjectWithTag("Switch");
        List<GameObject> objectives = new List<GameObject>(GameObject.FindGameObjectsWithTag("PlantPot"));
        objectives.Add(switch_);
        float min_distance = Vector3.Distance(transform.position, objectives[0].transform.position);
        objective = objectives[0];
        foreach(GameObject objective in objectives)
        {
            float new_distance = Vector3.Distance(transform.position, objective.transform.position);
            Debug.Log("Name: " + objective.name + " Distance: " + new_distance);
            if (Vector3.Distance(transform.position, objective.transform.position) < min_distance)
            {
                Debug.Log(this.objective.name);
                this.objective = objective;
                min_distance = Vector3.Distance(transform.position, objective.transform.position);
            }
        }
        Debug.Log("Alien Objective: " + this.objective.name);
    }
    
    /// <summary>
    /// Acts only after the alien has appeared and sends it straight back to its vent. The walking
    /// sound restarts if the switch animation had stopped it.
    /// </summary>
    public void Flee()
    {
        if (appeared)
        {
            // Ends a switch visit cut short, so its coroutine cannot send a later alien back.
            StopAllCoroutines();
            if (animator.GetBool("SwitchArrival"))
            {
                AkSoundEngine.PostEvent("Start_Alien_Walking", gameObject);
            }
            animator.SetBool("SwitchArrival", false);
            returning = true;
            moving = false;
        }
    }
    /// <summary>
    /// A plant pot is knocked over at once, with the alien's x passed along; the switch instead
    /// starts the timed light sequence.
    /// </summary>
    void ObjectiveReached()
    {
        if (objective.tag == "PlantPot")
        {
            objective.GetComponent<PlantController>().KnockOver(this.transform.position.x);
            
            objectiveReached = true;
            returning = true;
        }
        else
        {
            animator.SetBool("SwitchArrival", true);
            StartCoroutine(SwitchAnimDone());
        }
   }
    /// <summary>
    /// Waits half the current animation clip, switches off the lights, waits the other half, then
    /// sends the alien back. Any call made while switchingOffLights is true ends at once.
    /// </summary>
    IEnumerator SwitchAnimDone()
    {
        if (!switchingOffLights)
        {
            switchingOffLights = true;
            AkSoundEngine.PostEvent("Stop_Alien_Walking", gameObject);
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length/2);
            objective.transform.parent.gameObject.GetComponent<SwitchController>().TurnOffLights();

            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length/2);
            AkSoundEngine.PostEvent("Start_Alien_Walking", gameObject);
            animator.SetBool("SwitchArrival", false);
            objectiveReached = true;
            returning = true;
            moving = false;
        }
    }

    /// <summary>
    /// Runs once per return: DespawnAlien clears returning before its first wait, so Update stops
    /// calling this on the next frame.
    /// </summary>
    void Returned()
    {
        vent.GetComponentInChildren<Animator>().SetTrigger("AlienAppear");
        StartCoroutine(DespawnAlien());
    }
    /// <summary>
    /// The alien appears after the random wait plus three seconds and starts walking 0.25 seconds
    /// later. With the defaults 2 and 3, it appears between 5 and 6 seconds after the call.
    /// </summary>
    IEnumerator SpawnAlien()
    {
        yield return new WaitForSeconds(Random.Range(min_spawn_time, max_spawn_time));
        Debug.Log("Alien Spawning Sound");

        yield return new WaitForSeconds(3.0f);
        SelectVent();

        transform.position = vent.transform.position;
        vent.GetComponentInChildren<Animator>().SetTrigger("AlienAppear");
        AkSoundEngine.PostEvent("Move_Vent", gameObject);
        Debug.Log("Alien Appearing from the vent");

        yield return new WaitForSeconds(0.25f);
        AkSoundEngine.PostEvent("Start_Alien_Walking", gameObject);
        appeared = true;
        moving = true;

        yield return null;
    }
    /// <summary>
    /// Clears every visit flag immediately. After 0.25 seconds it parks the alien at (100, 100,
    /// 100) and starts the next spawn.
    /// </summary>
    IEnumerator DespawnAlien()
    {
        if (appeared){
            AkSoundEngine.PostEvent("Stop_Alien_Walking", gameObject);
            AkSoundEngine.PostEvent("Move_Vent", gameObject);
        }

            lightswitch = false;
        switchingOffLights = false;
       

        appeared = false;
        moving = false;
        returning = false;
        objectiveReached = false;

        yield return new WaitForSeconds(0.25f);
        transform.position = new Vector3(100f, 100f, 100f);
        StartCoroutine(SpawnAlien());
        Debug.Log("Alien Despawning");
        yield return null;
    }

    /// <summary>
    /// Compares each axis with Mathf.Approximately, whose tolerance is tied to float precision, so
    /// the points must be effectively identical.
    /// </summary>
    private bool Approximately(Vector2 v1, Vector2 v2)
    {
        if(Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y))
        {
            return true;
        }
        return false;
    }
}
