/*
 * Manages the attack and concentration buttons, of which one is active at a time. The active one
 * sits up-left at full size, full color and higher panel depth, with its arrows shown; the other
 * sits down-right, smaller and dimmed. A click on the active button calls ChangeButton, which
 * switches the player's combat style and either snaps the layout or starts a slide-then-roll
 * animation run by Update. Start must cache each button's sprites and original colors first, since
 * every later color is rebuilt from them. Other methods fade, hide or restore the sprites, and a
 * tutorial path hides the concentration button and later flies it in.
 */
using UnityEngine;

/// <summary>
/// 攻撃ボタンのグループクラス
/// </summary>
internal class AttackButtonGroup : CombatUI
{
    // ======================================== //
    //                  外部定義                   //
    // ======================================== //
    /// <summary>
    /// ボタンの定義
    /// 攻撃：Attack
    /// 集中：Concentration
    /// </summary>
    internal enum ButtonType
    {
        Attack = 0,
        Concentration = 1,

        /// <summary>
        /// Count of button types. It sizes the per-button arrays, so the Inspector arrays are
        /// expected to hold one entry per type, in this order.
        /// </summary>
        Max,
    }


    // ======================================== //
    //                  内部定義                   //
    // ======================================== //
    /// <summary>
    /// 状態
    /// なし    ：None
    /// 変身準備：ChangeReady
    /// 変身スライド：ChangeSlide
    /// 変身回転：ChangeRoll
    /// チュートリアル用の左の集中ボタンのイン：TutorialConcentrationButtonIn
    /// </summary>
    private enum State
    {
        None,
        /// <summary>
        /// ChangeReady lasts one frame, ChangeSlide 0.05 s and ChangeRoll 0.1 s, and then the state
        /// returns to None.
        /// </summary>
        ChangeReady, 
        ChangeSlide,
        ChangeRoll,

        TutorialConcentrationButtonIn
    }


    // ======================================== //
    //                  定数定義                   //
    // ======================================== //
    #region 定数定義
    /// <summary>
    /// アクティブ時の座標
    /// </summary>
    private static readonly Vector3 ActivePos = new Vector3(-6.0f, 15.0f, 0.0f);
    /// <summary>
    /// アクティブ時の拡大縮小値
    /// </summary>
    private static readonly Vector3 ActiveScale = new Vector3(1.0f, 1.0f, 1.0f);
    /// <summary>
    /// アクティブ時の深度値
    /// </summary>
    private static readonly int ActiveDepthValue = 2;
    /// <summary>
    /// アクティブ時のカラー比
    /// </summary>
    private static readonly float ActiveColorRatio = 1.0f;


    /// <summary>
    /// 非アクティブ時の座標
    /// </summary>
    private static readonly Vector3 NonActivePos = new Vector3(6.0f, -15.0f, 1.0f);
    /// <summary>
    /// 非アクティブ時のスケール
    /// </summary>
    private static readonly Vector3 NonActiveScale = new Vector3(0.9f, 0.9f, 1.0f);
    /// <summary>
    /// 非アクティブ時の深度値
    /// </summary>
    private static readonly int NonActiveDepthValue = 1;
    /// <summary>
    /// 非アクティブ時のカラー比
    /// </summary>
    private static readonly float NonActiveColorRatio = 0.5f;


    /// <summary>
    /// 変身アクションのスライド用の時間
    /// </summary>
    private static readonly float ChangeActionSlideTime = 0.05f;
    /// <summary>
    /// 変身アクションのスライドのX座標のオフセット値
    /// </summary>
    private static readonly float ChangeActionSlideOffsetX = 10.0f;


