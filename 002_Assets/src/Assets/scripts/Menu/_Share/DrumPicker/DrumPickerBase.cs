/*
 * Builds a vertical scroll-wheel selector. Awake instantiates a shared picker prefab under this
 * object and finds its base sprite, selection lens, draggable clipped panel and centering node.
 * Init runs from Start, or earlier if a subclass calls it after filling selectObjs; it stacks each
 * item under the centering node one cellHeight apart, gives each a collider and drag-limit
 * component, and sizes the sprites and clip window from size. Each frame, Update picks the item
 * nearest the view centre, adjusted for drag momentum, and plays dragSE when the selection
 * changes. ReqMove tweens the panel to an index.
 */
using System;
using UnityEngine;

internal class DrumPickerBase : MonoBehaviour {
	[SerializeField]
	private int initSelectIndex = 0;
	[SerializeField]
	private Vector2 size = new Vector2( 116, 290 );
	[SerializeField]
	private float cellHeight = 100;
	[SerializeField]
	private string dragSE = "MENU_SYSTEM_CHARACTER_MAKE_TYPE_SELECT_END";

	private GameObject objPrefab;
	private UISlicedSprite spriteDrumBase;
	private UISlicedSprite spriteSelectLens;
	private UIDraggablePanel dragPanel;
	private UICenterOnChild center;
	private GameObject selectObj;

	/// <summary>
	/// Filled by subclasses before Init runs; this order is the index order used by
	/// GetNowSelectIndex and ReqMove.
	/// </summary>
	protected GameObject[] selectObjs = new GameObject[0];

	/// <summary>
	/// Set at the end of Init, so a second call, such as Start after an explicit call, does
	/// nothing.
	/// </summary>
	protected bool blInit;

	private void Awake() {
		GameObject prefab = Resources.Load( "Menu/Common/DrumPicker/DrumPicker" ) as GameObject;
		objPrefab = Utility.Instantiate( this.gameObject, prefab );
		objPrefab.SetActive( true );

		// The four lookups go by child name, so Init and Update depend on these names existing in
		// the prefab.
		spriteDrumBase = Utility.SearchComponentInChildren<UISlicedSprite>( objPrefab, "SlicedSprite (DrumBase)" );
		spriteSelectLens = Utility.SearchComponentInChildren<UISlicedSprite>( objPrefab, "SlicedSprite (SelectLens)" );
		dragPanel = Utility.SearchComponentInChildren<UIDraggablePanel>( objPrefab, "Panel (SelectObjs)" );
		center = Utility.SearchComponentInChildren<UICenterOnChild>( objPrefab, "Center" );
	}

	private void Start() {
		Init();
	}

	internal virtual void Init() {
		if( blInit == true ) {
			return;
		}

		float viewWidth = size.x - 12f;
		float viewHeight = size.y - 6f;

		if( initSelectIndex < 0 ) initSelectIndex = 0;
		if( initSelectIndex > selectObjs.Length - 1 ) initSelectIndex = selectObjs.Length - 1;

		GameObject centerObj = center.gameObject;
		// Items are laid out downward from this y; e.g. initSelectIndex 2 with cellHeight 100
		// gives y 200, 100, 0, -100, so the chosen item sits at 0.
		float initLocalPosY = initSelectIndex * cellHeight;
		for( int i = 0; i < selectObjs.Length; i++ ) {
			GameObject obj = selectObjs[i];
			obj.name = string.Format( "Object {0:00}", i );
			Utility.SetParent( centerObj, obj );
			Utility.SetLayerRecursively( obj, centerObj.layer );
			MenuUtility.SetLocalPositionXYZ( obj, 0f, initLocalPosY, 0f );
			MenuUtility.SetLocalScaleZ( obj, 1 );
			// Deactivating and reactivating runs the item's disable and enable handlers again
			// under its new parent and layer.
			obj.SetActive( false );
			obj.SetActive( true );

			BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
			if( boxCollider == null ) {
				boxCollider = obj.AddComponent<BoxCollider>();
			}
			boxCollider.center = new Vector3( 0, 0, -0.5f );
			float parentObjScaleX = obj.transform.localScale.x;
			float parentObjScaleY = obj.transform.localScale.y;
			// The collider covers the view width and one cell in parent space; dividing by the
			// item's own scale cancels it, e.g. viewWidth 104 at scale 2 gives a local width of
			// 52.
			boxCollider.size = new Vector3( viewWidth / parentObjScaleX, cellHeight / parentObjScaleY, 1 );

			UIDragPanelContentsLimit dragPanelLimit = obj.GetComponent<UIDragPanelContentsLimit>();
			if( dragPanelLimit == null ) {
				obj.AddComponent<UIDragPanelContentsLimit>();
			}
			initLocalPosY -= cellHeight;
		}

		MenuUtility.SetWH( spriteDrumBase, (int)size.x, (int)size.y );
		MenuUtility.SetW( spriteSelectLens, (int)viewWidth );

		dragPanel.panel.clipRange = new Vector4( 0, 0, viewWidth, viewHeight );

		// The first selection is set silently, so Update only plays the sound on later changes.
		selectObj = selectObjs[initSelectIndex];
		blInit = true;
	}

