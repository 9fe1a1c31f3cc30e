/*
 * Instantiates an icon prefab under a parent and keeps the requested draw depth until Unity runs
 * Start, which applies it to the sprite. Enable and Disable switch the sprite's tint between full
 * colour and half-grey.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class MenuNewIcon : MonoBehaviour
{
    internal static readonly string PREFAB_NAME = "Menu/Common/MenuNewIcon/MenuNewIcon";

    [SerializeField]
    private UISprite spriteNewIcon;

    private bool blStart = false;
    private int initDepth = 0;

    internal static MenuNewIcon Create(GameObject parent, int depth)
    {
        var componentOfPrefab = MenuUtility.CreateFromPrefab<MenuNewIcon>(parent, PREFAB_NAME);
        // Not applied yet; Start copies this onto the sprite depth once the object is live.
        componentOfPrefab.initDepth = depth;
        return componentOfPrefab;
    }

    private void Start()
    {
        if (blStart)
        {
            return;
        }

        spriteNewIcon.depth = initDepth;
    }

    internal void Enable()
    {
        MenuUtility.SetColorRGB(spriteNewIcon, 1f, 1f, 1f);
    }

    internal void Disable()
    {
        MenuUtility.SetColorRGB(spriteNewIcon, .5f, .5f, .5f);
    }
}