    /// <summary>
    /// 変身アクションのロール用の時間
    /// </summary>
    private static readonly float ChangeActionRollTime = 0.1f;
    /// <summary>
    /// 変身アクションのロールのアクティブ時の拡大縮小値
    /// </summary>
    private static readonly Vector3 ChangeActionRollActiveScale = new Vector3(1.2f, 1.2f, 1.0f);
    /// <summary>
    /// 変身アクションのロールの非アクティブ時の拡大縮小値
    /// </summary>
    private static readonly Vector3 ChangeActionRollNonActiveScale = new Vector3(0.8f, 0.8f, 1.0f);
    /// <summary>
    /// チュートリアルの左の集中ボタン出現用の反転時間
    /// </summary>
    private static readonly float TutorialConcentrationButtonInActionTime = 0.5f;
    /// <summary>
    /// Starting scale for the tutorial fly-in. Update shrinks the button from this scale to its
    /// recorded scale over TutorialConcentrationButtonInActionTime.
    /// </summary>
    private static readonly Vector3 TutorialConcentrationButtonInActionInitScale = new Vector3(5.0f, 5.0f, 5.0f);
    #endregion


    // ======================================== //
    //                  内部変数                   //
    // ======================================== //
    #region 内部変数
    /// <summary>
    /// ボタンのオブジェクト配列
    /// </summary>
    [SerializeField]    // Inspector設定あり
    private GameObject[] buttonObjArray = new GameObject[(int)ButtonType.Max];

    /// <summary>
    /// 矢印グループのオブジェクト配列
    /// </summary>
    [SerializeField]    // Inspector設定あり
    private GameObject[] ArrouGroupObjArray = new GameObject[(int)ButtonType.Max];

    /// <summary>
    /// 攻撃ボタンプレハブ
    /// </summary>
    [SerializeField]
    private AttackButton attackButton;

    /// <summary>
    /// ボタングループが中央に戻る時のアンカー
    /// </summary>
    [SerializeField]
    private Transform transformCenterAnchor;


    /// <summary>
    /// 現在アクティブなボタンタイプ
    /// </summary>
    private ButtonType      activeButtonType;
    /// <summary>
    /// 1つ前にアクティブだったボタンタイプ
    /// </summary>
    private ButtonType      activeButtonTypeBefore;

    /// <summary>
    /// 状態
    /// </summary>
    private State state;
    /// <summary>
    /// ボタングループ全体が有効かどうか
    /// </summary>
    private bool        isButtonGroupEnable = true;        // ボタンの有効フラグ
    /// <summary>
    /// ボタンの有効フラグ
    /// </summary>
    private bool[]        buttonEnableArray = new bool[(int)ButtonType.Max];       // ボタンの有効フラグ


    /// <summary>
    /// 経過時間
    /// </summary>
    private float       stateElapsedTime = 0.0f;


    /// <summary>
    /// ボタンスプライトの配列
    /// </summary>
    private UISprite[][]        buttonSpriteArray;
    /// <summary>
    /// ボタンのスプライトの色配列
    /// </summary>
    private Color[][]       buttonSpriteColorArray;


    /// <summary>
    /// チュートリアルで左の集中ボタンが出ているかどうか
    /// </summary>
    private bool        isTutorialConcentrationButtonShow = true;
    /// <summary>
    /// チュートリアルで集中ボタンをクリックしているかどうか
    /// </summary>
    internal bool       isTutorialTap = false;

    /// <summary>
    /// チュートリアルで左の集中ボタンが出る時の目標座標
    /// </summary>
    private Vector3     tutorialTargetPos = Vector3.zero;
    /// <summary>
    /// チュートリアルで左の集中ボタンが出る時の目標拡大縮小値
    /// </summary>
    private Vector3     tutorialTargetScale = Vector3.zero;

    /// <summary>
    /// チュートリアルで左の集中ボタンが出る時の経過時間
    /// </summary>
    private float       tutorialButtonMoveElapsedTime = 0.0f;
    #endregion


