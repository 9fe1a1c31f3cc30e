/*
 * Blinks every UISprite under this object while the bound character's HP ratio is below 0.3 and
 * sets their alpha to 0 otherwise.
 */
using UnityEngine;

internal class CriticalRegionScreenEffect : CombatUI
{
    private static readonly float CriticalRegionRatio = 0.3f;
    private static readonly float BlinkTime = 1.5f;

    private float elapsedTime;

    private float setAlpha;
    private static readonly float MinAlpha = 0.0f;

    private void Start()
    {
        this.elapsedTime = 0;
        this.setAlpha = MinAlpha;
    }

    private void Update()
    {
        if ( this.player != null )
        {
            float hpRatio = this.player.attribute.HP / this.player.attribute.HP_MAX;
            if ( hpRatio < CriticalRegionRatio )
            {
                this.elapsedTime += Time.deltaTime;
                // One full |sin| pulse takes BlinkTime, because elapsedAngle grows by 120 degrees
                // per second: alpha is 0 at 0 s, 1 at 0.75 s and back to 0 at 1.5 s.
                float elapsedAngle = ( 360.0f * ( this.elapsedTime / ( CriticalRegionScreenEffect.BlinkTime * 2.0f ) ) );
                this.setAlpha = MinAlpha + ( 1.0f - MinAlpha ) * (Mathf.Abs(Mathf.Sin(Mathf.PI * elapsedAngle / 180)));
            }
            else
            {
                this.elapsedTime = 0;
                this.setAlpha = 0.0f;
            }
        }

        // With no character bound, setAlpha keeps its last value (0 from Start), and it is still
        // written to the sprites every frame.
        var sprites = this.gameObject.transform.GetComponentsInChildren<UISprite>();
        for ( int i = 0 ; i < sprites.Length ; ++i )
        {
            sprites[i].alpha = this.setAlpha;
        }
    }
}
