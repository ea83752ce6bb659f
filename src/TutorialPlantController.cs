/// <summary>
/// The tutorial and hell plants of the level select swap their sprite as the alarm does.
/// </summary>
public class TutorialPlantController : AlarmSpriteSwap
{
}