    // ======================================== //
    //                プロパティ                   //
    // ======================================== //
    #region プロパティ
    /// <summary>
    /// ボタン有効プロパティ
    /// </summary>
    internal bool IsButtonEnable
    {
        // Gates both click handlers as a whole. It is cleared while the tutorial fly-in plays and
        // set again when the fly-in ends.
        set { isButtonGroupEnable = value; } 
        get { return isButtonGroupEnable; }
    }
    /// <summary>
    /// 攻撃ボタン有効プロパティ
    /// </summary>
    internal bool IsAttackEnable {
        // SetEnableButton keeps this per-button flag. It is false for both buttons from
        // ChangeReady until the roll finishes, so clicks made during a swap do nothing.
        get{ return buttonEnableArray[(int)ButtonType.Attack]; }
    }
    /// <summary>
    /// 集中ボタン有効プロパティ
    /// </summary>
    internal bool IsConcentrationEnable {
        get{ return buttonEnableArray[(int)ButtonType.Concentration]; }
    }
    #endregion

    // ======================================== //
    //                生成時の処理                  //
    // ======================================== //
    /// <summary>
    /// 生成時の処理
    /// </summary>
    private void Start()
    {
        // ボタンのスプライトの設定
        buttonSpriteArray = new UISprite[(int)ButtonType.Max][];
        // The jagged arrays are sized by ButtonType.Max, but the loop runs over buttonObjArray, so
        // that array must not hold more entries than Max.
        buttonSpriteColorArray = new Color[(int)ButtonType.Max][];

        for (int idx = 0; idx < buttonObjArray.Length; idx++)
        {
            // スプライトの取得
            buttonSpriteArray[idx] = buttonObjArray[idx].transform.GetComponentsInChildren<UISprite>();
            buttonSpriteColorArray[idx] = new Color[buttonSpriteArray[idx].Length];

            // 色の取得
            for (int spriteIdx = 0; spriteIdx < buttonSpriteArray[idx].Length; spriteIdx++)
            {
                // Original colors are cached once here. SetEnableButton, InvokeAction, ForceHide
                // and ReturnBack all rebuild colors from these cached values, so dimming does not
                // compound across calls.
                buttonSpriteColorArray[idx][spriteIdx] = buttonSpriteArray[idx][spriteIdx].color;
            }
        }

        // 攻撃ボタンアクティブ
        ChangeButton(ButtonType.Attack, false);

        // 状態
        state = State.None;
    }

