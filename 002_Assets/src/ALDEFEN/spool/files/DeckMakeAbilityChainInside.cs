/*
 * Shows an enlarged view of one ability slot by borrowing the icons owned by a
 * DeckMakeAbilityChainOutside. Init detaches whatever slot was shown before, then parents the new
 * slot's icons under iconParent at the positions of the spriteEmptys markers. End parks the icons
 * under a waiting-room object instead of destroying them, so the outside slot still owns them.
 * Showing and hiding play a 0.2-second panel alpha fade alongside the MenuTween, and
 * GetHitAbilityIconIndex maps a world point to one of the icon positions.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * アビリティとそれに紐づくチェインスロットを所属させたアビリティスロットです。
 */
[System.Serializable]
internal sealed class DeckMakeAbilityChainInside : MonoBehaviour, IMenuDisp {
	[SerializeField]
	private MenuTween tween;
	[SerializeField]
	private GameObject iconParent;
	[SerializeField]
	private GameObject groupAbilityIconWaitingRoom;
	[SerializeField]
	private UISprite[] spriteEmptys;
	[SerializeField]
	private UISprite spriteSlotType;
	[SerializeField]
	private UILabel labelDeckStrength;
	[SerializeField]
	private GameObject objEditEndButton;

	/// <summary>
	/// Slot whose icons are currently borrowed, or null when nothing is attached; GetChainIndex
	/// dereferences it, so call it only after Init with a non-null slot.
	/// </summary>
	private DeckMakeAbilityChainOutside chainOutside = null;

	
	internal int GetChainIndex() {
		return chainOutside.chainIndex;
	}

	internal UIPanel Panel {
		get {
			return tween.gameObject.GetComponent<UIPanel>();
		}
	}

	internal GameObject GetEditEndButtonObject() {
		return objEditEndButton;
	}

	internal List<DeckMakeAbilityIcon> ListAbilityIcon {
		get {
			return (chainOutside == null) ? null : chainOutside.ListAbilityIcon;
		}
	}

	/// <summary>
	/// The view starts hidden, and only ReqDisp brings it in.
	/// </summary>
	internal void Awake() {
		tween.gameObject.SetActive(false);
	}

	internal void Init(DeckMakeAbilityChainOutside chainOutside, int strength) {

		// Releasing the previous slot first keeps two slots' icons from sitting under iconParent
		// at the same time.
		this.End();

		this.RenewDisp(chainOutside);
		this.SetStrength(strength);
	}

	internal void End() {
		// The icons take the waiting room's layer as well as its parent, so they stop drawing with
		// this view while remaining in the outside slot's list.
		if (chainOutside != null) {
			//取り外すだけでDestroyはしない(あとで使い回すので)
			foreach (DeckMakeAbilityIcon icon in chainOutside.ListAbilityIcon) {
				Utility.SetParent(groupAbilityIconWaitingRoom, icon.gameObject);
				Utility.SetLayerRecursively(icon.gameObject, groupAbilityIconWaitingRoom.layer);
			}
			chainOutside = null;
		}
	}


	// Show/Hide のためのリクエスト
	public void ReqDispIn() {
		ReqDisp(true);
	}

	public void ReqDispIn(float addDelay) {
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut() {
		ReqDisp(false);
	}

	public void ReqDispOut(float addDelay) {
		ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn) {
		ReqDisp(blIn, 0.0f);
	}

	public void ReqDisp(bool blIn, float addDelay) {

		// The panel starts from the opposite alpha (0 when showing, 1 when hiding) and fades to
		// the target; addDelay delays only the MenuTween, not this fade.
		float alpha = 0.0f;
		if (blIn) {
			alpha = 1.0f;
		}

		UIPanel panel = tween.gameObject.GetComponent<UIPanel>();

		panel.alpha = 1.0f - alpha;
		TweenAlpha.Begin(panel.gameObject, 0.2f, alpha);


		tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd() {
		bool ret = tween.IsDispInEnd();
		return ret;

	}

	public bool IsDispOutEnd() {
		bool ret = tween.IsDispOutEnd();
		return ret;
	}

	internal void RenewDisp() {
		RenewDisp(chainOutside);
	}

	private void RenewDisp(DeckMakeAbilityChainOutside chainOutside) {
		this.chainOutside = chainOutside;

		if (chainOutside != null) {
			List<DeckMakeAbilityIcon> ListAbilityIcon = chainOutside.ListAbilityIcon;

			// Icon idx is placed on spriteEmptys[idx], so the list must not be longer than
			// spriteEmptys; a null entry is skipped but still uses up its position.
			for (int idx = 0; idx < ListAbilityIcon.Count; idx++) {
				DeckMakeAbilityIcon abilityIcon = ListAbilityIcon[idx];
				if (abilityIcon != null) {
					abilityIcon.ChangeParent(iconParent);
					abilityIcon.gameObject.transform.localPosition = spriteEmptys[idx].gameObject.transform.localPosition;
				}
			}
		}

		// With a null slot the type sprite keeps its previous state; otherwise it is shown only
		// when the slot holds at least one icon.
		if (chainOutside != null) {
			bool active = (chainOutside.ListAbilityIcon.Count > 0);
			if (active) {
				MenuUtility.ChangeSpriteTexture(spriteSlotType, "uiAbilityButtonLarge" + chainOutside.SlotType.GetName());
			}
			spriteSlotType.gameObject.SetActive(active);
		}
	}

	internal void SetStrength(int strength) {
		labelDeckStrength.text = "" + strength;
	}

	// アビリティアイコンの位置に関する取得系

	internal Vector3 GetWorldPosition(int index) {
		return spriteEmptys[index].gameObject.transform.position;
	}

	/// <summary>
	/// Returns the index of the first marker whose world position lies strictly inside the circle,
	/// or -1 if none. The radius is divided by 320 before the test: for example, radius 32 becomes
	/// 0.1, so a point 0.05 away hits because 0.0025 &lt; 0.01.
	/// </summary>
	internal int GetHitAbilityIconIndex(float posWX, float posWY, float radius) {

		int findIndex = -1;
		radius /= 320f;

		for (int idx = 0; idx < spriteEmptys.Length; idx++) {
			GameObject giconPoint = spriteEmptys[idx].gameObject;

			float dx = posWX - giconPoint.transform.position.x;
			float dy = posWY - giconPoint.transform.position.y;
			if (dx * dx + dy * dy < radius * radius) {
				findIndex = idx;
				break;
			}
		}
		return findIndex;
	}
}
