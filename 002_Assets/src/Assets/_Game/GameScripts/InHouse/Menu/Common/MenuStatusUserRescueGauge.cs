/*
 * Every frame, reads the mission recovery time and class data from UserData and shows the hours
 * and minutes left, the class point phase and a class sprite named "ClassBase" plus the numeric
 * class id. isEnd reports whether no recovery is pending.
 */
using UnityEngine;


internal sealed class MenuStatusUserRescueGauge : MonoBehaviour
{
	#region INSPECTOR
	[SerializeField]
	private MenuNumberSprite hourNum = null;
	[SerializeField]
	private MenuNumberSprite minuteNum = null;
	[SerializeField]
	private MenuNumberSprite classPointNum = null;
	[SerializeField]
	private UISprite classColor = null;
	#endregion

	internal bool isEnd;

	#region PUBLIC
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuStatusUserRescueGauge/MenuStatusUserRescueGauge";
	#endregion

	#region PRIVATE
	private static readonly string ClassColorSpriteNameFormat = "ClassBase{0}";
	#endregion


	#region INIT
	#endregion


	#region PRIVATE
	void Start()
	{
	}

	void Update()
	{
		UserData userData = GameManager.UserData.Value;

		// isEnd is reset to true every frame and cleared only when a positive remaining time is
		// found.
		this.isEnd = true;

		// 回復時間
		int recoverHour = 0;
		int recoverMinute = 0;
		UnixTimeForServer nextTime = userData.mission_recovers_at;

		if( nextTime != null )
		{
			UnixTimeForServer timeNow = new UnixTimeForServer( GameManager.ServerTime );

			long nextTimeInt = nextTime.ToInt64() - timeNow.ToInt64();
			if( nextTimeInt > 0 )
			{
				// Adding 59 rounds up to whole minutes, so 61 seconds shows as 2 minutes.
				nextTimeInt = nextTimeInt + 59;
				nextTimeInt = nextTimeInt / 60;
				recoverMinute = ( int )( nextTimeInt % 60 );
				nextTimeInt /= 60;
				recoverHour = ( int )( nextTimeInt % 60 );
				this.isEnd = false;
			}
		}

		(this.hourNum as NumberSprite).Value = recoverHour;
		(this.minuteNum as NumberSprite).Value = recoverMinute;

		(this.classPointNum as NumberSprite).Value = userData.class_point_phase;
		int classId = ( int )userData.class_id;
		MenuUtility.ChangeSpriteTexture( this.classColor , string.Format( ClassColorSpriteNameFormat , classId ) );
	}
	#endregion
}