    // ======================================== //
    //              アップデート                   //
    // ======================================== //
    /// <summary>
    /// アップデート
    /// </summary>
    private void Update()
    {
        // The clock accumulates in every state, including None. Each animated phase resets it to
        // zero on entry, so it acts as a per-phase timer.
        stateElapsedTime += Time.deltaTime;			// 経過時間加算

        switch (state)
        {
            #region 変身開始時
            case State.ChangeReady:				// 変身開始時
                // Moves straight on to the slide and disables both buttons, which hides their
                // arrows and dims their sprites for the rest of the swap.
                state = State.ChangeSlide;
                stateElapsedTime = 0.0f;

                // ボタンを無効化
                for (int idx = 0; idx < buttonObjArray.Length; idx++)
                {
                    SetEnableButton((ButtonType)idx, false);
                }

                break;
            #endregion

            #region スライド処理
            case State.ChangeSlide:				// スライド処理
                float rateSlide = stateElapsedTime / ChangeActionSlideTime;
                rateSlide = Mathf.Clamp(rateSlide, 0.0f, 1.0f);

                for (int idx = 0; idx < buttonObjArray.Length; idx++)
                {
                    // The slide animates the previously active button, moving it left from
                    // ActivePos by up to 10 units while the other button moves right from
                    // NonActivePos. Example: 0.025 s in gives a rate of 0.5, which puts the
                    // previous active button at (-11, 15, 0).
                    if (activeButtonTypeBefore == (ButtonType)idx)
                    {
                        buttonObjArray[idx].transform.localPosition = ActivePos + Vector3.left * ChangeActionSlideOffsetX * rateSlide;
                    }
                    else
                    {
                        buttonObjArray[idx].transform.localPosition = NonActivePos + Vector3.right * ChangeActionSlideOffsetX * rateSlide;
                    }
                }

                // The frame that reaches the slide time is still drawn at the clamped full offset
                // before the roll begins.
                if (stateElapsedTime >= ChangeActionSlideTime)
                {
                    state = State.ChangeRoll;
                    stateElapsedTime = 0.0f;
                }

                break;
            #endregion

            #region 回転処理
            case State.ChangeRoll:				// 回転処理
                // Theta runs from 0 to 180 degrees over ChangeActionRollTime, and its sine rises
                // from 0 to 1 at the midpoint and falls back to 0, so the scale swells and
                // returns. Example: 0.05 s in gives theta 90 and rateRoll 1, so the new active
                // button is at scale 1.2 and the other at 0.8.
                float theta = 180.0f * (stateElapsedTime / ChangeActionRollTime);
                theta = Mathf.Clamp(theta, 0.0f, 180.0f);

                float rateRoll = Mathf.Sin(3.14159265f * theta / 180.0f);
                rateRoll = Mathf.Clamp(rateRoll, 0.0f, 1.0f);

                // Grows linearly from 0 to 1 over the roll and drives the positional pull toward
                // each button's resting spot.
                float endRate = (stateElapsedTime / ChangeActionRollTime);
                endRate = Mathf.Clamp(endRate, 0.0f, 1.0f);

                for (int idx = 0; idx < buttonObjArray.Length; idx++)
                {
                    // The roll uses the new active type, so the two buttons have swapped roles
                    // compared with the slide.
                    if (activeButtonType == (ButtonType)idx)
                    {
                        buttonObjArray[idx].transform.localScale = ActiveScale + (ChangeActionRollActiveScale - ActiveScale) * rateRoll;

                        // Each frame moves the button by the fraction endRate of its remaining
                        // distance to the target. It lands exactly on the target once endRate
                        // reaches 1.
                        Vector3 vBias = (ActivePos - buttonObjArray[idx].transform.localPosition) * endRate;
                        buttonObjArray[idx].transform.localPosition += vBias;
                    }
                    else
                    {
                        buttonObjArray[idx].transform.localScale = NonActiveScale + (ChangeActionRollNonActiveScale - NonActiveScale) * rateRoll;

                        Vector3 vBias = (NonActivePos - buttonObjArray[idx].transform.localPosition) * endRate;
                        buttonObjArray[idx].transform.localPosition += vBias;
                    }
                }

                // SetActiveButton resets every button's scale, position, panel depth and enable
                // flag to the final layout, so no scale from the bump is left over.
                if (stateElapsedTime >= ChangeActionRollTime)
                {
                    for (int idx = 0; idx < buttonObjArray.Length; idx++)
                    {
                        SetActiveButton((ButtonType)idx, false);
                    }

                    SetActiveButton(activeButtonType, true);

                    state = State.None;
                }

                break;
            #endregion

            #region チュートリアルの左の集中ボタン出現時
            case State.TutorialConcentrationButtonIn:
                // This phase uses its own timer advanced by RealTime.deltaTime, not the
                // Time.deltaTime-based stateElapsedTime.
                tutorialButtonMoveElapsedTime += RealTime.deltaTime;

                var refObj = buttonObjArray[(int)ButtonType.Concentration];

                // 位置
                float posRate = tutorialButtonMoveElapsedTime / TutorialConcentrationButtonInActionTime;
                posRate = Mathf.Clamp(posRate, 0.0f, 1.0f);
                Vector3 vInitPos = transformCenterAnchor.position;
                // Position and scale share one linear rate. Position runs from the center anchor's
                // world position to the recorded target, and scale from 5 to the recorded scale,
                // over 0.5 s.
                refObj.transform.position = vInitPos + (tutorialTargetPos - vInitPos) * posRate;

                // 拡大縮小
                Vector3 vInitScale = TutorialConcentrationButtonInActionInitScale;
                refObj.transform.localScale = vInitScale + (tutorialTargetScale - vInitScale) * posRate;

                // 終了時
                if (posRate >= 1.0f)
                {
                    // Clicks are accepted again only once the fly-in has finished.
                    IsButtonEnable = true;
                    state = State.None;
                }

                break;
            #endregion
        }
    }

