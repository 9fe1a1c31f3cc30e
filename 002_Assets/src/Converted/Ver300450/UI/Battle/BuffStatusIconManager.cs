/*
 * Shows a row of up to ten status icons for one party member in battle, driven by add, overwrite
 * and remove calls that name a status by its table key. Each call updates an ordered list of
 * active status names and then redraws every slot from that list, so the slots hold nothing beyond
 * what the last redraw set. The table maps each key to a sprite name and a buff or debuff
 * category, and keys whose sprite is not found in slot 0's atlas are ignored. Buffs fill slots
 * from the left and debuffs from the right, and redraws are skipped while the game constant
 * ENABLE_STATUS_BUFF is not positive.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バフステータス管理クラス
/// </summary>
internal class BuffStatusIconManager : CombatUI
{
    //------------------------------------------------
    // 定数
    //------------------------------------------------

    /// <summary>バフ最大数</summary>
    private const int SPRITE_MAX = 10;

    /// <summary>
    /// Width and height of each icon in UI units, and also the horizontal step between slots, so
    /// slot i sits at x = 21 * i (slot 9 at x = 189).
    /// </summary>
    private const int SPRITE_SIZE = 21;

    //------------------------------------------------
    // 変数
    //------------------------------------------------

    /// <summary>バフのスプライトオブジェクト</summary>
    [SerializeField]
    private UISprite[] spriteArray;

    /// <summary>現在影響中のバフ（順序あり）</summary>
    private List<string> buffIconList = new List<string>();

    /// <summary>
    /// バフのタイプと対になるテクスチャ名（リスト）
    /// </summary>
    private readonly string[,] buffNameAndTextureName = new string[,] {
                { "Haste",             "uiAbilityHaste"           , "buff" },
                { "Protect",           "uiAbilityProtect"         , "buff" },
                { "Shell",             "uiAbilityShell"           , "buff" },
                { "Blink",             "uiAbilityBlink"           , "buff" },
                { "Berserk",           "uiAbilityBerserk"         , "buff" },
                { "LastResort",        "uiAbilityLastResort"      , "buff" },
                { "SoulEater",         "uiAbilitySoulEater"       , "buff" },

                { "Barfire",           "uiAbilityBafire"          , "buff" },
                { "Barblizzard",       "uiAbilityBarblizzard"     , "buff" },
                { "Barthunder",        "uiAbilityBarthunder"      , "buff" },

                { "DarkAvenger",       "uiAbilityDarkAvenger"     , "buff" },
                { "Regen",             "uiAbilityRegen"           , "buff" },
                { "Drain",             "uiAbilityEndrain"         , "buff" },

                { "Enfire",            "uiAbilityEnfire"          , "buff" },
                { "Enthunder",         "uiAbilityEnthunder"       , "buff" },
                { "Enaero",            "uiAbilityEnaero"          , "buff" },
                { "Enblizzard",        "uiAbilityEnblizzard"      , "buff" },
                { "Endark",            "uiAbilityEndark"          , "buff" },
                { "Enlight",           "uiAbilityEnlight"         , "buff" },
                { "Enspear",           "uiAbilityEnspear"         , "buff" },
                { "Ensword",           "uiAbilityEnsword"         , "buff" },
                { "Enbullet",          "uiAbilityEnbarrett"       , "buff" },

                { "Quick",             "uiAbilityQuick"           , "buff" },
                { "ElementalSupport",  "uiAbilityElementalSupport", "buff" },
                { "DivineHealing",     "uiAbilityDivineHealing"   , "buff" },
                { "FastCast",          "uiAbilityFastCast"        , "buff" },
                { "Ace_FastCast",      "uiAbilityFastCast"        , "buff" },
                { "SightAttackUp",     "uiAbilitySightingAttackUp", "buff" },
                { "Finisher",          "uiAbilityFinisher"        , "buff" },
                { "LifeStealer",       "uiAbilityLifeStealer"     , "buff" },
                { "Saturation",        "uiAbilitySaturation"      , "buff" },
                { "DamageRecovery",    "uiAbilityDamageRecovery"  , "buff" },
                { "TacticalSupport",   "uiAbilityTacticalSupport" , "buff" },
                { "FrontalAssault",    "uiAbilityFrontalAssault"  , "buff" },
                { "Benediction",       "uiAbilityBenediction"     , "buff" },
                { "ChainSpell",        "uiAbilityChainspell"      , "buff" },
                { "MightyStrike",      "uiAbilityMightyStrikes"   , "buff" },
                { "Invincible",        "uiAbilityInvincible"      , "buff" },

                { "Concentration",     null                       , "buff" },
                { "Guard",             null                       , "buff" },
                { "GuardNoEffect",     null                       , "buff" },
                { "PerfectDodge",      null                       , "buff" },
                { "RevivalBuff",       null                       , "buff" },

                { "GetIntoDodgeSkill", null                       , "buff" },

                { "Blind",             "uiAbilityBlind"           , "debuff" },
                { "Paralyze",          "uiAbilityParalyze"        , "debuff" },
                { "Silence",           "uiAbilitySilence"         , "debuff" },
                { "Slow",              "uiAbilitySlow"            , "debuff" },
                { "Poison",            "uiAbilityPoison"          , "debuff" },
                { "Bind",              "uiAbilityBind"            , "debuff" },
                { "Sleep",             "uiAbilitySleep"           , "debuff" },
                { "Freeze",            "uiAbilityFreeze"          , "debuff" },
                { "Gravity",           null                       , "debuff" },
                { "Burn",              "uiAbilityBurn"            , "debuff" },
                { "Shock",             "uiAbilityShock"           , "debuff" },
                { "Choke",             "uiAbilityChoke"           , "debuff" },
                { "Frost",             "uiAbilityFrost"           , "debuff" },
                { "Bio",               "uiAbilityBio"             , "debuff" },
                { "Dia",               "uiAbilityDia"             , "debuff" },
                { "Transfixion",       "uiAbilityTransfixion"     , "debuff" },
                { "Scission",          "uiAbilityScission"        , "debuff" },
                { "Impulsion",         "uiAbilityImpaction"       , "debuff" },
                { "BlownOffTheCenter", null                       , "debuff" },
                { "KnockedUp",         null                       , "debuff" },
        };


    //------------------------------------------------
    // メッセージ
    //------------------------------------------------

    /// <summary>
    /// アウェイク時の初期化
    /// </summary>
    private void Awake()
    {
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Start()
    {
        // Runs once before any redraw: it hides every slot and lays the slots out left to right.
        // spriteArray must hold at least SPRITE_MAX entries or this indexing throws.
        for (int i = 0; i < SPRITE_MAX; ++i)
        {
            UISprite obj = this.spriteArray[i];
            // GetComponent returns the first UISprite on the same GameObject, which is obj itself
            // when that GameObject carries a single UISprite.
            UISprite sprite = obj.GetComponent<UISprite>();
            sprite.enabled = false;
            obj.transform.localPosition = new Vector3(SPRITE_SIZE * i, 0.0f, 0.0f);
            obj.width = SPRITE_SIZE;
            obj.height = SPRITE_SIZE;
        }
    }

    /// <summary>
    /// 破棄時の処理
    /// </summary>
    internal override void OnDestroy()
    {
    }

    /// <summary>
    /// Called from SetPlayers after player is assigned; it registers this manager on the bound
    /// character, or deactivates the whole object when no character matched the slot index.
    /// </summary>
    internal override void IndividualSetting()
    {
        if (this.player != null)
        {
            this.player.buffStatusIconManager = this;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// バフのアイコンを追加
    /// </summary>
    /// <param name="iconName">追加するアイコン名</param>
    internal void AddBuffIcon(string iconName)
    {
        // Only statuses that resolve to a sprite are tracked; unknown keys and entries with no
        // sprite leave both the list and the display unchanged.
        string textureName = this.buffTypeToTextureName(iconName);

        if (textureName != null)
        {
            // Add appends without a duplicate check, so adding the same key twice gives two
            // entries and, if both fall in the drawn range, two icons; OverWriteBuffIcon is the
            // path that keeps a key unique.
            this.buffIconList.Add(iconName);

            this.DisplaySetting();
        }
    }

    /// <summary>
    /// バフのアイコンを上書き（同じものを消して新しく追加）
    /// </summary>
    /// <param name="iconName">上書きするアイコン名</param>
    internal void OverWriteBuffIcon(string iconName)
    {
        // Every existing copy is removed first, so afterwards the key appears at most once, at the
        // end of the list where the newest entries are.
        this.buffIconList.RemoveAll(x => ( x == iconName ));
        this.AddBuffIcon(iconName);
    }

    /// <summary>
    /// バフのアイコンを削除
    /// </summary>
    /// <param name="iconName">削除するアイコン名</param>
    internal void RemoveBuffIcon(string iconName)
    {
        string textureName = this.buffTypeToTextureName(iconName);

        if (textureName != null)
        {
            // Remove deletes only the first, oldest occurrence, so a key added twice through
            // AddBuffIcon needs two removals before its icon disappears.
            this.buffIconList.Remove(iconName);

            this.DisplaySetting();
        }
    }

    /// <summary>
    /// アイコンの表示を更新
    /// </summary>
    private void DisplaySetting()
    {
        // With the constant off, the callers still update the list, but the slots keep whatever
        // the last redraw showed.
        if (!this.checkDisplay()) { return; }

        // Only the newest SPRITE_MAX entries are drawn. With 13 entries, num = 3 and displayCount
        // = 10, so list items 3 to 12 are shown; with 4 entries, num = 0 and all 4 are shown.
        int displayCount = this.buffIconList.Count;
        int num = displayCount - SPRITE_MAX;

        if (num < 0) { num = 0; }
        else { displayCount = SPRITE_MAX; }

        // 初期に非表示にする
        for (int i = 0; i < SPRITE_MAX; ++i)
        {
            UISprite obj = this.spriteArray[i];
            UISprite sprite = obj.GetComponent<UISprite>();
            sprite.enabled = false;
        }

        // Buffs take slots 0, 1, 2 and so on from the left, and debuffs take slots 9, 8, 7 from
        // the right, where 9 is SPRITE_MAX - 1. Because at most ten entries are drawn, no two of
        // them land in the same slot. For example, [Haste, Poison, Regen] puts Haste in slot 0,
        // Regen in slot 1 and Poison in slot 9.
        int pos_count = 0;
        int neg_count = 9;
        for (int i = 0; i < displayCount; ++i)
        {
            string buffName = this.buffIconList[i + num];
            bool isDeBuff = this.buffTypeIsDeBuff(buffName);
            int setBuffPos = 0;
            if (isDeBuff) { setBuffPos = neg_count; --neg_count; }
            else { setBuffPos = pos_count; ++pos_count; }

            UISprite obj = this.spriteArray[setBuffPos];
            UISprite sprite = obj.GetComponent<UISprite>();
            string spriteName = this.buffTypeToTextureName(buffName);
            sprite.enabled = true;
            // Every icon is sized from slot 0's width and height, which Start set to SPRITE_SIZE.
            MenuUtility.ChangeSpriteTexture(sprite, spriteName, this.spriteArray[0].width, this.spriteArray[0].height);
        }
    }

    /// <summary>
    /// BUFFのタイプをTextureのIDに変換
    /// </summary>
    /// <param name="buffName">変換するバフタイプ</param>
    /// <returns>TextureのID（テクスチャが存在しない場合NULL）</returns>
    private string buffTypeToTextureName(string buffName)
    {
        // Linear scan by key: the first matching row decides the result, and a key not in the
        // table returns null.
        for (int len = this.buffNameAndTextureName.GetLength(0), i = 0; i < len; ++i)
        {
            if (this.buffNameAndTextureName[i, 0] == buffName)
            {
                // noticeMainAtlasに含まれていないものはNULLを返す
                string texturName = this.buffNameAndTextureName[i, 1];
                // Membership is checked against slot 0's atlas only, so every slot is expected to
                // use that same atlas.
                UISprite obj = this.spriteArray[0];
                UISprite sprite = obj.GetComponent<UISprite>();
                if (MenuUtility.IsTextureInAtlas(sprite, texturName))
                {
                    return texturName;
                }
                else
                {
                    return null;
                }
            }
        }

        return null;

    }
    /// <summary>
    /// デバフ判定
    /// </summary>
    /// <param name="buffName">バフタイプ</param>
    /// <returns>デバフ：True</returns>
    private bool buffTypeIsDeBuff(string buffName)
    {
        // Keys missing from the table count as buffs and so go to the left-hand slots.
        for (int len = this.buffNameAndTextureName.GetLength(0), i = 0; i < len; ++i)
        {
            if (this.buffNameAndTextureName[i, 0] == buffName)
            {
                string buffType = this.buffNameAndTextureName[i, 2];
                return buffType == "debuff";
            }
        }

        return false;
    }

    /// <summary>
    /// アイコンの表示有無判定
    /// </summary>
    private bool checkDisplay()
    {
        // Read on every redraw rather than cached, so a change to the constant takes effect at the
        // next add or remove.
        return Database<GameConstantDatabase, GameConstantData>.Get("ENABLE_STATUS_BUFF").IntValue > 0;
    }

}
