/*
 * Tiles one background sprite across the screen and scrolls the grid up and to the left, wrapping
 * any tile that leaves the left or top edge to the opposite side. Start builds the grid one frame
 * after it begins and clips the panel to the screen. Until then spriteBgs is empty, so Update
 * moves nothing. The effect root is switched on and off on its own.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class MenuBg : MonoBehaviour
{
    private static readonly string PREFAB_NAME = "Menu/Common/MenuBg/MenuBg";

    [SerializeField] private UIRootEx rootEx;
    [SerializeField] private Camera cameraObj;
    [SerializeField] private UIPanel panel;
    [SerializeField] private UISprite spriteBgParts;
    [SerializeField] private GameObject objEffectRoot;

    private int bgPartsW;
    private int bgPartsH;
    private UISprite[] spriteBgs = new UISprite[0];
    private int bgNumX = 1;
    private int bgNumY = 1;

    internal Camera Camera
    {
        get { return cameraObj; }
    }

    internal static MenuBg Create(GameObject parent)
    {
        return MenuUtility.CreateFromPrefab<MenuBg>(parent, PREFAB_NAME);
    }

    private IEnumerator Start()
    {
        yield return 0;

        // Steps one pixel less than the sprite size so that neighbouring tiles overlap by one
        // pixel.
        bgPartsW = spriteBgParts.width - 1;
        bgPartsH = spriteBgParts.height - 1;
        int screenW = MenuUtility.CeilToInt(rootEx.ScerrnHeight * rootEx.ScreenRate);
        int screenH = MenuUtility.CeilToInt(rootEx.ScerrnHeight);
        // The tile count is the ceiling of screen size over step, plus one spare tile to cover the
        // wrap; a width of 1136 with a step of 255 gives 5 + 1 = 6 columns.
        bgNumX = (screenW + bgPartsW - 1) / bgPartsW + 1;
        bgNumY = (screenH + bgPartsH - 1) / bgPartsH + 1;
        _Log.Y("screenW:" + screenW + " bgNumX:" + bgNumX);
        _Log.Y("screenH:" + screenH + " bgNumY:" + bgNumY);

        spriteBgs = new UISprite[bgNumX * bgNumY];
        int i = 0;
        for (int y = 0; y < bgNumY; y++)
        {
            for (int x = 0; x < bgNumX; x++)
            {
                UISprite sprite;
                // The existing sprite becomes tile 0, and the others are cloned under its parent.
                if (i == 0)
                    sprite = spriteBgParts;
                else
                    sprite = Utility.Instantiate<UISprite>(spriteBgParts.transform.parent.gameObject, spriteBgParts.gameObject);

                spriteBgs[i] = sprite;
                sprite.gameObject.name = string.Format("Sprite {0}:{1}", y, x);
                MenuUtility.SetLocalPositionXY(sprite.gameObject, x * bgPartsW, y * -bgPartsH);
                sprite.gameObject.SetActive(true);
                i++;
            }
        }

        if (panel != null)
        {
            panel.clipping = UIDrawCall.Clipping.SoftClip;
            // The clip centre is half the screen size, using integer division, and the clip size
            // adds a 4-unit margin.
            panel.clipRange = new Vector4(screenW / 2, -screenH / 2, screenW + 4, screenH + 4);
            panel.clipSoftness = new Vector2(1f, 1f);
        }
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        foreach (UISprite sprite in spriteBgs)
        {
            float x = sprite.transform.localPosition.x;
            float y = sprite.transform.localPosition.y;
            x -= 10f * deltaTime;
            y += 10f * deltaTime;
            // Tiles move 10 units per second on each axis, and wrapping by a whole row or column
            // keeps the grid spacing exact.
            if (x < -bgPartsW)
                x += bgNumX * bgPartsW;
            if (y > bgPartsH)
                y -= bgNumY * bgPartsH;
            MenuUtility.SetLocalPositionXY(sprite.gameObject, x, y);
        }
    }

    internal void DisplayOffEffect()
    {
        objEffectRoot.SetActive(false);
    }

    internal void SetEffect(bool sw)
    {
        objEffectRoot.SetActive(sw);
    }
}