    /// <summary>
    /// 削除
    /// </summary>
    internal override void OnDestroy()
    {
        attackButton = null;
    }

    // ======================================== //
    //                 状態変更                    //
    // ======================================== //
    /// <summary>
    /// ボタン入替
    /// </summary>
    internal void ChangeButton(ButtonType buttonType, bool isAction)
    {
        // 1つ前の値設定
        activeButtonTypeBefore = activeButtonType;

        // 新しい値を設定
        activeButtonType = buttonType;

        // The previous type is stored before the new one because the slide animates the previously
        // active button. ButtonChangeAction starts the animation only from None, so a request
        // during a running swap does not restart it, although the roll reads the updated
        // activeButtonType.
        if (isAction)
        {
            // ボタンの入れ替えアクション
            ButtonChangeAction();

            // ボタンの入れ替え音
            SoundUtility.PlaySE("COMBAT_BATTLE_STYLE_CHANGE");
        }
        else
        {
            // Without the animation the layout snaps at once: every button is made inactive, then
            // the chosen one is made active.
            for (int idx = 0; idx < buttonObjArray.Length; idx++)
            {
                SetActiveButton((ButtonType)idx, false);
            }

            SetActiveButton(buttonType, true);
        }


        // プレイヤーの戦闘スタイルを変更する
        if (player != null)
        {
            // The player's style follows the chosen button, and any type other than Concentration
            // falls back to melee. This step is skipped when the inherited player is null.
            switch (buttonType)
            {
                case ButtonType.Attack:
                default:
                    PlayerAndFriends.Instance.BackToMeleeStyle();
                    break;
                case ButtonType.Concentration:
                    PlayerAndFriends.Instance.IntoConcentration();
                    break;
            }
        }
    }
    /// <summary>
    /// ボタンアクティブ設定
    /// </summary>
    private void SetActiveButton(ButtonType buttonType, bool isActive)
    {
        // サイズ設定
        buttonObjArray[(int)buttonType].transform.localScale = (isActive) ? ActiveScale : NonActiveScale;

        // 座標
        buttonObjArray[(int)buttonType].transform.localPosition = (isActive) ? ActivePos : NonActivePos;

        // 深度値
        UIPanel panel = buttonObjArray[(int)buttonType].GetComponent<UIPanel>();
        // The panel depth puts the active button (2) above the inactive one (1). A button without
        // a UIPanel keeps its depth and only gets scale, position and enable changes.
        if (panel != null)
        {
            panel.gameObject.SetActive(false);
            panel.depth = (isActive) ? ActiveDepthValue : NonActiveDepthValue;
            panel.gameObject.SetActive(true);
        }

        // 有効設定
        SetEnableButton(buttonType, isActive);
    }
    /// <summary>
    /// ボタン有効設定
    /// </summary>
    private void SetEnableButton(ButtonType buttonType, bool isEnable)
    {
        // 有効フラグ保存
        buttonEnableArray[(int)buttonType] = isEnable;

        // 矢印設定
        ArrouGroupObjArray[(int)buttonType].SetActive(isEnable);

        // 色変更
        int spriteNum = buttonSpriteArray[(int)buttonType].Length;
        for (int idx = 0; idx < spriteNum; idx++)
        {
            // The color is rebuilt from the cached original on every call, scaling only RGB.
            // Example: a disabled sprite cached as (0.8, 0.6, 0.4, 1) becomes (0.4, 0.3, 0.2, 1),
            // with alpha untouched.
            Color colWork = buttonSpriteColorArray[(int)buttonType][idx];
            float rate = buttonEnableArray[(int)buttonType] ? ActiveColorRatio : NonActiveColorRatio;

            colWork.r *= rate;
            colWork.g *= rate;
            colWork.b *= rate;

            buttonSpriteArray[(int)buttonType][idx].color = colWork;
        }
    }

