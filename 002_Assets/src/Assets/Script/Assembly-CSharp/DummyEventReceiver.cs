/// <summary>
/// Takes ability, attack, shoot and sound animation events and ignores each of them.
/// </summary>
internal class DummyEventReceiver : AnimationEventReceiver
{
    internal override void Ability(int id)
    {
    }

    internal override void NormalAttack()
    {
    }

    internal override void Shoot()
    {
    }

    internal override void PlaySE(string keyName)
    {
    }
}
