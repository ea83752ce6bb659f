using System.Collections;
using UnityEngine;

/// <summary>
/// Moves the player between the areas of the level select. Area n (n of 1 or more) lies behind
/// the door whose door_id is n; the player starts in the first area.
/// </summary>
public class TransitionController : MonoBehaviour
{
    public Transform[] areas;
    public float transition_time = 0.5f;

    private int current_area = 0;
    private bool in_transition = false;

    public bool CheckIfTransitionIsAllowed(bool right)
    {
        if (in_transition)
        {
            return false;
        }
        if (right)
        {
            return current_area + 1 < areas.Length && PlayerPrefs.GetInt("Door" + (current_area + 1), 0) == 1;
        }
        return current_area > 0;
    }

    /// <summary>
    /// Rotating is a jump, which lands at (x, y) shifted by the offset between the two areas;
    /// walking through a door keeps the player where it is.
    /// </summary>
    public void PlayerTransition(bool rotating, bool right, float x, float y)
    {
        if (CheckIfTransitionIsAllowed(right))
        {
            StartCoroutine(Transition(rotating, right ? current_area + 1 : current_area - 1, x, y));
        }
    }

    IEnumerator Transition(bool rotating, int next_area, float x, float y)
    {
        in_transition = true;
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        LevelSelectScript script = player.GetComponent<LevelSelectScript>();
        script.transitioning = true;
        yield return new WaitForSeconds(transition_time);
        if (rotating)
        {
            Vector3 offset = areas[next_area].position - areas[current_area].position;
            player.transform.position = new Vector3(x + offset.x, y + offset.y, player.transform.position.z);
            player.GetComponent<Animator>().SetBool("IsJumping", false);
            // Takes off the layers that RotateScene added for the jump.
            player.GetComponent<SpriteLayerChange>().heightAlteration -= 15;
            player.GetComponent<SpriteLayerChange>().UpdateLayer();
        }
        current_area = next_area;
        script.transitioning = false;
        in_transition = false;
    }
}
