/*
 * NPC icon variant of EvlatroEventIcon3D. Before running the base Start, it picks the sprite for
 * iconId from a serialized table. Its RePosision moves the "Panel" child down by an amount that
 * depends on handle size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public sealed class EvlatroEventIcon3D_Npc : EvlatroEventIcon3D {

	[Serializable]
	public sealed class IconSpriteName {
		public NpcPopupIcon iconId;
		public string spriteName;
		public IconSpriteName( NpcPopupIcon iconId, string spriteName ) {
			this.iconId = iconId;
			this.spriteName = spriteName;
		}
	}

	[SerializeField] private GameObject child;
	/// <summary>
	/// Panel position captured in Start; each RePosision offsets from this, so shifts never
	/// accumulate.
	/// </summary>
	private Vector3 childOrgPos;
	[SerializeField] private UISprite mIconSprite;

	[SerializeField] private List<IconSpriteName> mIconSpriteNameList = new List<IconSpriteName>();

	public override PointType type { get { return PointType.Npc; } }

	public UISprite iconSprite {
		get {
			return mIconSprite;
		}
		set {
			mIconSprite = value;
		}
	}

	public List<IconSpriteName> iconSpriteNameList {
		get {
			return mIconSpriteNameList;
		}
	}

	protected override void RePosision() {

		//キャラクターがカメラに近すぎるとクリックできなくなるのでオフセット
		var resultPos = childOrgPos;
		var handleSize = GetHandleSize(transform.position);
		// offset = 180/handleSize - 20, capped at 80. Handle size 3 gives 40, 1.5 gives 140 and is
		// capped to 80, and 9 gives 0; larger sizes give a negative offset, which raises the
		// panel.
		float offset = 180.0f / handleSize - 20; 
		if(offset > 80) {
			offset = 80;
		}
		resultPos.y = childOrgPos.y - offset;

		child.transform.localPosition = resultPos;

	}

	public override IEnumerator Start() {

		//通常処理
		child = gameObject.transform.FindChild("Panel").gameObject;
		childOrgPos = child.transform.localPosition;

		if(iconSprite != null) {
			// The first entry whose iconId matches wins; with no match, an error is logged and the
			// sprite name is cleared.
			var iconSpriteName = iconSpriteNameList.Find( (obj) => {return obj.iconId == iconId;} );
			if(iconSpriteName == null) {
				Debug.LogError("not found sprite iconId=" + iconId + " count=" + iconSpriteNameList.Count);
				iconSprite.spriteName = string.Empty;
			} else {
				iconSprite.spriteName = iconSpriteName.spriteName;
				iconSprite.MakePixelPerfect();
			}
		}
		
		yield return null;
		
		// The base Start runs last, so the sprite is already chosen when widget depths are
		// recorded.
		yield return StartCoroutine(base.Start());
		
	}

}
