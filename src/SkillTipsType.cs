/// <summary>Values of MainPlayer.InfraSightSkillState: SkillManager sets 1 while the infrared sight skill runs.</summary>
public static class SkillTipsType
{
    public const int InFraSightSkillStart = 1;
}