	private void Update() {
		//視野領域を計算
		Vector4 clipRange = dragPanel.panel.clipRange;
		Transform t = dragPanel.panel.cachedTransform;
		Vector3 centerPos = t.localPosition;
		// Adding the clip offset to the panel position gives the centre of the visible window; it
		// is then taken to world space to compare with the children's world positions.
		centerPos.x += clipRange.x;
		centerPos.y += clipRange.y;
		centerPos = t.parent.TransformPoint( centerPos );

		// Subtracting the scaled momentum aims at where scrolling is heading, so the selection
		// changes before the drag comes to rest.
		Vector3 cp = centerPos - dragPanel.currentMomentum * ( dragPanel.momentumAmount * 0.1f );

		float findDistance = float.MaxValue;
		Transform findTarget = null;
		Transform targetRoot = center.transform;
		// Scans every child of the centering node and keeps the smallest squared distance; on a
		// tie the earlier child wins.
		for( int i = 0, imax = targetRoot.childCount; i < imax; ++i ) {
			Transform child = targetRoot.GetChild( i );
			float sqrDistance = Vector3.SqrMagnitude( child.position - cp );
			if( sqrDistance < findDistance ) {
				findDistance = sqrDistance;
				findTarget = child;
			}
		}

		if( findTarget != null && selectObj != findTarget.gameObject ) {
			selectObj = findTarget.gameObject;

			//効果音
			SoundUtility.PlaySE( dragSE );
		}
	}

	internal GameObject GetNowSelectObject() {
		return selectObj;
	}

	internal int GetNowSelectIndex() {
		// Stays -1 when selectObj is not found in selectObjs, e.g. before Init has run.
		int returnValue = -1;
		for( int i = 0; i < selectObjs.Length; i++ ) {
			if( selectObjs[i] == selectObj ) {
				returnValue = i;
				break;
			}
		}
		return returnValue;
	}

	internal void ReqMove( int index ) {
		if( index < 0 ) {
			index = 0;
		}
		if( index > selectObjs.Length - 1 ) {
			index = selectObjs.Length - 1;
		}

		// The panel moves to minus the item's local y so that item lands at the view centre; e.g.
		// with items at 0, -100, -200, -300, index 3 moves the panel to y 300.
		float targetPosY = selectObjs[index].transform.localPosition.y;
		Vector3 localPos = dragPanel.transform.localPosition;
		Vector3 newPos = new Vector3( localPos.x, -targetPosY, localPos.z );
		// Stops any running tween on the panel so repeated requests do not stack.
		iTween.Stop( dragPanel.gameObject );
		// The same handler runs on every step and on completion, so the clip window tracks the
		// panel and ends exactly at the destination.
		iTween.MoveTo( dragPanel.gameObject, iTween.Hash( "position", newPos, "time", 0.2f, "islocal", true,
			"onupdatetarget", gameObject, "onupdate", "OnMoveUpdate",
			"oncompletetarget", gameObject, "oncomplete", "OnMoveUpdate" ) );
	}

	private void OnMoveUpdate() {
		//Clip範囲を中央に同期
		float posX = dragPanel.transform.localPosition.y;
		Vector4 clipRange = dragPanel.panel.clipRange;
		// Offsetting clip y by the negative of the panel's y keeps the clip window at the same
		// place in the parent, so the items scroll through a fixed window.
		dragPanel.panel.clipRange = new Vector4( clipRange.x, -posX, clipRange.z, clipRange.w );
	}
}
