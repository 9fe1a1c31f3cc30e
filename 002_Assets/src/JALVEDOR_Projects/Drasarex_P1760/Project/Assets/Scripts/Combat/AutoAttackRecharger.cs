/*
 * Shows the auto-attack recharge as a filled meter, equal to the time since the last attack
 * divided by ATTACK_DELAY. A round icon fades in over the last tenth of the charge and fades out
 * over the first fifth after an attack.
 */
using UnityEngine;

/// <summary>
/// 自動攻撃リキャストメーター
/// </summary>
internal class AutoAttackRecharger : CombatUI
{
    // -----------------------
    // member value
    // -----------------------

    /* serialize */

    // charge meter
    [SerializeField]
    internal UIFilledSprite attackCharge = null;
    // round icon
    [SerializeField]
    internal UISprite attackIcon = null;


    /* other */

    /// <summary>
    /// プレイヤーの攻撃情報
    /// </summary>
    internal CombatAttributes attribute;



    // ----------------------------
    // unity message
    // ----------------------------
    
    internal override void IndividualSetting()
    {
        // Must run with a player before Update, which divides by the cached attribute's delay.
        player = mission.thePlayer;

        if (player != null)
        {
            attribute = player.attribute;
        }
    }


    void Update()
    {
        if (player == null) return;

        attackCharge.fillAmount = player.timeAfterLastAttack / attribute.ATTACK_DELAY;
        if (attackCharge.fillAmount > 0.9f)
        {
            // Example: a fill of 0.95 gives alpha 0.5, and a fill of 0.1 just after an attack also
            // gives 0.5. Once faded to 0, the icon stays hidden until the fill passes 0.9.
            attackIcon.alpha = (attackCharge.fillAmount - 0.9f) / 0.1f;
        }
        else
        if (attackCharge.fillAmount < 0.2f && attackIcon.alpha > 0.0f)
        {
            attackIcon.alpha = 1.0f - attackCharge.fillAmount / 0.2f;
        }
        else
        {
            attackIcon.alpha = 0.0f;
        }
    }

    // ----------------------------
    // funcs
    // ----------------------------
    internal void UpdateBar()
    {
    }

}
