internal class AbilityEffect_3001481 : AbilityEffectEx
{
}
