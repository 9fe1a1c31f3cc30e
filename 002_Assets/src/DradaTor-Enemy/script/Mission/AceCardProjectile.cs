/*
 * Card projectile that, once launched, eases toward its target transform each frame, and on
 * arrival shows the hit effect, hides the card, applies damage, then destroys itself 0.3 seconds
 * later. Without an ability it deals plain melee damage; with one, the sight flags pick the damage
 * kind in the order killSight, breakingSight, adHocEffect, else ability damage, followed by the
 * optional callback. Independently, Start schedules its destruction two seconds after it begins,
 * whether or not it has hit.
 */
using UnityEngine;
using System.Collections;

internal class AceCardProjectile : MonoBehaviour
{
    [SerializeField]
    internal AudioSource se;
    internal delegate void CallBackEffect();
    internal bool launched = false;
    internal bool hit = false;
    [SerializeField]
    internal GameObject card;
    [SerializeField]
    internal GameObject hitEffect;
    [SerializeField]
    internal float speed;
    internal Transform targetTransform;
    Damage.AttackResult result;

    //ジョブスキル演出対応のため追加
    internal Ability ability = null;
    internal bool breakingSight = false;
    internal bool killSight = false;
    internal bool adHocEffect = false;
    internal CallBackEffect callBackEffect = null;

    internal CombatAttributes attacker;
    internal CombatAttributes target;

    void Start()
    {
        StartCoroutine(DestroySelf(2.0f));
    }

    void Update()
    {
        // The guard checks target, the combat attributes, not targetTransform; hit stops movement
        // and keeps the arrival code from running twice.
        if (launched && target != null && !hit)
        {
            FlyTowardsTarget();
        }
    }

    internal void FlyTowardsTarget()
    {
        Vector3 targetPos = targetTransform.position;
        // Lerp by deltaTime*speed moves a fraction of the remaining distance each frame: speed 10
        // at 0.016 s moves 16%, so it slows near the target and relies on the 0.35 threshold below
        // to finish.
        transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime * speed);
        transform.LookAt(targetPos);

        if (Vector3.Distance(transform.position, targetPos) < 0.35f)
        {
            hit = true;
            hitEffect.SetActive(true);
            card.SetActive(false);
            //目標にたどり着いたらダメージを計算して送る
            if (ability == null)
            {
                result = Damage.MeleeAttackDamage(attacker, target, 0.0f);
                // The critical effect shows only when the attacker's character is the mission's
                // player.
                if (result == Damage.AttackResult.Crit && MissionController.Instance.thePlayer == attacker.thisCharacter) { AbilityManager.Instance.ShowCriticalHitEffect(); }
            }
            else
            {
                //ジョブスキル演出の場合
                if(killSight)
                {
                    Damage.MeleeKillDamage(attacker, target, 0.0f);
                }
                else if (breakingSight)
                {
                    Damage.MeleeBreakSightDamage(ability, attacker, target, 0.0f);
                }
                else if (adHocEffect)
                {
                    Damage.MeleeBreakSightDamage(ability, attacker, target, 0.0f);
                    EnemyCommonData targetCommonData = target.GetComponent<EnemyCommonData>();
                    targetCommonData.BreakParticularPart(ability);
                }
                else
                {
                    result = Damage.MeleeAbilityDamage(Damage.AttackType.Physical, ability, attacker, target);
                    if (result == Damage.AttackResult.Crit && MissionController.Instance.thePlayer == attacker.thisCharacter) { AbilityManager.Instance.ShowCriticalHitEffect(); }
                }

                // The callback runs only on the ability path, after damage is applied.
                if (callBackEffect != null)
                {
                    callBackEffect();
                }
            }
            StartCoroutine(DestroySelf(0.3f));
        }
    }

    internal void Launch()
    {
        launched = true;
    }

    internal IEnumerator DestroySelf(float wait)
    {
        yield return new WaitForSeconds(wait);
        iTween.Stop(gameObject);
        Destroy(gameObject);
        yield return true;
    }
}
