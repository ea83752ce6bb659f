/*
 * Randomizes a level at load. Awake enables one of two game controller objects at a random height.
 * Start keeps one random LavaLayout, moves the watering can, tap and mirror, and spawns three
 * random plants with at most one fan. Each placement is its own coroutine that tries one random
 * point per frame until the point is clear of layerMask, so placements finish over several frames.
 * The coroutines share pos and lastSpawned, but each sets and tests pos within a single frame, so
 * their tries do not mix.
 */
using System.Collections;
using UnityEngine;

public class HellScript : MonoBehaviour
{
    private GameObject[] Layouts;
    public GameObject tap;
    public GameObject mirror;
    private GameObject can;
    public GameObject collisionHelp;
    private bool fanSpawned;
    private Collider2D[] results;

    public GameObject gameController1;
    public GameObject gameController2;

    private int attempts;

    public LayerMask layerMask;
    public Transform BorderTop;
    public Transform BorderBottom;
    public Transform BorderLeft;
    public Transform BorderRight;

    private GameObject lastSpawned;

    public GameObject plantPrefab;
    public GameObject poisonPlantPrefab;
    public GameObject futurePlantPrefab;
    public GameObject fanPrefab;

    private Vector2 pos;
    bool near = true;

    private void Awake()
    {
        if (Random.Range(0f, 1f) > 0.5f)
        {
            gameController1.SetActive(true);
            gameController1.transform.position = new Vector3(gameController1.transform.position.x, Random.Range(-2.7f, 1.1f), gameController1.transform.position.z);
        }
        else
        {
            gameController2.SetActive(true);
            gameController2.transform.position = new Vector3(gameController2.transform.position.x, Random.Range(0.3f, 1.4f), gameController2.transform.position.z);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

        can = GameObject.FindGameObjectWithTag("WateringCan");

        // A placeholder at (100, 100) gives the first spawn something to measure its 4-unit
        // spacing against.
        lastSpawned = new GameObject();
        lastSpawned.transform.position = new Vector3(100f, 100f);


        // Tag lookup finds only active objects, so every layout must start active; all are then
        // hidden and one chosen layout is shown.
        Layouts = GameObject.FindGameObjectsWithTag("LavaLayout");

        int choice = Random.Range(0, Layouts.Length);

        foreach (var Layout in Layouts) { Layout.SetActive(false); }
        Layouts[choice].SetActive(true);


        StartCoroutine(MoveGameObject(can));
        StartCoroutine(MoveGameObject(tap));
        StartCoroutine(MoveGameObject(mirror));


        //Spawn the other objects
        int count = Random.Range(2, 3);
        // Integer Random.Range excludes its maximum, so count is always 2 and the loop runs three
        // times. Each pass picks a plant half the time, a poison plant a quarter of the time and a
        // future plant a quarter of the time. The first poison plant also brings the fan.
        for (int i = 0; i <= count; i++)
        {
            if (Random.Range(0f, 1f) > 0.5f)
            {
                StartCoroutine(SpawnGameObject(plantPrefab));
            }
            else if (Random.Range(0f, 1f) > 0.5f)
            {
                StartCoroutine(SpawnGameObject(poisonPlantPrefab));

                if (!fanSpawned)
                {
                    fanSpawned = true;
                    StartCoroutine(SpawnGameObject(fanPrefab));
                }
            }
            else
            {
                StartCoroutine(SpawnGameObject(futurePlantPrefab));
            }
        }
    }

    private IEnumerator SpawnGameObject(GameObject prefab)
    {

        do
        {

            yield return null;
            // Spacing is checked only against the most recently spawned object, not against every
            // earlier one.
            pos.x = Random.Range(BorderLeft.position.x, BorderRight.position.x);
            pos.y = Random.Range(BorderBottom.position.y, BorderTop.position.y);


        } while (Physics2D.OverlapCircle(new Vector2(pos.x, pos.y), 0.75f, layerMask) || Vector2.Distance(new Vector2(pos.x, pos.y), lastSpawned.transform.position) < 4);

        Debug.Log("Distance: " + Vector2.Distance(new Vector2(pos.x, pos.y), lastSpawned.transform.position));
        lastSpawned = Instantiate(prefab, pos, Quaternion.identity);
        Debug.Log(lastSpawned.name);
        yield return null;
    }

    private IEnumerator MoveGameObject(GameObject target)
    {
        do
        {

            yield return null;
            pos.x = Random.Range(BorderLeft.position.x, BorderRight.position.x);
            pos.y = Random.Range(BorderBottom.position.y, BorderTop.position.y);

            // The tap's spot is tested at y 1.3, but the tap is placed at y 2.
            if (target == tap)
            {
                pos.y = 1.3f;
            }

        } while (Physics2D.OverlapCircle(new Vector2(pos.x, pos.y), 0.25f, layerMask));



        if (target == tap)
        {
            pos.y = 2f;
        }

        target.transform.position = pos;
        Debug.Log(target.name);

        yield return null;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
