internal class AbilityEffect_3001482 : AbilityEffect_3001481
{
}
