using UnityEngine;

/// <summary>
/// The tutorial is completed once a plant has been lit and one has grown fully.
/// </summary>
public class TutorialController : MonoBehaviour
{
    private bool plant_lit = false;
    private bool plant_grown = false;

    public void LitPlant()
    {
        plant_lit = true;
        CheckCompleted();
    }

    public void FullyGrown()
    {
        plant_grown = true;
        CheckCompleted();
    }

    public bool tutorialCompleted()
    {
        return plant_lit && plant_grown;
    }

    void CheckCompleted()
    {
        if (tutorialCompleted() && GameObject.FindGameObjectWithTag("Steam") != null)
        {
            GameObject.FindGameObjectWithTag("Steam").GetComponent<AchievementManager>().TutorialCompleted();
        }
    }
}
