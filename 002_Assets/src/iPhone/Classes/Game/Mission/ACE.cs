/*
 * A player-side character that attacks by throwing a card projectile at its target, and shows or
 * hides six card objects to match its current animation. InitializeCharacter hides those cards,
 * heals to full and adds a fast-cast buff. When the mission opens with a battle it also adds a
 * regen buff, and it calls the base initialization last. AutoAttacking either loses the attack to
 * a temporary paralysis or starts the CardShot coroutine, which plays a shot sound, waits 0.1
 * seconds of unpaused time and launches a spawned projectile. AnimationController runs the base
 * controller first and then uses CardOnOff to keep the card objects in step with the animation.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


/// <summary>
/// クエストのエース
/// </summary>
class AceOnMission : PlayerCharacterOnMission
{
    [SerializeField]
    internal GameObject attackCard = null;
    [SerializeField]
    internal GameObject mainCard = null;
    [SerializeField]
    internal GameObject card1 = null;
    [SerializeField]
    internal GameObject card2 = null;
    [SerializeField]
    internal GameObject card3 = null;
    [SerializeField]
    internal GameObject card4 = null;
    [SerializeField]
    internal GameObject card5 = null;
    [SerializeField]
    internal GameObject card6 = null;
    /// <summary>
    /// Mirrors the last value passed to CardOnOff, so AnimationController only calls SetActive on
    /// the six cards when the state actually changes.
    /// </summary>
    bool showCards = false;

    internal override void InitializeCharacter()
    {
        // The six side cards start hidden while the main card is forced visible.
        // AnimationController later hides the main card only during the two card special
        // animations.
        CardOnOff(false);
        mainCard.SetActive(true);
        // エース
        modelType = ModelType.Ace;

        // HP全回復
        attribute.HP = attribute.HP_MAX;

        // ボス戦出撃の場合はスタートからリジェネを掛けておく
        if (MissionController.Instance != null && MissionController.Instance.openingBattle)
        {
            // DURATION and INTENSITY are set after SetAbilityData, so these two values take
            // precedence over anything that call assigned.
            Ability ability = gameObject.AddComponent<Ability>();
            ability.SetAbilityData(Database<AbilityDatabase, AbilityData>.Get(55401), 1);
            ability.DURATION = 0.0f;
            ability.INTENSITY = 100;

	        AttachBuff(BattleBuffType.Regen, ability);
        }

        AttachBuff(BattleBuffType.Ace_FastCast, 100, 0.0f);

        // ステートを初期化する
        base.InitializeCharacter();
    }

    internal override void PlayAttackSE()
    {
        // Random.Range with int arguments excludes the upper bound, so random is 1, 2 or 3. For
        // example, 2 plays PISTOL_SHOT_02 and stores PISTOL_HIT_02, so the hit sound matches the
        // shot.
        int random = Random.Range(1, 4);
        string se = "PISTOL_SHOT_0" + random;
        normalAttackHitSE = "PISTOL_HIT_0" + random;
        SoundUtility.PlaySE(gameObject, se);
    }

    internal override void AutoAttacking()
    {
        // The timer is reset before the paralysis check, so an attack lost to temporary paralysis
        // still counts as an attack taken.
        timeAfterLastAttack = 0.0f;

        // 麻痺付与数が足りてなく
        if (IsEnableDebuff(BattleDebuffType.Paralyze))
        {
            Paralyze debuff =  GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
            // When the debuff reports a temporary paralysis, it is applied and the attack ends
            // with no projectile and no animation.
            if (debuff.IsTemporarilyParalyze(true))
            {
                debuff.TemporarilyParalyze();
                return;
            }
        }
        StartCoroutine(CardShot());
        // In an opening raid battle the projectile still fires, but the attack animation is not
        // requested.
        if (!MissionController.Instance.openingRaidBattle)
        {
            AttackAnimation();
        }
    }

    internal override void AttackAnimation()
    {
        RequestPlayAnimation(Animation.NormalAttack);
    }

    internal IEnumerator CardShot()
    {
        PlayAttackSE();
        yield return StartCoroutine(WaitForSecondsAndBoundByPause(0.1f));

        Quaternion cardRotation = Quaternion.identity;
        // AceCard
        GameObject card = Instantiate(attackCard, transform.TransformPoint(new Vector3(0.0f, 1.6f, 0.7f)), cardRotation) as GameObject;
        // The card spawns 1.6 up and 0.7 forward in the character's local space. It is then
        // reparented to the character's parent, so it does not move with the character.
        card.transform.parent = gameObject.transform.parent;

        AceCardProjectile cardComponent = card.GetComponent<AceCardProjectile>();
        // The target is checked only after the 0.1 second wait and after spawning. If the target
        // was lost by then, the spawned card is destroyed and nothing launches.
        if (targetEnemy == null)
        {
            Destroy(card);
            yield break;
        }

        // All four fields must be set before Launch: the pivot to fly toward, plus the attacker
        // and target attributes.
        cardComponent.targetTransform = targetEnemy.targetPivot;
        cardComponent.attacker = attribute;
        cardComponent.target = targetEnemy.attribute;
        cardComponent.Launch();

        yield return true;
    }

    internal override void AnimationController()
    {
        base.AnimationController();

        // 攻撃モーションのみのタイミングで変更
        if (IsCurrentAnimation(Animation.NormalAttack) && showCards == false)
        {
            // The cards come out when the normal attack starts and are put away again on Run or
            // Idle.
            CardOnOff(true);
        }

        // 移動中
        if (IsCurrentAnimation(Animation.Run))
        {
            if (showCards)
            {
                CardOnOff(false);
            }

            // フレンドは移動
            if (IsFriend() && !MissionController.Instance.raidMission)
            {
                // Outside raid missions, a friend moves itself forward while Run plays, at 80
                // percent of its move speed per second.
                Move(transform.forward, attribute.GetMoveSpeed() * Time.deltaTime * 0.8f);
            }
        }

        if(IsCurrentAnimation(Animation.Idle) && showCards)
        {
            CardOnOff(false);
        }

        // クリティカルカードは強制的に表示
        if (IsCurrentAnimation(Animation.BreakingAttack))
        {
            // The breaking attack always shows the cards, even if it starts directly from Run or
            // Idle.
            if(showCards == false)
            {
                CardOnOff(true);
            }

            // The pivot's local offset is cancelled by moving transformParent the opposite way.
            // This keeps the model in place while the animated offset is read.
            newPos = animationPivot.localPosition;
            transformParent.localPosition = new Vector3(-newPos.x, -newPos.y, -newPos.z);

            outFromRoot = true;
            // The character advances only while the pivot moves forward and the target is more
            // than 0.75 away. For example, a pivot z of 0.3 last frame and 0.5 now moves the
            // character 0.2 along its own forward axis.
            if (newPos.z > prevPos.z)
            {
                float distance = GetDistanceToTarget();
                if (distance > 0.75f)
                {
                    transform.position = transform.TransformPoint(newPos - prevPos);
                }
            }
        }
        else if (outFromRoot)
        {
            outFromRoot = false;
        }

        // The main card is hidden during either card special animation and made visible again in
        // every other frame.
        if (IsCurrentAnimation(Animation.Ace_CardSpecial) || IsCurrentAnimation(Animation.Ace_CardSpecialL))
        {
            mainCard.SetActive(false);
        }
        else
        {
            mainCard.SetActive(true);
        }

        // newPos is only refreshed during BreakingAttack. Outside it, prevPos keeps the last pivot
        // value read there.
        prevPos = newPos;
    }

    /// <summary>
    /// Keeps showCards and the six card objects in the same state. AnimationController's change
    /// checks depend on that.
    /// </summary>
    internal void CardOnOff(bool OnOff)
    {
        showCards = OnOff;
        card1.SetActive(OnOff);
        card2.SetActive(OnOff);
        card3.SetActive(OnOff);
        card4.SetActive(OnOff);
        card5.SetActive(OnOff);
        card6.SetActive(OnOff);
    }

    internal override IEnumerator UseAbility()
    {
        // In an opening raid battle, the character type becomes SummonedNpc before the base
        // ability coroutine runs, and it stays that way afterwards.
        if (MissionController.Instance.openingRaidBattle)
        {
            SetCharacterType(CharacterType.SummonedNpc);
        }
        yield return StartCoroutine(base.UseAbility());
    }

    internal override void Damaged()
    {
        // While a normal attack animation plays, the damage reaction is skipped, so a hit does not
        // interrupt the throw.
        if (!isPlayingNormalAttackAnimation())
        {
            base.Damaged();
        }
    }
}
