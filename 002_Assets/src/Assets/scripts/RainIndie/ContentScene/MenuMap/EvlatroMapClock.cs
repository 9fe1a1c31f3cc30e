/*
 * Shows the in-game clock as four digit sprites and turns on one of three time-of-day objects.
 * Every frame, Update reads GameManager.GameTime and splits the hour and minute into digits. It
 * also looks up the current time division from TimeSlotDatabase and switches the objects only when
 * that division differs from the previous frame's. Start sets the first division so the objects
 * are correct before the first change.
 */
using UnityEngine;

/// <summary>
/// ペリストリウムマップ
/// 時計制御クラス
/// </summary>
[System.Serializable]
public class EvlatroMapClock : MonoBehaviour
{
    [SerializeField]
    private GameObject objectMornig;

    [SerializeField]
    private GameObject objectDay;

    [SerializeField]
    private GameObject objectNight;

    [SerializeField]
    private UISprite spriteHour00;

    [SerializeField]
    private UISprite spriteHour01;

    [SerializeField]
    private UISprite spriteMinute00;

    [SerializeField]
    private UISprite spriteMinute01;

    // 現在時刻
    private System.DateTime currentTime;

    // 直前フレームの時間帯情報
    private TimeDivision currentTimeDivision;


    // Use this for initialization
	void Start ()
    {
        // 初期ステータスをセット
        currentTimeDivision = GetTimeDivision();
        SetTimeDivisionSprite(currentTimeDivision);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // ゲーム内部時刻を取得してくる
        currentTime = GameManager.GameTime;

        // 数字用のスプライト切り替え
        int hour00 = 0;
        int hour01 = 0;
        int minute00 = 0;
        int minute01 = 0;

        // Tens and units digits: 09:47 gives 0, 9, 4, 7.
        hour00 = currentTime.Hour / 10;
        hour01 = currentTime.Hour % 10;
        minute00 = currentTime.Minute / 10;
        minute01 = currentTime.Minute % 10;

        SetNumberSprite(ref spriteHour00, hour00);
        SetNumberSprite(ref spriteHour01, hour01);
        SetNumberSprite(ref spriteMinute00, minute00);
        SetNumberSprite(ref spriteMinute01, minute01);


        // 時間帯イメージ用のスプライト切り替え
        TimeDivision currentDivision = GetTimeDivision();
        // Switches only on a change, so the objects are not reset every frame.
        if (currentTimeDivision != currentDivision)
        {
            SetTimeDivisionSprite(currentDivision);
            currentTimeDivision = currentDivision;
        }

    }


    /// <summary>
    /// 時間帯イメージスプライト切り替え
    /// </summary>
    /// <param name="division"></param>
    void SetTimeDivisionSprite(TimeDivision division)
    {

        switch (division)
        {
            case TimeDivision.Day:
                // Day shows objectMornig, Evening shows objectDay and Night shows objectNight; any
                // other division leaves all three as they were.
                objectMornig.SetActive(true);
                objectDay.SetActive(false);
                objectNight.SetActive(false);
                break;
            case TimeDivision.Evening:
                objectMornig.SetActive(false);
                objectDay.SetActive(true);
                objectNight.SetActive(false);
                break;
            case TimeDivision.Night:
                objectMornig.SetActive(false);
                objectDay.SetActive(false);
                objectNight.SetActive(true);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 時間用スプライト切り替え
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="number"></param>
    private void SetNumberSprite(ref UISprite sprite, int number)
    {
        // Sprite names end in a single digit 0 to 9, matching the values from the splits in
        // Update.
        sprite.spriteName = "uiEvlatroStatusTime" + number.ToString();
    }


    /// <summary>
    /// 時間帯データをサーチして、現在時間帯を返す。
    /// </summary>
    TimeDivision GetTimeDivision()
    {
        // Reads GameManager.GameTime itself instead of currentTime, so Start can use it before
        // Update has run.
        TimeSlotData timeData = TimeSlotDatabase.GetTimeSlot(GameManager.GameTime);
        return timeData.time_division;
    }
}
