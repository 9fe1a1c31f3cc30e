/*
 * Returns the UIFont for a font id in the current display language. The font is loaded from
 * Resources under "System/Font/" plus a per-language name and cached by that name. NONE and
 * undefined ids are rejected with a log and null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フォントマネージャー
/// <para>基本的にフォントはMDにある</para>
/// </summary>
internal sealed class FontManager
{
    private static readonly string ROOT_PATH = "System/Font";

    private static Dictionary<string, UIFont> fontCache = new Dictionary<string, UIFont>();

    /// <summary>
    /// ロードしてあるフォントの取得
    /// <para>ロード前に呼ぶと参照エラー</para>
    /// </summary>
    /// <param name="fontId">読み出すフォントデータのクラス名</param>
    /// <returns>取得したフォントデータ</returns>
    internal static UIFont Load(FontId fontId)
    {
        if (fontId == FontId.NONE)
        {
            Debug.Log("FontManager load non-id");
            return null;
        }
        if (Utility.IsEnumDefined(typeof(FontId), fontId) == false)
        {
            Debug.Log("FontManager load wrong id=[" + fontId + "]");
            return null;
        }
        UIFont font = null;
        try
        {
            //表示言語ごとに取得するポインタを変更
            string casheName = fontId.GetRegionName(DatabaseManager.CurrentLanguage);
            // The cache key is the language-specific name, so ids that map to the same name share
            // one entry. A null result from Resources.Load is cached too, so a missing font is not
            // looked up again.
            if (fontCache.TryGetValue(casheName, out font) == false)
            {
                Debug.Log("FontManager load not found cache id=" + fontId + " name=[" + casheName + "]");
                font = Resources.Load<UIFont>(ROOT_PATH + "/" + casheName);
                fontCache[casheName] = font;
            }
        }
        catch (Exception e)
        {
            // Failures are logged, not thrown. The caller gets whatever font held at that point,
            // which is null if the failure came before the lookup.
            Debug.Log("FontManager load fail e=" + e);
        }
        return font;
    }
}
