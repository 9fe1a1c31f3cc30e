/*
 * Runs the appearance step of character creation. The player picks a sex by tapping one of two
 * points, or chooses hair style, hair colour, face or skin from a horizontal strip of balls. Drag
 * velocity from MenuDrag is applied each LateUpdate by UpdateFromDragSelecter, which works out the
 * slot under the loupe from the drag selector's x position. ChangeAvatar then passes an updated
 * CharacterMakeInfo to UpdateSetting. UpdateCategory rebuilds the strip and its index range, and
 * the arrow buttons tween the selector one slot at a time. Three flags plus
 * rootContent.isUpdatingAvater lock input during tweens and category changes, and MoveIn must run
 * before any of this, since its first call randomizes or loads the shape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// キャラクタ生成：容姿
/// </summary>
internal class CharacterMakeContentSelectShape : CharacterMakeContentStepBase
{
    /// <summary>
    /// リロール（髪型変更含）
    /// </summary>
    [SerializeField]
    private TweenPosButton _randomButton = null;   // リロールボタン

    /// <summary>
    /// セーブ
    /// </summary>
    [SerializeField]
    private TweenPosButton _saveButton = null; // セーブボタン

    /// <summary>
    /// ロード
    /// </summary>
    [SerializeField]
    private TweenPosButton _loadButton = null; // ロードボタン

    /// <summary>
    /// Holds the description label. It is hidden in Awake and MoveOut and shown in MoveIn, and its
    /// child sprite is widened in UpdateDescription.
    /// </summary>
    [SerializeField]
    private MenuTween _descriptionDialog = null;

    /// <summary>
    /// 容姿名Label
    /// </summary>
    [SerializeField]
    private UILabelSetter _descriptionLabel = null;

    /// <summary>
    /// Category buttons. Awake gives each a position one screen height below its layout y, MoveIn
    /// slides them in 0.02 s apart, and MoveOut slides them out in reverse order 0.1 s apart.
    /// </summary>
    [SerializeField]
    private TweenPosButton[] _categoryButtons = null;

    /// <summary>
    /// Arrow buttons are active only while an item category is shown. Their "Background" sprite
    /// turns gray when no item lies further in that direction.
    /// </summary>
    [SerializeField]
    private TweenPosButton _prevItemButton = null;
    [SerializeField]
    private TweenPosButton _nextItemButton = null;

    /// <summary>
    /// Its local x is the scroll offset of the ball strip. Item i is centred when x = -i *
    /// SELECT_ITEM_OFS, so 0 shows the first item and (count - 1) * -70 shows the last.
    /// </summary>
    [SerializeField]
    private GameObject _dragSelector = null;

    /// <summary>
    /// Template for every ball. MakeSelectButtons activates it only while cloning and then
    /// deactivates it again.
    /// </summary>
    [SerializeField]
    private GameObject _makePoint = null;

    /// <summary>
    /// Anchor objects for the sex category. UpdateSexIcon places the select particle on one of
    /// them, and UpdateCategory shows both only while the sex category is current.
    /// </summary>
    [SerializeField]
    private GameObject _malePoint = null;
    [SerializeField]
    private GameObject _femalePoint = null;

    /// <summary>
    /// Parent of the cloned balls. Its children are destroyed whenever the strip is rebuilt.
    /// </summary>
    [SerializeField]
    private GameObject _selectPoint = null;

    /// <summary>
    /// Gauge visuals, toggled together by SetSelectGauge and ClearSelectGauge.
    /// </summary>
    [SerializeField]
    private GameObject _gaugeBack2 = null;

    [SerializeField]
    private GameObject _loupe = null;

    [SerializeField]
    private GameObject _loupeEffect = null;

    /// <summary>
    /// Panel tween that is shown and hidden together with _descriptionDialog.
    /// </summary>
    [SerializeField]
    private MenuTween _maleFemaleTween = null;

    /// <summary>
    /// カテゴリ切り替え中の処理禁止フラグ
    /// </summary>
    private bool _categoryDisable = false;

    /// <summary>
    /// 選択中の処理禁止フラグ
    /// </summary>
    private bool _selectDisable = false;

    /// <summary>
    /// ピンチ操作の禁止フラグ
    /// </summary>
    private bool _disablePinch = false;

    /// <summary>
    /// Set by MoveIn and cleared by MoveOut. EndMove ignores its animation event unless this is
    /// set, so a late event cannot re-enable the colliders after MoveOut.
    /// </summary>
    private bool _flagMoveIn = false;

    /// <summary>
    /// Set once the first MoveIn has created the avatar. Until then UpdateCategory skips the sex
    /// icon and the avatar pose for the sex category.
    /// </summary>
    private bool _isAvaterInit = false;

    /// <summary>
    /// 最大項目数
    /// </summary>
    private int _select_max = 0;


    /// <summary>
    /// Horizontal scroll speed of the strip in local units per frame. MenuDrag sets it, and
    /// UpdateFromDragSelecter multiplies it by 0.7 each frame. LateUpdate skips pinch handling
    /// while its magnitude is 0.1 or more.
    /// </summary>
    private float _select_vx = 0f;

    /// <summary>
    /// Update lowers this alpha by 0.1 per frame and clamps it at zero. From 1 it would take ten
    /// frames to fade out completely.
    /// </summary>
    private UISprite _loupeEffectSprite = null;
    private float _loupeEffectAlpha = 0f;

    /// <summary>
    /// 現在のカテゴリ
    /// </summary>
    private TYPE _currentCategory = TYPE.SEX;

    /// <summary>
    /// 現在のカテゴリ情報
    /// </summary>
    private _CategoryInfo _categoryInfo = new _CategoryInfo();

    /// <summary>
    /// 初回フラグ
    /// </summary>
    private bool _isFirst = true;

    /// <summary>
    /// Balls of the current strip by slot position. MakeSelectButtons and LightSelectButton index
    /// it from 0 to _select_max - 1, so a category must have no more than 26 items.
    /// </summary>
    private GameObject[] _select_obj = new GameObject[26];

    /// <summary>
    /// Local x of the tap navigation icon relative to a category label's parent, used by
    /// MoveTapIcon.
    /// </summary>
    private readonly float TAP_ICON_OFS = -100f;

    /// <summary>
    /// Width of one slot: the spacing between balls and the step the selector snaps to.
    /// </summary>
    private readonly float SELECT_ITEM_OFS = 70.0f;

    /// <summary>構造体：カテゴリ情報</summary>
    private struct _CategoryInfo
    {
        /// <summary>最小インデックス</summary>
        public int min;
        /// <summary>最大インデックス</summary>
        public int max;
        /// <summary>数</summary>
        public int count;
    }

    public CharacterMakeContentSelectShape() { }

    /// <summary>
    /// Sets up the tween endpoints. The random button gets x -245, and each category button gets
    /// its own x with its y moved down by the screen height. For example, y 200 on a 1080-high
    /// resolution gives -880. The arrows, dialog and panel start hidden.
    /// </summary>
    private void Awake()
    {
        _randomButton.Init(new Vector2(-245, _randomButton.transform.localPosition.y));

        _nextItemButton.gameObject.SetActive(false);
        _prevItemButton.gameObject.SetActive(false);

        _descriptionDialog.ReqDispOut();
        _maleFemaleTween.ReqDispOut();

        TweenPosButton btn;
        for (int n = 0; n < _categoryButtons.Length; n++)
        {
            btn = _categoryButtons[n];
            btn.Init(new Vector2(btn.transform.localPosition.x, -Screen.currentResolution.height + btn.transform.localPosition.y));
        }
    }


    /// <summary>
    /// Static, so one select particle is shared by every instance. Each place that creates or
    /// replaces it first stops and destroys the previous one.
    /// </summary>
    private static ParticleSystem particleSelectEffect2 = null;

    void Update()
    {
        // Lets rootContent keep the current select particle sized for the screen each frame.
        this.rootContent.AdjustParticleSize(particleSelectEffect2);

        // Fades the loupe effect. At 0.1 per frame, an alpha of 0.5 reaches zero after five
        // frames.
        _loupeEffectAlpha -= 0.1f;
        if (0 > _loupeEffectAlpha)
        {
            _loupeEffectAlpha = 0f;
        }
        if (_loupeEffectSprite != null)
        {
            _loupeEffectSprite.color = new Color(1.0f, 1.0f, 1.0f, _loupeEffectAlpha);
        }
    }

    void LateUpdate()
    {
        // Strip movement and index detection come first. Pinch handling runs only after the strip
        // has nearly stopped (|vx| < 0.1), pinch is allowed, and no lock is held.
        UpdateFromDragSelecter();

        if (Mathf.Abs(_select_vx) >= 0.1f)
        {
            return;
        }

        if (_disablePinch || IsOperationLocking())
        {
            return;
        }
        PinchDragUpdate();
    }

    private void UpdateFromDragSelecter()
    {
        // Under any lock the strip freezes and no index is committed. This also keeps
        // AdjustSelectButtons from being started again while its own tween runs.
        if (IsOperationLocking())
        {
            return;
        }

        // 慣性移動
        ScrollSelectButtons(_select_vx);
        // Damping example: a speed of 20 becomes 14, then 9.8, and falls below 1 after nine frames
        // (20 * 0.7^9 ≈ 0.81).
        _select_vx *= 0.7f;
        if (_select_vx != 0f)
        {
            // Once the strip is slow, pinch is blocked and AdjustSelectButtons tweens to the
            // nearest slot. That call sets _categoryDisable, so the early return above stops this
            // branch repeating until MoveAdjustComplete zeroes the speed.
            if (Mathf.Abs(_select_vx) < 1.0f)
            {
                _disablePinch = true;
                AdjustSelectButtons();
            }
        }

        // 現在のインデックスを取得
        int idx;

        Vector3 v = _dragSelector.transform.localPosition;
        float tmp = 0f;
        // The slot is rounded by direction. At rest or moving right, x is floored to a slot
        // multiple; moving left, x is truncated. For example, x = -150 gives floor(-2.14) = -3, so
        // idx 3 at rest, but truncation gives idx 2 while moving left.
        if (_select_vx >= 0)
        {
            tmp = Mathf.FloorToInt(v.x / SELECT_ITEM_OFS) * SELECT_ITEM_OFS;
        }
        else
        {
            tmp = v.x;
        }
        // The cast truncates toward zero. At an exact slot such as x = -140, idx is 2.
        idx = (int)(-tmp / SELECT_ITEM_OFS);

        // 位置変化判定
        int current = this.GetCategoryCurrent();
        // Nothing is committed while the pointer is still held, so dragging past items does not
        // change the avatar.
        if (Input.GetMouseButton(0))
        {
            return;
        }
       
        // 位置変化判定
        if (current == idx)
        {
            return;
        }
        // Reached only when the slot under the loupe differs from the stored index for the current
        // category.
        this.FlashLoupeEffect();

        // The sex category has no strip, so only item categories play the sound, highlight the
        // ball and update the arrows.
        if (_currentCategory != TYPE.SEX)
        {
            SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_MAKE_TYPE_SELECT_END");
            LightSelectButton(idx);
            // Arrows are lit only when another item lies that way. For example, with max 7 and idx
            // 7, the next arrow turns gray and the previous arrow stays white.
            this.SetColorLight(_prevItemButton.gameObject, (_categoryInfo.min < idx));
            this.SetColorLight(_nextItemButton.gameObject, (idx < _categoryInfo.max));
        }

        // The change is applied as a coroutine. It locks input with _selectDisable for one frame
        // while the avatar updates.
        StartCoroutine(ChangeAvatar(idx));
    }

    void FlashLoupeEffect()
    {
    }


    private void SetColorLight(GameObject go, bool sw)
    {
        // Expects a child named "Background" with a UISprite. It is tinted white when the
        // direction is available and gray otherwise.
        Transform tt = go.transform.FindChild("Background");
        UISprite sp = tt.gameObject.GetComponent<UISprite>();
        if (sw)
        {
            sp.color = Color.white;
        }
        else
        {
            sp.color = Color.gray;
        }
    }

    private IEnumerator ChangeAvatar(int current)
    {
        // Sets the current category's field on the info taken from charaInfo. SEX leaves without
        // changes, and any other unknown category throws.
        CharacterMakeInfo info = this.rootContent.charaInfo;
        bool effect = false;

        switch (_currentCategory)
        {
            case TYPE.SEX: yield break;
            case TYPE.HAIR_STYLE: info.hairStyle = current; break;
            case TYPE.HAIR_COLOR: info.hairColor = current; break;
            case TYPE.FACE: info.face = current; break;
            case TYPE.SKIN: info.skin = current; break;
            default: throw new System.SystemException("Invalid Shape Category!");
        }

        _selectDisable = true;

        Vector3 pos = _dragSelector.transform.localPosition;
        // Snaps the selector exactly onto the slot, for example current 3 gives x -210. The next
        // index check then reads the same slot and does not fire again.
        pos.x = -current * SELECT_ITEM_OFS;
        _dragSelector.transform.localPosition = pos;
        this.LightSelectButton(current);
        // Waits one frame with input locked before the new setting is applied.
        yield return null;

        // The next button's effect is always switched off here.
        this.rootContent.SetNextButtonEffect(effect);

        this.UpdateSetting(info, true);

        _selectDisable = false;
    }


    // ドラッグ
    private void MenuDrag(float vx)
    {
        if (IsOperationLocking())
        {
            return;
        }
        // Drag has no effect in the sex category. Otherwise it stores the speed and blocks pinch
        // until ScrollSelectButtons hits an end or MoveAdjustComplete runs.
        if (_currentCategory != TYPE.SEX)
        {
            DragStartSelectButtons(vx);
            _disablePinch = true;
        }
    }
    private void UpdateSexIcon()
    {
        // Places select effect type 3 on the matching point. Any sex other than Man, including
        // None, uses the female point.
        if (this.rootContent.charaInfo.sex == Sex.Man)
        {
            LocalSelectEffectSet(3, _malePoint, 0, 0);
        }
        else
        {
            LocalSelectEffectSet(3, _femalePoint, 0, 0);
        }
    }


    private void ClearSelectGauge()
    {
        // Hides the whole strip, the arrows, the tap navigation and the next button's effect. Used
        // for the sex category and by MoveOut.
        _prevItemButton.gameObject.SetActive(false);
        _nextItemButton.gameObject.SetActive(false);

        _dragSelector.SetActive(false);
        _gaugeBack2.SetActive(false);
        _loupe.SetActive(false);
        _loupeEffect.SetActive(false);

        _selectPoint.SetActive(false);
        rootContent._naviTap.SetActive(false);
        rootContent.SetNextButtonEffect(false);
    }


    private void SetSelectGauge()
    {
        // Shows the strip and arrows with their colliders on, and caches the loupe sprite with
        // alpha reset. Any existing select particle, such as the sex icon effect, is destroyed.
        _prevItemButton.gameObject.SetActive(true);
        SetCollider(_prevItemButton.gameObject, true);
        _nextItemButton.gameObject.SetActive(true);
        SetCollider(_nextItemButton.gameObject, true);
        _dragSelector.SetActive(true);
        _gaugeBack2.SetActive(true);
        _loupe.SetActive(true);
        _loupeEffect.SetActive(true);
        _loupeEffectSprite = _loupeEffect.GetComponent<UISprite>();
        _loupeEffectAlpha = 0f;

        if (particleSelectEffect2 != null)
        {
            particleSelectEffect2.Stop(true);
            GameObject.Destroy(particleSelectEffect2.gameObject);
            particleSelectEffect2 = null;
        }

        _selectPoint.SetActive(true);
    }
    private void SetCollider(GameObject go, bool sw)
    {
        // Turns every BoxCollider on the object and its children on or off.
        BoxCollider[] buttons = go.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider button in buttons)
        {
            button.enabled = sw;
        }
    }

    internal override void hideSelectGauge(bool on)
    {
        // Only shows or hides the shared select particle, and does nothing when none exists.
        if (on)
        {
            if (particleSelectEffect2 != null)
            {
                particleSelectEffect2.gameObject.SetActive(true);
            }
        }
        else
        {
            if (particleSelectEffect2 != null)
            {
                particleSelectEffect2.gameObject.SetActive(false);
            }
        }
    }

    internal override IEnumerator MoveIn()
    {
        // Set before anything else, so the EndMove animation event is accepted for this entry.
        this._flagMoveIn = true;

        // All input under this object stays off until EndMove turns it back on.
        BoxCollider[] buttons = this.gameObject.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider button in buttons)
        {
            button.enabled = false;
        }


        // 説明更新
        this.UpdateDescription();

        // The first entry calls PinchInit, then builds the shape: random for first-time creation,
        // or from the user's saved data. Later entries only reapply the current category.
        if (_isFirst)
        {// キャラ生成初期化後の最初のMoveIn
            _isFirst = false;

            PinchInit();

            // キャラ生成
            if (this.rootContent.IsFirstCharacterMakeMode())
            {
                yield return StartCoroutine(RandomizeShape());
            }
            else
            {
                yield return StartCoroutine(this.InitMakeChangeShape());
            }
            _isAvaterInit = true;
        }
        else
        {
            // それ以外のMoveIn
            this.UpdateCategory(_currentCategory);
        }

        // カテゴリボタン
        _descriptionDialog.ReqDispIn();
        _maleFemaleTween.ReqDispIn();
        _makePoint.gameObject.SetActive(false);
        // Waits one frame before the buttons start sliding in.
        yield return 0;

        _randomButton.OnMove(true, 0.0f);

        // Each button starts i * 0.02 s later, and the loop also waits that long. With five
        // buttons, the loop waits 0 + 0.02 + 0.04 + 0.06 + 0.08 = 0.2 s in total.
        for (int i = 0; i < _categoryButtons.Length; i++)
        {
            TweenPosButton button = _categoryButtons[i];
            button.OnMove(true, i * 0.02f);
            yield return StartCoroutine(this.PlayDelayButtonInSE(i * 0.02f));
        }

        // Full-body pose for the sex category, bust-up pose for the item categories.
        if (_currentCategory == TYPE.SEX)
        {
            MoveAvater("Style");
        }
        else
        {
            MoveAvater("Bustup");
        }

        this.rootContent.currentAvatar.PlayAnimationByVisibleWeapon();
    }

    private IEnumerator PlayDelayButtonInSE(float delay)
    {
        // Only waits for the given delay; no sound is played here.
        yield return new WaitForSeconds(delay);
    }

    /// <summary>
    /// Animationイベント ※事実上の最終値合わせ
    /// </summary>
    private void EndMove()
    {
        #region Animationでしか呼ばれない処理
        Debug.Log("***EndMove***");
        // Called from an animation. Events that arrive before MoveIn, or after MoveOut, are
        // ignored.
        if (!this._flagMoveIn)
        {
            return;
        }
        #endregion

        // Turns on the colliders that MoveIn disabled, then reapplies the category. This rebuilds
        // the strip again after MoveIn has done so.
        BoxCollider[] buttons = this.gameObject.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider button in buttons)
        {
            button.enabled = true;
        }

        this.UpdateCategory(_currentCategory);
    }


    internal override IEnumerator MoveOut()
    {
        // Cleared first, so an EndMove event that arrives during the exit cannot turn input back
        // on.
        this._flagMoveIn = false;

        BoxCollider[] buttons = this.gameObject.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider button in buttons)
        {
            button.enabled = false;
        }

        if (particleSelectEffect2 != null)
        {
            particleSelectEffect2.Stop(true);
            GameObject.Destroy(particleSelectEffect2.gameObject);
            particleSelectEffect2 = null;
        }


        this.rootContent.SetNaviSwipe(false);

        _randomButton.OnMove(false, 0.0f);

        for (int i = 0; i < _categoryButtons.Length; i++)
        {
            TweenPosButton button = _categoryButtons[i];
            // Reverse order: with five buttons, button 0 waits 0.4 s and button 4 leaves at once.
            button.OnMove(false, (_categoryButtons.Length - i -1) * 0.1f);
            // Started without waiting, so these delays do not hold up MoveOut.
            StartCoroutine(this.PlayDelayButtonInSE((_categoryButtons.Length - i -1) * 0.1f));
        }

        _descriptionDialog.ReqDispOut();
        _maleFemaleTween.ReqDispOut();

        _prevItemButton.gameObject.SetActive(false);
        _nextItemButton.gameObject.SetActive(false);

        this.rootContent._naviTap.SetActive(false);
        this.rootContent.SetNextButtonEffect(false);

        this.ClearSelectGauge();

        // A fixed one-second wait, giving the exit tweens time before the caller continues.
        yield return new WaitForSeconds(1.0f);
    }



    /// <summary>
    /// 容姿をランダマイズ
    /// </summary>
    private IEnumerator RandomizeShape()
    {
        // Built fresh, so no field from the previous info carries over unless it is copied below.
        CharacterMakeInfo info = new CharacterMakeInfo();
        int before = (int)this.rootContent.charaInfo.sex;
        // With no sex chosen, a whole preset is picked uniformly from InitCharacterMakeDatabase,
        // including sex, weapon and voice.
        if (before == (int)Sex.None)
        {
            InitCharacterMakeData[] initCharaList = InitCharacterMakeDatabase.AllDataToArray;
            int rand = UnityEngine.Random.Range(0, initCharaList.Length);
            InitCharacterMakeData initCharaData = initCharaList[rand];

            info.sex = initCharaData.sex;
            info.hairStyle = initCharaData.hair_style;
            info.hairColor = initCharaData.hair_color;
            info.face = initCharaData.face;
            info.skin = initCharaData.skin;
            info.weapon = initCharaData.weapon;
            info.voice = initCharaData.voice;
        }
        else
        {
            if (before == (int)Sex.None)
            {
                before = (int)Sex.Man;
            }
            // Sex values above 2 are clamped to 2 before being cast back to Sex.
            if (before > 2)
            {
                before = 2;
            }

            info.sex = (Sex)before;

            // Each item index is drawn from the list for the kept sex. The weapon is kept from the
            // current info.
            info.hairStyle = this.GetRandomFigureItemIndex(TYPE.HAIR_STYLE, info.sex);
            info.hairColor = this.GetRandomFigureItemIndex(TYPE.HAIR_COLOR, info.sex);
            info.face = this.GetRandomFigureItemIndex(TYPE.FACE, info.sex);
            info.skin = this.GetRandomFigureItemIndex(TYPE.SKIN, info.sex);
            info.weapon = this.rootContent.charaInfo.weapon;
            // The integer Range excludes its upper bound, so the voice is 1, 2 or 3.
            info.voice = UnityEngine.Random.Range(1, 4);//選択したキャラに該当するボイス番号でランダムに決定
        }
        // The shape is applied first, then the category is redrawn so the strip and highlight
        // match the new indices.
        this.UpdateSetting(info, true);
        this.UpdateCategory(_currentCategory);
        yield break;
    }

    /// <summary>
    /// ユーザー情報よりキャラ生成を初期化
    /// </summary>
    private IEnumerator InitMakeChangeShape()
    {
        CharacterMakeInfo info = new CharacterMakeInfo();

        UserData userData = GameManager.UserData.Value;
        List<OwnedFigureItemData> figureItems = GameManager.FigureItems.ReferenceValue;
        List<OwnedEquippableItemData> equippableItems = GameManager.EquippableItems.ReferenceValue;
        // Builds the saved appearance from the current user data, owned figure items and owned
        // equippable items.
        CharMakeData charData = CharMakeData.Create(userData, figureItems, equippableItems);

        info.sex = charData.sex;
        // Saved item ids become positions within the list for the saved sex, because the strip and
        // charaInfo store positions rather than ids.
        info.hairStyle = this.GetFigureItemId(TYPE.HAIR_STYLE, charData.sex, charData.hair_item_id);
        info.hairColor = this.GetFigureItemId(TYPE.HAIR_COLOR, charData.sex, charData.hair_color_id);
        info.face = this.GetFigureItemId(TYPE.FACE, charData.sex, charData.face_item_id);
        info.skin = this.GetFigureItemId(TYPE.SKIN, charData.sex, charData.skin_color_id);
        info.weapon = this.rootContent.charaInfo.weapon;
        info.voice = charData.voice;


        this.UpdateSetting(info, true);
        this.UpdateCategory(_currentCategory);
        yield break;
    }

    /// <summary>
    /// ランダム抽選
    /// </summary>
    private int GetRandomFigureItemIndex(TYPE type, Sex sex)
    {
        // The upper bound is exclusive, so a count of 5 gives an index from 0 to 4.
        int max = this.GetFigureItemCount(type, sex);

        int rand;
        if (max >= 0)
        {
            rand = UnityEngine.Random.Range(0, max);
        }
        else
        {
            rand = -1;
        }

        return rand;
    }


    private int GetFigureItemId(TYPE type, Sex sex, int itemId)
    {
        // Stays 0 when no entry matches, so an unknown id selects the first item.
        int result = 0;
        switch (type)
        {
            case TYPE.HAIR_STYLE:
                List<FigureItemData> hairItems = InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex);
                // Searches the list for the category and sex. When several entries share the id,
                // the last match wins.
                for (int n = 0; n < hairItems.Count; n++)
                {
                    if (hairItems[n].id == itemId)
                    {
                        result = n;
                    }
                }
                break;
            case TYPE.HAIR_COLOR:
                List<FigureItemData> hairColors = InitFigureItemDatabase.MakeList(FigureItemCategory.HairColor, sex);
                for (int n = 0; n < hairColors.Count; n++)
                {
                    if (hairColors[n].id == itemId)
                    {
                        result = n;
                    }
                }
                break;
            case TYPE.FACE:
                List<FigureItemData> faces = InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex);
                for (int n = 0; n < faces.Count; n++)
                {
                    if (faces[n].id == itemId)
                    {
                        result = n;
                    }
                }
                break;
            
            case TYPE.SKIN:
                List<FigureItemData> skinColors = InitFigureItemDatabase.MakeList(FigureItemCategory.SkinColor, sex);
                for (int n = 0; n < skinColors.Count; n++)
                {
                    if (skinColors[n].id == itemId)
                    {
                        result = n;
                    }
                }
                break;
            default: throw new System.SystemException("Invalid Type! type = " + type);
        }
        return result;
    }

    /// <summary>
    /// 現在のカテゴリの要素数を返す
    /// </summary>
    internal int GetFigureItemCount(TYPE type, Sex sex)
    {
        // Counts the entries for the category and sex. SEX and any other category have no list and
        // throw.
        int result = -1;
        switch (type)
        {
            case TYPE.HAIR_STYLE: result = InitFigureItemDatabase.MakeList(FigureItemCategory.HairItem, sex).Count; break;
            case TYPE.HAIR_COLOR: result = InitFigureItemDatabase.MakeList(FigureItemCategory.HairColor, sex).Count; break;
            case TYPE.FACE: result = InitFigureItemDatabase.MakeList(FigureItemCategory.FaceItem, sex).Count; break;
            case TYPE.SKIN: result = InitFigureItemDatabase.MakeList(FigureItemCategory.SkinColor, sex).Count; break;
            default: throw new System.SystemException("Invalid Type! type = " + type);
        }
        return result;
    }


    private void UpdateDescription()
    {
        UILabel label = _descriptionLabel.GetComponent<UILabel>();
        // The dialog must have a child with exactly this name and a UISprite.
        UISprite sprite = _descriptionDialog.transform.FindChild("Sprite (uiCharaMakeSettingWindow)").gameObject.GetComponent<UISprite>();

        string id = string.Empty;

        switch (_currentCategory)
        {
            case TYPE.SEX: id = "C_MENU_CHARAMAKE_SELECT_SHAPE"; break;
            case TYPE.HAIR_STYLE: id = "C_MENU_CHARAMAKE_SELECT_HAIRSTYLE"; break;
            case TYPE.HAIR_COLOR: id = "C_MENU_CHARAMAKE_SELECT_HAIRCOLOR"; break;
            case TYPE.FACE: id = "C_MENU_CHARAMAKE_SELECT_FACE"; break;
            case TYPE.SKIN: id = "C_MENU_CHARAMAKE_SELECT_SKINCOLOR"; break;
            default: throw new System.SystemException("Invalid Shape Category!");
        }

        // Fetches the localized text for the category's text id.
        label.text = MenuUtility.GetText(id);


        UIWidget w = sprite.GetComponent<UIWidget>();
        int tw = w.width;
        // Screens wider than 960 px stretch the dialog sprite to full screen width; for example,
        // 1280 gives 1280. Narrower screens keep the current width.
        if (Screen.width > 960)
        {
            tw = Screen.width;
        }
        w.width = tw;

    }

    private IEnumerator OnTapRandomize(SimpleOnClickCall obj)
    {
        // Ignored while any lock is held.
        if (IsOperationLocking())
        {
            yield break;
        }
        SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_MAKE_SELECT");

        Transform child = obj.gameObject.transform.FindChild("Label");
        // Expects a child "Label" on the tapped button; the effect is drawn on it.
        ButtonEffectSet(1, child.gameObject, 0, 0);

        // Rerolls the shape while keeping the current sex, unless no sex is set yet.
        yield return StartCoroutine(RandomizeShape());
    }

    private IEnumerator OnTapSave()
    {
        yield break;
    }

    public void LocalSelectEffectSet(int type, GameObject obj, float ox, float oy)
    {
        // A null target leaves the existing effect untouched.
        if (null == obj)
        {
            return;
        }
        if (particleSelectEffect2 != null)
        {
            particleSelectEffect2.Stop(true);
            GameObject.Destroy(particleSelectEffect2.gameObject);
            particleSelectEffect2 = null;
        }


        //	インスタンス
        string effectName = string.Format("System/Effect/touch_select{0:D2}b", type);
        Debug.Log(effectName);
        GameObject effectPrefab = Resources.Load(effectName) as GameObject;
        // The effect is created under rootContent._menu, not under the target. It is therefore
        // placed in world space below.
        particleSelectEffect2 = Utility.Instantiate<ParticleSystem>(this.rootContent._menu.gameObject, effectPrefab);

        Transform t = particleSelectEffect2.transform;
        if (null == t)
        {
            return;
        }

        if (null == obj.transform)
        {
            return;
        }

        // Uses the target's world x and y plus the offsets, and keeps the target's z.
        t.position = new Vector3(obj.transform.position.x + ox, obj.transform.position.y + oy, obj.transform.position.z);

        particleSelectEffect2.Play();
    }


    /// <summary>
    /// 性別ボタン：タップ
    /// </summary>
    private void OnTapManWoman(SimpleOnClickCall obj)
    {
        // The sex comes from which side of its parent the tapped point lies on. Negative x sets
        // Man, positive x sets Woman, and x exactly 0 leaves the sex unchanged.
        Vector3 pos = obj.gameObject.transform.localPosition;

        CharacterMakeInfo info = this.rootContent.charaInfo;
        if (IsOperationLocking())
        {
            return;
        }
        SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_MAKE_SELECT");

        if (pos.x < 0)
        {
            info.sex = Sex.Man;
        }
        else if (pos.x > 0)
        {
            info.sex = Sex.Woman;
        }

        // The new sex is applied before the icon moves, so UpdateSexIcon reads the chosen sex.
        this.UpdateSetting(info, true);

        this.UpdateSexIcon();
    }

    /// <summary>
    /// カテゴリボタン：クリック
    /// </summary>
    private void OnTapCategory(SimpleOnClickCall obj)
    {
        // The tapped object must carry this component, which supplies the category. Without it the
        // tap is ignored.
        CharacterMakeContentShapeCatergory categoryComponent = obj.GetComponent<CharacterMakeContentShapeCatergory>();
        if (categoryComponent == null)
        {
            return;
        }
        if (IsOperationLocking())
        {
            return;
        }
        SoundUtility.PlaySE("MENU_SYSTEM_CHARACTER_MAKE_SELECT");

        this.UpdateCategory(categoryComponent.category);

        // The "Label" child is optional here; without it no button effect plays.
        Transform child = obj.gameObject.transform.FindChild("Label");
        if (child != null)
        {
            ButtonEffectSet(1, child.gameObject, 0, 0);
        }

        this.rootContent._naviTap.SetActive(false);
    }

    /// <summary>
    /// スワイプアイコン移動
    /// </summary>
    private void MoveTapIcon(int idx)
    {
        // Builds the button name from the index as two digits, for example 2 gives "02_Button",
        // and finds it by name in the scene.
        string name = string.Format("{0:D2}_Button", idx);
        GameObject obj = GameObject.Find(name);
        Transform child;
        if (obj == null)
        {
            return;
        }

        child = obj.transform.FindChild("Label");

        if (child != null)
        {
            // Moves the tap icon next to the label at x TAP_ICON_OFS with scale 1, but leaves it
            // inactive.
            rootContent._naviTap.transform.parent = child.transform.parent;
            this.rootContent._naviTap.transform.localPosition = new Vector3(TAP_ICON_OFS, 0, 0);
            this.rootContent._naviTap.transform.localScale = new Vector3(1, 1, 1);
            this.rootContent._naviTap.SetActive(false);
        }
    }

    // カテゴリ更新
    private void UpdateCategory(TYPE category)
    {
        // Held for the whole rebuild and cleared at the end. The tween started by MoveSelectButton
        // keeps _selectDisable set until that tween completes.
        _categoryDisable = true;






        this._currentCategory = category;
        rootContent.SetNextButtonEffect(false);
        this.PinchInit();
        // Any leftover drag speed is dropped, so the new strip does not keep scrolling.
        _select_vx = 0f;

        int current;
        string targetButtonName = string.Empty;
        Sex sex = this.rootContent.charaInfo.sex;


        //	生成ポイント
        if (TYPE.SEX == category)
        {
            // The sex category shows both points with colliders on and hides the gauge. Item
            // categories hide the points and show the gauge.
            _malePoint.SetActive(true);
            _femalePoint.SetActive(true);
            SetCollider(_malePoint, true);
            SetCollider(_femalePoint, true);
            ClearSelectGauge();
        }
        else
        {
            _malePoint.SetActive(false);
            _femalePoint.SetActive(false);
            SetSelectGauge();
        }



        switch (category)
        {
            case TYPE.SEX:
                // The range per category: sex uses 1 to 2, and item categories use 0 to count - 1.
                // For example, 8 hair styles give min 0 and max 7.
                current = (int)this.rootContent.charaInfo.sex;
                _categoryInfo.min = 1;
                _categoryInfo.max = 2;
                targetButtonName = "00_Button";
                break;
            case TYPE.HAIR_STYLE:
                current = this.rootContent.charaInfo.hairStyle;
                _categoryInfo.min = 0;
                _categoryInfo.max = this.GetFigureItemCount(TYPE.HAIR_STYLE, sex) -1;
                targetButtonName = "02_Button";
                break;
            case TYPE.HAIR_COLOR:
                current = this.rootContent.charaInfo.hairColor;
                _categoryInfo.min = 0;
                _categoryInfo.max = this.GetFigureItemCount(TYPE.HAIR_COLOR, sex) - 1;
                targetButtonName = "03_Button";
                break;
            case TYPE.FACE:
                current = this.rootContent.charaInfo.face;
                _categoryInfo.min = 0;
                _categoryInfo.max = this.GetFigureItemCount(TYPE.FACE, sex) - 1;
                targetButtonName = "01_Button";
                break;
            case TYPE.SKIN:
                current = this.rootContent.charaInfo.skin;
                _categoryInfo.min = 0;
                _categoryInfo.max = this.GetFigureItemCount(TYPE.SKIN, sex) - 1;
                targetButtonName = "04_Button";
                break;
            default:
                throw new System.SystemException("Invalid Shape Category!");
        }
        // For example, min 0 and max 7 give a count of 8. The sex category gives 2.
        _categoryInfo.count = _categoryInfo.max - _categoryInfo.min + 1;

        _select_max = _categoryInfo.count;


        // Plays the select effect on the label of the button that belongs to the category.
        GameObject targetButton = GameObject.Find(targetButtonName);
        if (targetButton != null)
        {
            Transform child = targetButton.transform.FindChild("Label");
            if (child != null)
            {
                this.rootContent.OnButtonSelectEffectSet(1,child.gameObject, 0, 0);
            }
        }

        if (category != TYPE.SEX)
        {
            // Rebuilds the strip starting at item 0 and highlights the current item. It then
            // tweens the selector there over 0.3 s. MoveSelectComplete later rechecks the slot,
            // finds the same index and commits nothing.
            this.MakeSelectButtons(category, 0);


            _select_vx = 0f;
            this.LightSelectButton(current);
            this.MoveAvater("Bustup");
            this.MoveSelectButton(current, 0.3f);
            this.SetColorLight(_prevItemButton.gameObject, (_categoryInfo.min < current));
            this.SetColorLight(_nextItemButton.gameObject, (current < _categoryInfo.max));
        }
        else if(_isAvaterInit)
        {
            // Sex: moves the select effect to the chosen point and shows the full-body pose, but
            // only once the avatar exists.
            UpdateSexIcon();
            this.MoveAvater("Style");
        }

        this.UpdateDescription();

        _categoryDisable = false;
    }

    /// <summary>
    /// 現在のカテゴリの選択インデックス
    /// </summary>
    private int GetCategoryCurrent()
    {
        // Returns the index stored in charaInfo for the current category. For sex this is the enum
        // value as an integer.
        int current = -1;
        switch (_currentCategory)
        {
            case TYPE.SEX:
                current = (int)this.rootContent.charaInfo.sex;
                break;
            case TYPE.HAIR_STYLE: current = this.rootContent.charaInfo.hairStyle; break;
            case TYPE.HAIR_COLOR: current = this.rootContent.charaInfo.hairColor; break;
            case TYPE.FACE: current = this.rootContent.charaInfo.face; break;
            case TYPE.SKIN: current = this.rootContent.charaInfo.skin; break;
            default: throw new System.SystemException("Invalid Shape Category!");
        }
        return current;
    }

    /// <summary>
    /// 選択ボタン作成
    /// </summary>
    private void MakeSelectButtons(TYPE category, int start)
    {

        // 消す
        foreach (Transform child in this._selectPoint.transform)
        {
            // Removes the previous strip's balls.
            GameObject.Destroy(child.gameObject);
        }




        // Clears every slot before the strip is rebuilt.
        for (int i = 0; i < _select_obj.Length; i++)
        {
            _select_obj[i] = null;
        }

        // The template is active only while cloning, so the clones are created active.
        _makePoint.gameObject.SetActive(true);

        char cc = 'A';
        int itemIndex = start;
        // Wraps start into the range 0 to count - 1. For example, start -1 with 8 items gives 7,
        // and start 9 gives 1.
        while (itemIndex < 0)
        {
            itemIndex += _select_max;
        }
        itemIndex %= _select_max;


        Vector3 pos = new Vector3(0f, 0f, 0f);
        bool coloer = false;
        // Colour categories use the numbered ball sprite from 1 upward with a "dummy" letter.
        // Other categories get "S" plus a letter counted from A by the wrapped index, so with
        // start 0, ball i is "S" + (A + i).
        for (int i = 0; i < _select_max; i++)
        {
            string txName = "uiCharaMakeLooksSelectBallS";

            if (category == TYPE.HAIR_COLOR)
            {
                txName = "uiCharaMakeLooksSelectBallSHair" + (i + 1);
                coloer = true;
            }
            else if (category == TYPE.SKIN)
            {
                txName = "uiCharaMakeLooksSelectBallSFaceColor" + (i + 1);
                coloer = true;
            }

            GameObject baseObj = NGUITools.AddChild(_selectPoint.gameObject, _makePoint.gameObject);
            baseObj.transform.localPosition = pos;
            iTween.Stop(baseObj);

            _select_obj[i] = baseObj;

            Transform childBase = baseObj.transform.FindChild("Base");
            UISprite spriteBase = childBase.gameObject.GetComponent<UISprite>();
            spriteBase.spriteName = txName;
            spriteBase.MakePixelPerfect();


            Transform child = baseObj.transform.FindChild("Letter");
            UISprite sprite = child.gameObject.GetComponent<UISprite>();

            string txName2 = string.Empty;
            if (coloer)
            {
                txName2 = "dummy";
            }
            else
            {
                cc = 'A';
                itemIndex %= _select_max;
                cc = (char)(cc + itemIndex);
                txName2 = "S" + cc;
            }
            sprite.spriteName = txName2;

            itemIndex++;

            // Each ball sits one slot to the right, which matches the selector's negative x per
            // item.
            pos.x += SELECT_ITEM_OFS;
        }
        _makePoint.gameObject.SetActive(false);


    }

    /// <summary>
    /// 項目選択：ドラッグ中スクロール
    /// </summary>
    private void ScrollSelectButtons(float vx)
    {
        // The lowest x allowed is the last item's slot; for example, 8 items give -490.
        Vector3 v = _dragSelector.transform.localPosition;
        float limit = (_select_max - 1) * -SELECT_ITEM_OFS;
        bool flag = false;

        if (vx > 0f)
        {
            // Each frame's step is clamped to ±20. Hitting either end clamps x and zeroes the
            // speed, which releases pinch at the edge.
            if (vx > 20.0f)
            {
                vx = 20.0f;
            }
            v.x += vx;
            if (v.x > 0f)
            {
                v.x = 0f;
                _select_vx = 0.0f;
                flag = true;
            }
        }
        else if (vx < 0f)
        {
            if (vx < -20.0f)
            {
                vx = -20.0f;
            }
            v.x += vx;
            if (v.x < limit)
            {
                v.x = limit;
                _select_vx = 0.0f;
                flag = true;
            }
        }

        _dragSelector.transform.localPosition = v;

        if (flag)
        {
            PinchInit();
            _disablePinch = false;
        }
    }

    /// <summary>
    /// 項目選択：ドラッグ開始
    /// </summary>
    private void DragStartSelectButtons(float vx)
    {
        if (IsOperationLocking())
        {
            return;
        }

        // Only stores the speed; the movement happens in LateUpdate.
        _select_vx = vx;
    }

    /// <summary>
    /// 項目選択：ドラッグ終了
    /// </summary>
    private void AdjustSelectButtons()
    {
        Vector3 v = _dragSelector.transform.localPosition;
        // Rounds to the nearest slot by adding half a slot before flooring. For example, x = -150
        // gives floor(-115 / 70) = -2, so -140 (item 2).
        float dx = Mathf.FloorToInt((v.x + (SELECT_ITEM_OFS / 2.0f)) / SELECT_ITEM_OFS) * SELECT_ITEM_OFS;

        // Input stays locked until the 0.15 s tween calls MoveAdjustComplete.
        _categoryDisable = true;
        iTween.Stop(_dragSelector.gameObject);
        iTween.MoveTo(_dragSelector.gameObject, iTween.Hash("x", dx, "islocal", true, "time", 0.15f, "onComplete", "MoveAdjustComplete", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// 項目選択：ドラッグ終了 -> 位置調整完了
    /// </summary>
    private void MoveAdjustComplete()
    {
        // Called back by iTween. It unlocks input and zeroes the speed, so the next frame commits
        // the final slot.
        PinchInit();

        _disablePinch = false;
        _categoryDisable = false;
        _select_vx = 0.0f;
    }


    /// <summary>
    /// ボタン切り替え
    /// </summary>
    private void LightSelectButton(int idx)
    {
        GameObject obj;
        Transform child;
        Transform child2;
        UISprite sprite;
        // Resets every ball to the small sprite and scale 1, then enlarges idx to scale 1.1 with
        // the large sprite. Colour categories (skip) use numbered sprites. An idx of -1 clears the
        // highlight on every ball.
        bool skip = false;
        if (_currentCategory == TYPE.HAIR_COLOR ||
            _currentCategory == TYPE.SKIN)
        {
            skip = true;
        }

        TYPE type = _currentCategory;

        string test = string.Empty;

        string txName2 = string.Empty;
        char cc;
        for (int i = 0; i < _select_max; i++)
        {
            obj = _select_obj[i];
            child = obj.transform.FindChild("Base");
            sprite = child.gameObject.GetComponent<UISprite>();
            sprite.alpha = 1f;

            if (skip == false)
            {
                sprite.spriteName = "uiCharaMakeLooksSelectBallS";
                sprite.MakePixelPerfect();

                child2 = obj.transform.FindChild("Letter");

                // The letter comes from i directly, which matches MakeSelectButtons only when the
                // strip was built from start 0.
                cc = 'A';
                cc = (char)(cc + i);
                txName2 = "S" + cc;

                sprite = child2.gameObject.GetComponent<UISprite>();
                sprite.spriteName = txName2;
                sprite.MakePixelPerfect();
            }
            else
            {
                if (type == TYPE.HAIR_COLOR)
                {
                    test = "uiCharaMakeLooksSelectBallSHair" + (i + 1);
                }
                else if (type == TYPE.SKIN)
                {
                    test = "uiCharaMakeLooksSelectBallSFaceColor" + (i + 1);
                }
                sprite.spriteName = test;

                sprite.color = Color.white;
                sprite.MakePixelPerfect();

                child2 = obj.transform.FindChild("Letter");

                sprite = child2.gameObject.GetComponent<UISprite>();
                sprite.spriteName = "dummy";
                sprite.MakePixelPerfect();


                // Stops running tweens on colour balls before the scale tween below.
                iTween.Stop(obj);
                iTween.Init(obj);
            }

            iTween.ScaleTo(obj, iTween.Hash("x", 1.0f, "y", 1.0f, "time", 0.3f));

        }

        if (idx >= 0 && idx < _select_max)
        {
            obj = _select_obj[idx];
            child = obj.transform.FindChild("Base");
            sprite = child.gameObject.GetComponent<UISprite>();
            sprite.alpha = 1f;
            sprite.color = Color.white;


            if (skip == true)
            {
                if (type == TYPE.HAIR_COLOR)
                {
                    test = "uiCharaMakeLooksSelectBallLHair" + (idx + 1);
                }
                else if (type == TYPE.SKIN)
                {
                    test = "uiCharaMakeLooksSelectBallLFaceColor" + (idx + 1);
                }
                sprite.spriteName = test;
                sprite.MakePixelPerfect();
                iTween.Init(obj);
                iTween.ScaleTo(obj, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.3f));

                child = obj.transform.FindChild("Letter");

                // The letter of the highlighted colour ball is scaled to 60 by 60.
                Vector3 scale = new Vector3(60,60,1);
                child.gameObject.GetComponent<UISprite>().transform.localScale = scale;

                child.gameObject.GetComponent<UISprite>().alpha = 1f;
            }
            else
            {
                sprite.spriteName = "uiCharaMakeLooksSelectBallL";
                sprite.MakePixelPerfect();
                iTween.Init(obj);
                iTween.ScaleTo(obj, iTween.Hash("x", 1.1f, "y", 1.1f, "time", 0.3f));

                child = obj.transform.FindChild("Letter");

                cc = 'A';
                cc = (char)(cc + idx);
                // Large letter sprite: for example, idx 2 gives "LC".
                txName2 = "L" + cc;
                child.gameObject.GetComponent<UISprite>().spriteName = txName2;
                child.gameObject.GetComponent<UISprite>().MakePixelPerfect();
            }
        }
    }

    /// <summary>
    /// 項目選択：移動
    /// </summary>
    private void MoveSelectButton(int idx, float tm)
    {
        // For example, idx 4 gives x -280. The linear tween locks input with _selectDisable until
        // MoveSelectComplete.
        float x = idx * -SELECT_ITEM_OFS;

        iTween.Stop(_dragSelector.gameObject);
        _selectDisable = true;
        iTween.MoveTo(_dragSelector.gameObject, iTween.Hash("x", x, "islocal", true, "easetype", iTween.EaseType.linear, "time", tm, "onComplete", "MoveSelectComplete", "oncompletetarget", this.gameObject));
    }
    /// <summary>
    /// 項目選択：移動完了
    /// </summary>
    private void MoveSelectComplete()
    {
        // Unlocks input and rechecks the slot at once. The arrow path commits its new index
        // through this check and ChangeAvatar.
        _selectDisable = false;

        this.UpdateFromDragSelecter();

        this.FlashLoupeEffect();
    }

    /// <summary>
    /// ←ボタンタップ
    /// </summary>
    private void OnTapPrevItem()
    {
        Debug.Log("OnTapPrevItem()");
        int current = this.GetCategoryCurrent();
        if (IsOperationLocking())
        {
            return;
        }
        // The first item beeps instead of moving. Otherwise the highlight is cleared and the
        // selector moves one slot left.
        if (current == 0)
        {
            SoundUtility.PlaySE("MENU_SYSTEM_BEEP");
            return;
        }

        // 項目移動
        SoundUtility.PlaySE("MENU_SYSTEM_SCROLL_TOUCH");
        LightSelectButton(-1);
        MoveSelectButton(current - 1, 0.1f);
    }

    /// <summary>
    /// →ボタンタップ
    /// </summary>
    private void OnTapNextItem()
    {
        Debug.Log("OnTapNextItem()");
        int current = this.GetCategoryCurrent();
        if (IsOperationLocking())
        {
            return;
        }
        // The upper bound is the last ball, _select_max - 1. Past it the tap beeps.
        if (current >= _select_max - 1)
        {
            SoundUtility.PlaySE("MENU_SYSTEM_BEEP");
            return;
        }

        // 項目移動
        SoundUtility.PlaySE("MENU_SYSTEM_SCROLL_TOUCH");
        LightSelectButton(-1);
        MoveSelectButton(current + 1, 0.1f);
    }

    private void OnCompleteMove(GameObject obj)
    {
    }


    internal override bool IsEnabledBack()
    {
        //キャラ生成初期化時の戻るなら無効
        if (this.rootContent.IsFirstCharacterMakeMode())
        {
            return false;
        }

        return true;
    }

    internal override bool IsEnabledNext()
    {
        return true;
    }

    internal override IEnumerator ChangeStepValidation()
    {
        // Always reports the step as valid without waiting.
        this.rootContent.SetChangeStepValidation(true);
        yield break;
    }

    /// <summary>
    /// 操作がロックされているか
    /// </summary>
    private bool IsOperationLocking()
    {
        // Input is locked while a category change, a selector tween or an avatar update is
        // running.
        return (_categoryDisable || _selectDisable || rootContent.isUpdatingAvater);
    }

    private void OnDestroy()
    {
        // Drops the scene references held by this component.
        _dragSelector = null;
        _makePoint = null;
        _malePoint = null;
        _femalePoint = null;
        _selectPoint = null;
        _gaugeBack2 = null;
        _loupe = null;
        _loupeEffect = null;


        // Clears the ball references held by the array.
        for (int i = 0; i < _select_obj.Length; i++)
        {
            _select_obj[i] = null;
        }
    }
}
