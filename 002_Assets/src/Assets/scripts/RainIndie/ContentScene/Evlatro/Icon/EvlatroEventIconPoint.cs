/*
 * Marks a world spot for an event icon: where the player stops, what the player looks at, which
 * icon prefab to spawn, and an enable distance. CreateIcon instantiates the prefab as a child,
 * calls Init on it, and may build a separate touch collider object that forwards presses and
 * clicks to the icon. DeleteIcon destroys both.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class EvlatroEventIconPoint : MonoBehaviour {

	/// <summary> アイコンの描画オフセット </summary>
	[SerializeField] private Vector2 mScreenOffset;
	/// <summary> 触った時にプレイヤーが停止する場所 </summary>
	[SerializeField] [ImplAttribute] private RAIN.Path.Waypoint mPlayerStopPoint;
	/// <summary> アイコンをクリックした時にプレイヤーが見る場所 </summary>
	[SerializeField] [ImplAttribute] private GameObject mBasePoint;
	[SerializeField] [ImplAttribute] private EvlatroEventIcon3D mIconPrefab;
	/// <summary> プレイヤーの距離に沿ったEnable / Disableの切り替え Distance </summary>
	[SerializeField] [ImplAttribute] private float mIconEnableLength = 10.0f;
	
	private EvlatroEventIcon3D iconObj;
	/// <summary>
	/// Copy of the base point's capsule, on its own object; EvlatroEventIcon3D turns it off during
	/// a click move.
	/// </summary>
	private CapsuleCollider characterCollider;
	
	private Vector3 localPos;
	
	internal Vector2 offset {
		get {
			return mScreenOffset;
		}
	}
	internal Vector3 position {
		get {
			return transform.position;
		}
	}
	
	internal EvlatroEventIcon3D iconPrefab {
		get {
			return mIconPrefab;
		}
	}
	internal float iconEnableLength {
		get {
			return mIconEnableLength;
		}
	}
	internal RAIN.Path.Waypoint playerStopPoint {
		get {
			return mPlayerStopPoint;
		}
	}
	internal GameObject basePoint {
		get {
			return mBasePoint;
		}
	}
	internal CapsuleCollider CharacterIconCollider {
		get {
			return characterCollider;
		}
	}

	internal EvlatroEventIcon3D CreateIcon(NpcPopupIcon iconId, int npcId = GlobalDefinition.INVALID_ID ) {

		EvlatroContent.Log("EvlatroEventIconPoint.CreateIcon S:" + iconId + ":" + npcId);
		
		// Each call overwrites iconObj and characterCollider, so DeleteIcon must come first for
		// the earlier ones to be destroyed.
		iconObj = Utility.Instantiate<EvlatroEventIcon3D>(gameObject, mIconPrefab.gameObject);
		iconObj.Init(this, iconId, npcId);
		
		//基準点の座標を別オブジェクトにしてColliderを追加
		if(mBasePoint.collider != null) {
			// Only a CapsuleCollider on basePoint is copied; any other collider type leaves
			// characterCollider null.
			var basePointColllider = mBasePoint.collider as CapsuleCollider;
			if(basePointColllider != null) {
				// Created under this point's parent, at basePoint's world position, with the same
				// capsule center, radius and height.
				var colliderobj = Utility.NewGameObject(transform.parent.gameObject);
				colliderobj.transform.position = mBasePoint.transform.position;
				colliderobj.name = mBasePoint.name + " Character Touch Collider";

				characterCollider = colliderobj.AddComponent<CapsuleCollider>();
				characterCollider.center = basePointColllider.center;
				characterCollider.radius = basePointColllider.radius;
				characterCollider.height = basePointColllider.height;
				
				var event3d = colliderobj.AddComponent<UIButtonMessageDelegater>();
				// Both flags are set so that presses and clicks on the capsule reach the icon's
				// OnPress and OnClick.
				event3d.trigger = UIButtonMessageDelegater.Trigger.OnPress | UIButtonMessageDelegater.Trigger.OnClick;
				event3d.onPress = iconObj.OnPress;
				event3d.onClick = iconObj.OnClick;
			}
		}

		EvlatroContent.Log("EvlatroEventIconPoint.CreateIcon E");

		return iconObj;
		
	}
	
	internal void DeleteIcon() {

		if(iconObj != null) {
			// Deactivating first hides the icon this frame, because Destroy only takes effect at
			// the end of the frame.
			iconObj.gameObject.SetActive(false);
			Destroy(iconObj.gameObject);
			iconObj = null;
		}
		if(characterCollider != null) {
			Destroy(characterCollider.gameObject);
			characterCollider = null;
		}
		
	}

}
