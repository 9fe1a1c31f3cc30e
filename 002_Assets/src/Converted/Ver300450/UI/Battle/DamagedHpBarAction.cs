/*
 * Adds a trailing damage bar behind an HP bar. Start clones the HP sprite into a sibling drawn
 * just beneath it in damageBarColor. Update lets that copy lag behind after HP drops and then
 * eases it down, while any HP gain snaps it up at once. LateUpdate copies the HP bar's alpha so
 * the two fade together.
 */
using UnityEngine;

public class DamagedHpBarAction : MonoBehaviour
{
    [SerializeField]
    internal UISprite hpBar;
    [SerializeField]
    internal Color damageBarColor = new Color(128.0f / 255.0f, 0.0f, 0.0f, 1.0f);

    private UISprite damageBar;

    private static readonly float DamageBarLerpRatio = 0.15f;
    private static readonly float DamageBarDownWaitTime = 0.5f;
    private float waitElapsedTime;

    private void Start()
    {
        this.damageBar = Instantiate(this.hpBar) as UISprite;
        this.damageBar.name = "DamagedBar";
        this.damageBar.transform.parent = this.hpBar.transform.parent;
        this.damageBar.transform.localScale = this.hpBar.transform.localScale;
        this.damageBar.transform.localPosition = this.hpBar.transform.localPosition;

        // Raising the HP bar by one and placing the copy one below keeps the copy underneath, so
        // only the part beyond the HP bar's fill shows. For example, HP depth 5 becomes 6 and the
        // damage bar gets 5.
        this.hpBar.depth = this.hpBar.depth + 1;
        this.damageBar.depth = this.hpBar.depth - 1;

        this.damageBar.color = this.damageBarColor;

        this.damageBar.fillAmount = this.hpBar.fillAmount;

        this.waitElapsedTime = 0;
    }

    private void Update()
    {
        // After a drop, the bar waits 0.5 s and then closes 15% of the remaining gap each frame:
        // from 0.8 toward 0.5 it goes to 0.755, then 0.71675, and so on. Once the gap is under
        // 0.001 the timer is reset, so a later drop waits again.
        if ( this.damageBar.fillAmount > this.hpBar.fillAmount )
        {
            this.waitElapsedTime += Time.deltaTime;
            if ( DamageBarDownWaitTime <= this.waitElapsedTime )
            {
                var diff = this.damageBar.fillAmount - this.hpBar.fillAmount;

                this.damageBar.fillAmount -= diff * DamageBarLerpRatio;

                if ( this.damageBar.fillAmount < 0.0f ) { this.damageBar.fillAmount = 0.0f; }

                if ( diff < 0.001f ) { this.waitElapsedTime = 0; }
            }
        }
        else if ( this.damageBar.fillAmount < this.hpBar.fillAmount )
        {
            this.damageBar.fillAmount = this.hpBar.fillAmount;
        }
    }

    private void LateUpdate()
    {
        this.damageBar.alpha = this.hpBar.alpha;
    }
}
