/*
 * Builds and drives the avatar shown during character creation. Init records named anchor
 * transforms as move targets, creates default creation data for the given sex and starts loading
 * the avatar asynchronously, keeping it hidden until EnableCharacter shows it. OnMove tweens this
 * object between anchors, UpdateAvatar regenerates the model from the edited data under a slowed
 * time scale, and the PlayAnimation methods steer the Animator through two integer parameters, a
 * weapon category and a motion. LateUpdate returns one-shot motions to Idle, and animation event
 * receivers are attached again whenever new Animators may have appeared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャラクター作成 アバター生成クラス
/// </summary>
[Serializable]
class CharacterMakeContentAvatar : MonoBehaviour
{
    /// <summary>
    /// Animatorアニメーションパラメータ キャラモーション
    /// </summary>
    internal static readonly string ANIMATOR_MOTION_VALUE_NAME = "motion";
    /// <summary>
    /// Animatorアニメーションパラメータ 武器種別
    /// </summary>
    internal static readonly string ANIMATOR_WEAPON_CATEGORY_VALUE_NAME = "weapon category";

    /// <summary>
    /// 移動座標情報
    /// </summary>
    internal struct MovePoint
    {
        /// <summary>
        /// 座標
        /// </summary>
        internal Vector3 pos;
        /// <summary>
        /// 回転
        /// </summary>
        internal Quaternion rot;
        /// <summary>
        /// 作成時の寸法
        /// </summary>
        internal Vector3 lim;
    }
    /// <summary>
    /// キャクラ作成で使用するAvatar
    /// </summary>
    internal AvatarController avaterController { get; set; }
    /// <summary>
    /// キャクラ作成で使用する情報
    /// </summary>
    internal CharMakeData charMakeData { get; set; }
    /// <summary>
    /// Parent that receives the loaded avatar object.
    /// </summary>
    [SerializeField]
    private GameObject charcterParent;
    /// <summary>
    /// Shown while the character is hidden and hidden while it is shown, as switched by
    /// EnableCharacter and DisableCharacter.
    /// </summary>
    [SerializeField]
    private GameObject effectParent;
    
    /// <summary>
    /// 移動座標リスト
    /// </summary>
    Dictionary<string, MovePoint> movePointList;
    
    /// <summary>
    /// 作成時の寸法
    /// </summary>
    Vector3 lim;
    
    /// <summary>
    /// 作成時の寸法
    /// </summary>
    internal Vector3 Lim
    {
        // Scale of the anchor most recently targeted by OnMove; zero until the first move.
        get { return lim; }
    }
    
    /// <summary>
    /// 初期化
    /// </summary>
    internal void Init(Transform[] charcterPoints, Sex sexId)
    {
		// Each anchor is keyed by its GameObject name, so two anchors with the same name make Add
		// throw.
		movePointList = new Dictionary<string, MovePoint>();
        MovePoint m;
        foreach (Transform p in charcterPoints)
        {
            m = new MovePoint();
            m.pos = p.position;
            m.rot = p.rotation;
            // The anchor's local scale is kept as the size recorded for that point and exposed
            // through Lim after a move to it.
            m.lim = p.localScale;
            movePointList.Add(p.name, m);
        }
        // An anchor named DispOut must exist, otherwise the lookup throws; the avatar starts
        // there.
        m = movePointList["DispOut"];
        transform.position = m.pos;

        // Default creation data for the chosen sex is built from the current user data before the
        // avatar is requested from it.
        charMakeData = CharMakeData.Create(GameManager.UserData.Value, null, null);
        charMakeData.SetupDefault(sexId);
        // The controller stays null until the load callback runs, which is what makes Loading
        // report true in the meantime.
        avaterController = null;
        AvatarController.Create(
            charMakeData.avatarInformation,
            (AvatarController ctl) =>
            {
                avaterController = ctl;
                avaterController.VisibleWeapon = false;
                // In the callback the avatar is parented under charcterParent, given this object's
                // layer on every child, and deactivated until EnableCharacter.
                Utility.SetParent(charcterParent, avaterController.gameObject);
                Utility.SetLayerRecursively(avaterController.gameObject, gameObject.layer);
                avaterController.gameObject.SetActive(false);
            }
        );
    }
    
    /// <summary>
    /// ロード中か
    /// </summary>
    internal bool Loading
    {
        get
        {
            // Before the creation callback has run there is no controller, so loading is reported
            // as still in progress; afterwards the controller's own flag decides.
            if (avaterController != null)
            {
                return avaterController.Loading;
            }
            return true;
        }
    }
    
    /// <summary>
    /// アニメーションイベント用レシーバーをアタッチ
    /// </summary>
    internal void AttachAnimationEventReceiver()
    {
        if (avaterController != null)
        {
            // GetComponentsInChildren without includeInactive skips inactive objects, so only
            // Animators on active objects are reached.
            var animators = avaterController.GetComponentsInChildren<Animator>();
            foreach (var animator in animators)
            {
                // Objects that already carry a receiver are skipped, so repeated calls add no
                // duplicates; eventReceiver ends up holding the last receiver added, if any.
                if (animator.gameObject.GetComponent<CharacterMakeContentAnimationEventReceiver>() == null)
                {
                    eventReceiver = animator.gameObject.AddComponent<CharacterMakeContentAnimationEventReceiver>();
                }
            }
        }
    }
    
    /// <summary>
    /// アニメーションイベント受け取りレシーバー
    /// </summary>
    [SerializeField]
    internal CharacterMakeContentAnimationEventReceiver eventReceiver;
    
    /// <summary>
    /// 移動表示
    /// </summary>
    /// <param name="key">移動Key名</param>
    /// <param name="time">移動にかかる時間 秒指定</param>
    /// <param name="type">移動Easingタイプ</param>
    /// <param name="delay">ディレイ</param>
    internal void OnMove(string key, float time, iTween.EaseType type, float delay)
    {
        // The key must name an anchor recorded by Init, else the lookup throws.
        MovePoint m = movePointList[key];
        lim = m.lim;
        // The root moves and rotates to the anchor while the Character child is brought back to
        // unit scale and its local origin, all with the same duration, easing and delay, so any
        // offset or scaling on the child settles as the move finishes.
        iTween.MoveTo(gameObject, iTween.Hash(
            "name", "MoveTo", 
            "position", m.pos, 
            "time", time, 
            "easetype", type, 
            "delay", delay)
        );
        iTween.RotateTo(gameObject, iTween.Hash(
            "name", "RotateTo", 
            "rotation", m.rot.eulerAngles, 
            "time", time, 
            "easetype", type, 
            "delay", delay)
        );
        
        // A direct child named Character is required here.
        Transform ch = gameObject.transform.FindChild("Character");
        iTween.ScaleTo(ch.gameObject, iTween.Hash(
            "name", "ScaleTo", 
            "scale", Vector3.one, 
            "time", time, 
            "easetype", type, 
            "delay", delay)
        );
        iTween.MoveTo(ch.gameObject, iTween.Hash(
            "name", "MoveTo", 
            "islocal", true, 
            "position", Vector3.zero, 
            "time", time, 
            "easetype", type, 
            "delay", delay)
        );
    }
    
    /// <summary>
    /// 移動表示
    /// </summary>
    /// <param name="key">移動Key名</param>
    internal void OnMove(string key)
    {
        // Defaults: one second, easeOutQuart, no delay.
        OnMove(key, 1f, iTween.EaseType.easeOutQuart, 0f);
    }
    
    /// <summary>
    /// 移動表示
    /// </summary>
    /// <param name="key">移動Key名</param>
    /// <param name="time">移動にかかる時間 秒指定</param>
    internal void OnMove(string key, float time)
    {
        // Easing defaults to easeOutQuart and delay to zero.
        OnMove(key, time, iTween.EaseType.easeOutQuart, 0f);
    }
    
    /// <summary>
    /// 移動表示
    /// </summary>
    /// <param name="key">移動Key名</param>
    /// <param name="time">移動にかかる時間 秒指定</param>
    /// <param name="type">移動Easingタイプ</param>
    internal void OnMove(string key, float time, iTween.EaseType type)
    {
        OnMove(key, time, type, 0f);
    }
    
    /// <summary>
    /// Animatorのアニメーションタイプ
    /// </summary>
    internal enum AnimationType
    {
        /// <summary>
        /// なし（素手）
        /// </summary>
        Empty = 0,
        /// <summary>
        /// 剣
        /// </summary>
        Sword = 1,
        /// <summary>
        /// 槍
        /// </summary>
        Spear = 2,
        /// <summary>
        /// 銃
        /// </summary>
        Gun = 3,
    }
    
    /// <summary>
    /// Animatorのモーションアニメーションタイプ
    /// </summary>
    internal enum AnimationID
    {
        /// <summary>
        /// なし
        /// </summary>
        None = 0,
        /// <summary>
        /// 待機
        /// </summary>
        Idle = 1,
        /// <summary>
        /// 攻撃
        /// </summary>
        Action = 2,
        /// <summary>
        /// 終了モーション
        /// </summary>
        End = 3,
        /// <summary>
        /// ボイス用
        /// </summary>
        Voice1 = 0x0b,
        /// <summary>
        /// ボイス用
        /// </summary>
        Voice2 = 0x0c,
        /// <summary>
        /// ボイス用
        /// </summary>
        Voice3 = 0x0d
    }
    
    /// <summary>
    /// Runs after the frame's animation update, so a motion written earlier in the frame is read by
    /// the Animator before this reset.
    /// </summary>
    internal void LateUpdate()
    {
        if (avaterController != null)
        {
            if (avaterController.GetController(AvatarObjectPart.Body) != null)
            {
                // Action, End and the three voice motions are one-shot: whenever any of them is
                // the current motion value it is set back to Idle, so the parameter acts like a
                // trigger. For example PlayAnimationCurrentType(End) writes 3, and this check
                // writes 1 in that frame's LateUpdate.
                if (
                    avaterController.GetInteger(ANIMATOR_MOTION_VALUE_NAME) == (int)AnimationID.Action  ||
                    avaterController.GetInteger(ANIMATOR_MOTION_VALUE_NAME) == (int)AnimationID.Voice1  ||
                    avaterController.GetInteger(ANIMATOR_MOTION_VALUE_NAME) == (int)AnimationID.Voice2  ||
                    avaterController.GetInteger(ANIMATOR_MOTION_VALUE_NAME) == (int)AnimationID.Voice3  ||
                    avaterController.GetInteger(ANIMATOR_MOTION_VALUE_NAME) == (int)AnimationID.End
                )
                {
                    avaterController.SetInteger(ANIMATOR_MOTION_VALUE_NAME, (int)AnimationID.Idle);
                }
            }
        }
    }
    
    /// <summary>
    /// キャラクター描画
    /// </summary>
    internal void EnableCharacter()
    {
        // The avatar must be active before receivers are attached, because the Animator search
        // ignores inactive objects.
        avaterController.gameObject.SetActive(true);
        AttachAnimationEventReceiver();
        effectParent.SetActive(false);
        // Light probes are turned on for the skinned meshes after activation, then the
        // empty-handed idle motion starts.
        this.EnableLightProbes();
        this.PlayAnimation(AnimationType.Empty, AnimationID.Idle);
    }
    
    /// <summary>
    /// キャラクター非表示
    /// </summary>
    internal void DisableCharacter()
    {
        avaterController.gameObject.SetActive(false);
        effectParent.SetActive(true);
    }
    
    /// <summary>
    /// 武器の表示/非表示を切り替え
    /// </summary>
    internal void EnableWeapon()
    {
        // Only a change of visibility triggers a new motion; calling this while the weapon is
        // already visible does nothing.
        if (!avaterController.VisibleWeapon)
        {
            avaterController.VisibleWeapon = true;
            this.PlayAnimationByVisibleWeapon();
        }
    }
    
    /// <summary>
    /// 武器の表示/非表示を切り替え
    /// </summary>
    internal void DisableWeapon()
    {
        // Hiding the weapon switches back to the empty-handed idle through
        // PlayAnimationByVisibleWeapon.
        if (avaterController.VisibleWeapon)
        {
            avaterController.VisibleWeapon = false;
            this.PlayAnimationByVisibleWeapon();
        }
    }
    
    /// <summary>
    /// アバター更新
    /// </summary>
    internal IEnumerator UpdateAvatar()
    {
        // Weapon visibility is remembered here and written back once the model has been
        // regenerated.
        bool visibleWeapon = avaterController.VisibleWeapon;
        bool isDone = false;
        MonoBehaviour mb = AvatarInformation.GetStaticMonoBehaviour();

        // Applies the edits in charMakeData to the working avatar information before it is handed
        // to the controller.
        this.charMakeData.UpdateWorkAvatar();

        // Game time is nearly stopped while the model regenerates; it falls to zero between the
        // two steps only when Initializing is false, and returns to one at the end.
        Time.timeScale = 0.0000001f;
        avaterController.Information = this.charMakeData.avatarInformation;
        // Both steps run as coroutines on the MonoBehaviour from AvatarInformation rather than on
        // this component, and each waits on its callback flag in case the callback fires after the
        // coroutine has ended.
        yield return mb.StartCoroutine(avaterController.GenerateAsync((ac) => { isDone = true; this.EnableLightProbes(); }));
        while (!isDone)
        {
            yield return 0;
        }
        avaterController.VisibleWeapon = visibleWeapon;
        if (!Initializing)
        {
            Time.timeScale = 0f;
        }

        isDone = false;
        // The character-creation Animator controller is applied next; its callback picks the
        // motion matching weapon visibility and the selected weapon.
        yield return mb.StartCoroutine(avaterController.SetController(AvatarControllerType.CharaMake, (ctrl) => { isDone = true; this.PlayAnimationByVisibleWeapon(); }));
        while (!isDone)
        {
            yield return 0;
        }
        Time.timeScale = 1f;
        // Initializing is set back to true, and receivers are attached to the Animators present
        // after regeneration.
        Initializing = true;
        AttachAnimationEventReceiver();
    }
    
    /// <summary>
    /// アニメーションを再生
    /// </summary>
    /// <param name="animType">武器アニメーションタイプ</param>
    /// <param name="animId">モーションアニメーションタイプ</param>
    internal void PlayAnimation(AnimationType animType, AnimationID animId)
    {
        if (avaterController != null)
        {
            // Both parameters are written only when either differs from the requested pair, so
            // repeating the current pair does nothing; because LateUpdate resets one-shot motions
            // to Idle, repeating Action still replays it.
            if (avaterController.GetInteger(ANIMATOR_WEAPON_CATEGORY_VALUE_NAME) != (int)animType || avaterController.GetInteger(ANIMATOR_MOTION_VALUE_NAME) != (int)animId)
            {
                avaterController.SetInteger(ANIMATOR_WEAPON_CATEGORY_VALUE_NAME, (int)animType);
                avaterController.SetInteger(ANIMATOR_MOTION_VALUE_NAME, (int)animId);
            }
        }
    }
    
    /// <summary>
    /// アニメーションを再生
    /// </summary>
    /// <param name="animId">モーションアニメーションタイプ</param>
    internal void PlayAnimationCurrentType(AnimationID animId)
    {
        if (avaterController != null)
        {
            // Only the motion changes; the weapon category stays as it is.
            avaterController.SetInteger(ANIMATOR_MOTION_VALUE_NAME, (int)animId);
        }
    }
    
    /// <summary>
    /// アニメーションを再生 武器が装備されている場合は攻撃モーション
    /// </summary>
    internal void PlayAnimationCurrentWeaponAction()
    {
        // Category 0 is Empty, so the attack motion only plays while a weapon category is set.
        if (avaterController != null && avaterController.GetInteger(ANIMATOR_WEAPON_CATEGORY_VALUE_NAME) > 0)
        {
            avaterController.SetInteger(ANIMATOR_MOTION_VALUE_NAME, (int)AnimationID.Action);
        }
    }
    
    /// <summary>
    /// アニメーションを再生 武器の表示状態に応じて装備モーション
    /// </summary>
    internal void PlayAnimationByVisibleWeapon()
    {
        // A hidden weapon gives the empty-handed idle; a visible one plays the attack motion of
        // whichever category's initial weapon matches charMakeData.weapon_item_id, and an id
        // matching none of the three leaves the parameters unchanged.
        if (!avaterController.VisibleWeapon)
        {
            this.PlayAnimation(AnimationType.Empty, AnimationID.Idle);
        }
        else
        {
            var weaponItemID = charMakeData.weapon_item_id;
            if (weaponItemID == InitEquippableItemDatabase.GetWeapon(WeaponCategory.Sword))
            {
                this.PlayAnimation(AnimationType.Sword, AnimationID.Action);
            }
            else if (weaponItemID == InitEquippableItemDatabase.GetWeapon(WeaponCategory.Spear))
            {
                this.PlayAnimation(AnimationType.Spear, AnimationID.Action);
            }
            else if (weaponItemID == InitEquippableItemDatabase.GetWeapon(WeaponCategory.MagicalGun))
            {
                this.PlayAnimation(AnimationType.Gun, AnimationID.Action);
            }
        }
    }
    
    private void EnableLightProbes()
    {
        // Covers every active skinned mesh under this object, the avatar included.
        var renders = this.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var r in renders)
        {
            r.useLightProbes = true;
        }
    }

    /// <summary>
    /// 廃棄
    /// </summary>
    private void OnDestroy()
    {
        // Drops the references to the serialized parent objects.
        charcterParent = null;
        effectParent = null;
    }
    
    /// <summary>
    /// 初期化中
    /// </summary>
    internal bool Initializing = true;
}
