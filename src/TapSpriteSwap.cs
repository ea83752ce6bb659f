/// <summary>
/// The tap swaps its sprite as the alarm does.
/// </summary>
public class TapSpriteSwap : AlarmSpriteSwap
{
}
