/*
 * Shows an NPC face texture, optionally inside a frame sprite, loaded through the base class from
 * the Character/IconFace folder. Requests pass through SetImageFileName, which picks the icon
 * name, and then the parameterless ReqSet, which mirrors the face, sizes texture and frame to each
 * other according to Type, and sets draw depths. Update keeps sizes and the pivot offset current
 * each frame and reveals a texture hidden by SetWaitIconComplete once it has loaded. LateUpdate
 * holds the texture at the stored size in FaceAndFrame_FrameSize mode.
 */
using UnityEngine;

class NpcIconSetter : AsyncTextureSetterBase
{
	internal enum Type
	{
		FaceOnly = 0,
		FaceAndFrame,
		FaceAndFrame_FrameSize,
	}
	internal enum Pivot
	{
		Left		=	0,
		Center		=	1,
		Right		=	2,
	}
	
	/// <summary>
	/// The value "dummy" means no icon, and ReqSet returns without loading anything.
	/// </summary>
	[SerializeField, DatabasePopup("npcs", "icon")]	string	iconName = "dummy";
	[SerializeField]
	Type	type	= Type.FaceAndFrame_FrameSize;
	[SerializeField]
	Pivot	pivot	= Pivot.Center;
	[SerializeField]	bool	isFaceMirrorReversed;
	UISprite		frameObj	= null;
	/// <summary>
	/// Last measured size; it drives the pivot offset and, in FrameSize mode, the size LateUpdate
	/// restores.
	/// </summary>
	int				width		= 0;
	int				height		= 0;
	bool			waitIconComplete;

	internal static readonly string PrefabRootPath = "Menu/Common/NpcIcon/";

	void Start()
	{
		imageFileName = iconName;
		if (!blReqSet && !string.IsNullOrEmpty(imageFileName))
		{
			ReqSet();
		}
	}

	void Update()
	{
		if (texture == null)
		{
			return;
		}

		switch (type)
		{
		case Type.FaceOnly:
			width  = texture.width;
			height = texture.height;
			break;
		case Type.FaceAndFrame:
			UISpriteData sprite = frameObj.GetAtlasSprite();
			width  = texture.width;
			height = texture.height;
			// Both frame sides are sized from the texture height plus the borders.
			frameObj.width  = (height + sprite.borderLeft + sprite.borderRight);
			frameObj.height = (height + sprite.borderTop  + sprite.borderBottom);
			break;
		}

		if (texture.mainTexture != null && waitIconComplete)
		{
			waitIconComplete = false;
			texture.enabled = true;
		}

		Vector3 texturePosition = Vector3.zero;
		switch (pivot)
		{
		case Pivot.Left:
			// A left pivot shifts the texture right by half its width so its left edge sits at the
			// origin: width 80 gives x 40.
			texturePosition = new Vector3(width / 2f, 0f, 0f);
			break;
		case Pivot.Right:
			texturePosition = new Vector3(-(width / 2f), 0f, 0f);
			break;
		}
		texture.transform.localPosition = texturePosition;
		if (frameObj != null)
		{
			frameObj.transform.localPosition = texturePosition;
		}
	}

	void LateUpdate()
	{
		if (texture == null)
		{
			return;
		}

		switch (type)
		{
		case Type.FaceAndFrame_FrameSize:
			// Example: stored size 90x90 and texture drifted to 120x60; the width becomes round(90
			// * 120/60) = 180, then the height is set to 90, keeping the 2:1 ratio.
			if (texture.width != width)
			{
				texture.width = Mathf.RoundToInt(height * ((float)texture.width / texture.height));
			}
			if (texture.height != height)
			{
				texture.height = height;
			}
			break;
		}
	}

