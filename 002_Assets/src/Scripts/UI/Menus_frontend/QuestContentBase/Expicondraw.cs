/*
 * Requests a banner texture by file name through the inherited ReqSet, with the path and other
 * arguments fixed; imageSet is the public entry.
 */
using System;
using UnityEngine;

[System.Serializable]
class Expicondraw : AsyncTextureSetterBase
{
    /// <summary>
    ///  初期化
    /// </summary>
	void Start()
	{
		
	}

    public void imageSet(string fname)
    {
        this.createBanner(fname);
    }

    private void createBanner(string imageFileName)
    {
        ReqSet("Menu/Common/ItemIcon/BannerImage", "CampaignImage", imageFileName, "Texture (Banner)");
    }
}
