/// <summary>
/// Names of the sounds that SoundManager.PlaySoundByName plays.
/// </summary>
public static class SoundName
{
    public const string click_base = "click_base";
}