    // ======================================== //
    //                 アクション                  //
    // ======================================== //
    /// <summary>
    /// 戦闘スタイル変更アクション
    /// </summary>
    private void ButtonChangeAction()
    {
        // The clock is reset so that the one-frame ChangeReady step and the slide timing start
        // from zero.
        if (state == State.None)
        {
            state = State.ChangeReady;
            stateElapsedTime = 0.0f;
        }
    }

    // ======================================== //
    //               ボタンの透明化                 //
    // ======================================== //
    /// <summary>
    /// 演出用の分かりやすく見えにくくする処理
    /// </summary>
    internal void InvokeAction(float invokeAlphaTime)
    {
        for (int idx = 0; idx < buttonObjArray.Length; idx++)
        {
            // 集中ボタンが出ていない時
            if (idx == (int)ButtonType.Concentration)
            {
                // While the tutorial hides the concentration button, its sprites are skipped here
                // and in ForceHide and ReturnBack.
                if (!isTutorialConcentrationButtonShow) continue;	// 処理しない
            }

            int buttonSpriteNum = buttonSpriteArray[idx].Length;
            for (int spriteIdx = 0; spriteIdx < buttonSpriteNum; spriteIdx++)
            {
                Color tColor = buttonSpriteColorArray[idx][spriteIdx];
                tColor.a = 0.0f;

                // Each sprite tweens from its current color to its cached color with alpha 0 over
                // invokeAlphaTime. ignoreTimeScale lets the fade advance regardless of
                // Time.timeScale.
                TweenColor tweener = TweenColor.Begin(buttonSpriteArray[idx][spriteIdx].gameObject, invokeAlphaTime, tColor);
                tweener.ignoreTimeScale = true;
            }
        }

        // Pausing the attack button's update keeps its LateUpdate from rewriting the gauge and
        // text alphas while the buttons are faded.
        attackButton.IsUpdateEnable = false;
    }

    /// <summary>
    /// 強制的に隠す処理
    /// </summary>
    internal void ForceHide()
    {
        for (int idx = 0; idx < buttonObjArray.Length; idx++)
        {
            // 集中ボタンが出ていない時
            if (idx == (int)ButtonType.Concentration)
            {
                if (!isTutorialConcentrationButtonShow) continue;	// 処理しない
            }

            int buttonSpriteNum = buttonSpriteArray[idx].Length;
            for (int spriteIdx = 0; spriteIdx < buttonSpriteNum; spriteIdx++)
            {
                Color desiredColor = buttonSpriteColorArray[idx][spriteIdx];
                desiredColor.a = 0.0f;
                // The alpha is set directly and RGB returns to the cached original. Any TweenColor
                // left by InvokeAction is destroyed so it cannot keep pushing the color.
                buttonSpriteArray[idx][spriteIdx].color = desiredColor;

                // もしまだTween処理がついていたら削除
                if (buttonSpriteArray[idx][spriteIdx].gameObject.GetComponent<TweenColor>() != null)
                {
                    Destroy(buttonSpriteArray[idx][spriteIdx].gameObject.GetComponent<TweenColor>());
                }
            }
        }

        attackButton.IsUpdateEnable = false;
    }


    /// <summary>
    /// 元に戻す処理
    /// </summary>
    internal void ReturnBack()
    {
        for (int idx = 0; idx < buttonObjArray.Length; idx++)
        {
            // 集中ボタンが出ていない時
            if (idx == (int)ButtonType.Concentration)
            {
                if (!isTutorialConcentrationButtonShow) continue;	// 処理しない
            }

            int buttonSpriteNum = buttonSpriteArray[idx].Length;
            for (int spriteIdx = 0; spriteIdx < buttonSpriteNum; spriteIdx++)
            {
                Color tColor = buttonSpriteColorArray[idx][spriteIdx];
                tColor.a = 1.0f;
                // Each sprite gets its cached color at full alpha, any leftover tween is removed,
                // and the attack gauge resumes updating after the loop.
                buttonSpriteArray[idx][spriteIdx].color = tColor;

                // もしまだTween処理がついていたら削除
                if (buttonSpriteArray[idx][spriteIdx].gameObject.GetComponent<TweenColor>() != null)
                {
                    Destroy(buttonSpriteArray[idx][spriteIdx].gameObject.GetComponent<TweenColor>());
                }
            }
        }

        attackButton.IsUpdateEnable = true;
    }
    
