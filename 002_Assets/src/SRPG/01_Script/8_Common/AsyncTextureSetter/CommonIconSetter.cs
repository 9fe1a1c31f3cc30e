/*
 * Loads a named image from the asset folder set in iconTypeName and, once the load finishes, can
 * force the texture's width and height.
 */
using System;
using UnityEngine;


    /// <summary>
    /// 汎用画像を非同期で読み込んで設定する
    /// </summary>
    [Serializable]
    internal class CommonIconSetter : AsyncTextureSetterBase
    {
    [SerializeField]
    private string iconTypeName = "EventPicture";
    [SerializeField]
    private int width = -1;
    [SerializeField]
    private int height = -1;
    void Start()
    {
    }
    internal void ReqSet(string name)
        {
            string pathPrefab = "Menu/Common/CommonIcon/CommonIcon";
            string pathAssets = iconTypeName;
            string imagePath = name;
            string objectName = "Texture (CommonIcon)";

        //override しても変わらず、直接入れる
        base.ReqSet(pathPrefab, pathAssets, imagePath, objectName , tex => {
            if(tex != null)
            {
                if (width >= 0)
                    tex.width = width;
                if (height >= 0)
                    tex.height = height;
            }
        });
        }
    }