	internal void ReqSet()
	{
		if (imageFileName == "dummy")
		{
			return;
		}
		base.ReqSet(PrefabRootPath + "NpcIcon", "Character/IconFace", imageFileName, "Texture (Icon)");

		if (isFaceMirrorReversed)
		{
			Vector3 angle = texture.transform.eulerAngles;
			angle.y = 180f;
			texture.transform.eulerAngles = angle;
		}

		if (type == Type.FaceOnly)
		{
			width  = texture.width;
			height = texture.height;
			// A negative Depth means none was given, and the setter then adopts the prefab
			// texture's depth.
			if (Depth >= 0)
			{
				texture.depth = Depth;
			}
			else
			{
				Depth = texture.depth;
			}
		}
		else
		{
			if (frameObj == null)
			{
				frameObj = MenuUtility.CreateFromPrefab(objChild, PrefabRootPath + "NpcIconFrame").GetComponent<UISprite>();
			}
			UISpriteData sprite = frameObj.GetAtlasSprite();

			switch (type)
			{
			case Type.FaceAndFrame:
				width  = texture.width;
				height = texture.height;
				frameObj.width  = (height + sprite.borderLeft + sprite.borderRight);
				frameObj.height = (height + sprite.borderTop  + sprite.borderBottom);
				break;
			case Type.FaceAndFrame_FrameSize:
				// The texture fills the frame minus its borders: a 100x100 frame with 5-unit
				// borders gives a 90x90 face.
				texture.width  = width  = (frameObj.width - (sprite.borderLeft + sprite.borderRight));
				texture.height = height = (frameObj.height - (sprite.borderTop + sprite.borderBottom));
				break;
			}
			
			if (Depth >= 0)
			{
				frameObj.depth = Depth;
				// The face draws one above the frame.
				texture.depth = Depth + 1;
			}
			else
			{
				int temp = texture.depth;
				frameObj.depth = temp;
				Depth = temp;
				++texture.depth;
			}
		}
	}

	/// <summary> 切り替え用 </summary>
	internal void ReqSet(NpcData npcData, Type type, int depth)
	{
		SetImageFileName(npcData);
		Depth     = depth;
		this.type = type;
		ReqSet();
	}

	internal void ReqSet(NpcData npcData, Type type)
	{
		SetImageFileName(npcData);
		this.type = type;
		ReqSet();
	}

	internal void ReqSet(NpcData npcData, int depth)
	{
		SetImageFileName(npcData);
		Depth = depth;
		ReqSet();
	}

	internal void ReqSet(NpcData npcData)
	{
		SetImageFileName(npcData);
		ReqSet();
	}

	/// <summary> <see cref="UISprite"/> を外部から受け取って使用 </summary>
	internal void ReqSetWithFrameObj(NpcData npcData, UISprite frameSprite)
	{
		frameObj = frameSprite;
		SetImageFileName(npcData);
		ReqSet();
	}

	void SetImageFileName(NpcData npcData)
	{
		imageFileName = iconName = npcData.icon;
		// When the NPC has a mirrored "T" icon, that image is used and the rotation is turned off;
		// the flag stays off for later requests on this component.
		if (isFaceMirrorReversed && npcData.exist_t_icon == Bool.True && npcData.exist_t_icon == Bool.True)
		{
			// 鏡反転ありの表情アイコンがある場合はそちら使用する
			imageFileName = iconName = npcData.icon + "T";
			isFaceMirrorReversed = false;
		}
	}

	internal static NpcIconSetter Instantiate(GameObject parent)
	{
		GameObject go = Utility.NewGameObject(parent);
		return go.AddComponent<NpcIconSetter>();
	}

	/// <summary>
	/// Hides the texture until mainTexture is set, after which Update enables it; texture must
	/// already exist, so call this after ReqSet.
	/// </summary>
	internal void SetWaitIconComplete()
	{
		if (texture.mainTexture == null)
		{
			waitIconComplete = true;
			texture.enabled = false;
		}
	}

	internal override void Clear()
	{
		base.Clear();

		if (frameObj != null)
		{
			// Destroys the frame sprite component and drops the reference so the next ReqSet
			// creates a new frame.
			Destroy(frameObj);
			frameObj = null;
		}
	}
}
