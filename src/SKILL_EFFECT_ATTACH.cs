/// <summary>
/// Where an AI action's effect plays (ConfigAIActionLine.EffectAttach); 0, the default, plays it at
/// the caster's feet.
/// </summary>
public enum SKILL_EFFECT_ATTACH
{
    ATTACH_TO_SELF_TORSO = 1,
    ATTACH_TO_TARGET = 2,
}