    // ======================================== //
    //                チュートリアル用の分岐            //
    // ======================================== //
    /// <summary>
    /// チュートリアル部分の左の集中ボタン隠し処理（チュートリアルミッションのみ実施）
    /// </summary>
    internal void TutorialConcentrationButtonHide()
    {
        // フラグ書き換え
        isTutorialConcentrationButtonShow = false;

        // 非表示にしておく
        buttonObjArray[(int)ButtonType.Concentration].SetActive(false);

        // 矢印グループも無効にしておく
        foreach (var group in ArrouGroupObjArray) {
            // Every arrow group is hidden, not only the concentration one. While the flag is
            // false, both click handlers return early.
            group.SetActive(false);
        }
    }

    /// <summary>
    /// チュートリアルで左の集中ボタンを表示する
    /// </summary>
    internal void TutorialConcentrationButtonShow()
    {
        // まだ左の集中ボタンが表示されていない時のみ
        if (!isTutorialConcentrationButtonShow)
        {
            // フラグを変更する
            isTutorialConcentrationButtonShow = true;

            // 左の集中ボタンの出現アクション実施
            var refObj = buttonObjArray[(int)ButtonType.Concentration];

            // 位置
            tutorialTargetPos = refObj.transform.position;
            // The button's current world position and local scale become the fly-in targets. The
            // button is then placed at the center anchor at scale 5, and Update interpolates it
            // back to the targets.
            tutorialTargetScale = refObj.transform.localScale;

            refObj.transform.localScale = TutorialConcentrationButtonInActionInitScale;
            refObj.transform.position = transformCenterAnchor.position;

            // The SetActiveButton call that follows re-applies the current active button, which
            // also shows its arrow group again after TutorialConcentrationButtonHide hid them all.
            refObj.SetActive(true);

            // 現在アクティブなボタンをアクティブに
            SetActiveButton(activeButtonType, true);

            // ボタンを出現のアクションが終わるまでは無効にしておく
            IsButtonEnable = false;

            // アクション用の経過時間を初期化
            tutorialButtonMoveElapsedTime = 0.0f;

            // 状態を出現中に変更する
            state = State.TutorialConcentrationButtonIn;
        }
    }

    // ======================================== //
    //               各ボタンのクリック             //
    // ======================================== //
    /// <summary>
    /// 攻撃ボタンクリック時の処理
    /// </summary>
    internal void OnClickAttackButton()
    {
        // チュートリアル用処理
        if (!isTutorialConcentrationButtonShow) return;


        // Reached through the SendMessage from AttackButton.OnPress. A click on the enabled attack
        // button switches to concentration, since the handler is named after the button pressed
        // rather than the style chosen.
        if (IsButtonEnable)
        {
            if (buttonEnableArray[(int)ButtonType.Attack])
            {
                ChangeButton(ButtonType.Concentration, true);
            }
        }

        // チュートリアルでのクリックを認識させる
        isTutorialTap = true;
    }

    /// <summary>
    /// 集中ボタンクリック時の処理
    /// </summary>
    internal void OnClickConcentrationButton()
    {
        // チュートリアル用処理
        if (!isTutorialConcentrationButtonShow) return;


        // Mirrors the attack handler: a click on the enabled concentration button returns to
        // attack style. isTutorialTap is set even while the group is disabled, but not while the
        // concentration button is hidden.
        if (IsButtonEnable)
        {
            if (buttonEnableArray[(int)ButtonType.Concentration])
            {
                ChangeButton(ButtonType.Attack, true);
            }
        }

        // チュートリアルでのクリックを認識させる
        isTutorialTap = true;
    }
}
