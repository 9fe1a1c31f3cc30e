/*
 * On init, loads the user status gauge prefab from Resources and places an instance under
 * tweenStatusGauge. That tween is driven together with the base display, so the gauge animates in
 * and out with this sub content. The display-end checks wait for both animations.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubJoinTop : MenuContentSubBase
{
	[SerializeField]
	private MenuTween	tweenStatusGauge;

    //--------------------------------------------------------------------------------
    // override.
    //--------------------------------------------------------------------------------
    internal override IEnumerator RunInit()
    {
        _Log.W("GuildContentSubJoinTop.RunInit() S");

		yield return StartCoroutine( base.RunInit() );

        // 表示しているデータで後から作る.
        GameObject prefabOriginal = Resources.Load( MenuStatusUserDataGauge.PREFAB_NAME ) as GameObject;
        // If the prefab fails to load, the gauge is skipped and the screen opens without it.
        if( prefabOriginal != null )
        {
            {
                GameObject obj = Utility.Instantiate( this.tweenStatusGauge.gameObject, prefabOriginal );
				// Moved by -43 on y and -2 on z relative to where the instantiation placed it.
				obj.transform.localPosition += new Vector3( 0.0f, -43.0f, -2.0f );
                MenuStatusUserDataGauge statusUserDataGauge = obj.GetComponent<MenuStatusUserDataGauge>();
                statusUserDataGauge.ResetMaintenanceParent( null, null );
            }
        }

        _Log.W("GuildContentSubJoinTop.RunInit() E");
    }
	// 終了処理.
	internal override IEnumerator RunEnd()
	{
		_Log.W("GuildContentSubJoinTop.RunEnd() S");		

		yield return StartCoroutine( base.RunEnd() );
		
		_Log.W("GuildContentSubJoinTop.RunEnd() E");		
	}
	// In開始指示.
	public override void ReqDisp( bool blIn, float addDelay )
	{
		// Forwarding to the gauge's tween makes it follow this content's in/out requests; the end
		// checks below wait for both.
		base.ReqDisp( blIn, addDelay );
		this.tweenStatusGauge.ReqDisp( blIn, addDelay );
	}
	// In終了しているか.
	public override bool IsDispInEnd()
	{
		bool isEnd = ( base.IsDispInEnd() && this.tweenStatusGauge.IsDispInEnd() );
		return( isEnd );
	}
	// Out終了しているか.
	public override bool IsDispOutEnd()
	{
		bool isEnd = ( base.IsDispOutEnd() && this.tweenStatusGauge.IsDispOutEnd() );
		return( isEnd );
	}
}
