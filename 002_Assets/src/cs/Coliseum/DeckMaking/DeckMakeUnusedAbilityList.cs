/*
 * Shows deck-making ability icons as a grid, five per row, in a clipped, vertically draggable NGUI
 * panel, and drives its arrow buttons and scroll bar. Init copies the given icons into
 * unusedAbilityList and calls RenewDisp. RenewDisp moves the previously shown icons back to the
 * waiting-room object, reparents every icon into the draggable panel, places them row by row and
 * sizes the spacer sprite to the grid. It then flags a scroll bar refresh that the next Update
 * applies. Update also keeps the clip centred horizontally and shows the arrows and scroll bar
 * only when the rows overflow. Show and hide requests go to the MenuTween.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 未装備アビリティ一覧表示.
/// </summary>
[System.Serializable]
sealed class DeckMakeUnusedAbilityList : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// Position given to the tween object in Init.
	/// </summary>
	internal static readonly float PanelPosX			= -100f;
	internal static readonly float PanelPosY			= -100f;

	/// <summary>
	/// IconLineNum is icons per row, CellW/CellH are the cell size, also used for each icon's
	/// collider, and ClipW/ClipH are the clip size set in Awake.
	/// </summary>
	internal static readonly int IconLineNum			= 5;
	internal static readonly float CellW				= 120f;
	internal static readonly float CellH				= 128f;
	internal static readonly float ClipW				= 650f;
	internal static readonly float ClipH				= 406f;

	[SerializeField]
	GameObject groupAbilityIconWaitingRoom	= null;
	[SerializeField]
	MenuTween tween							= null;
	[SerializeField]
	UIDraggablePanel draggablePanel			= null;
	[SerializeField]
	UISprite spriteSpace					= null;
	[SerializeField]
	MenuButtonSetterSimple buttonArrowUp	= null;
	[SerializeField]
	MenuButtonSetterSimple buttonArrowDown	= null;

	/// <summary>
	/// Set by RenewDisp and consumed by the next Update, which rebuilds the scroll bars, restores
	/// the drag amount to scrollBarForceUpdatePosY and then resets both.
	/// </summary>
	bool isScrollBarForceUpdate = false;
	float scrollBarForceUpdatePosY = 0;

	internal delegate List<Ability> DelegateUnusedAbilityListFiltering(List<Ability> abilityList);

	/// <summary>
	/// unusedAbilityList holds the icons passed to Init; displayAbilityList holds the ones
	/// currently parented to the draggable panel and is rebuilt from it on every RenewDisp.
	/// </summary>
	List<DeckMakeAbilityIcon> unusedAbilityList = new List<DeckMakeAbilityIcon>();
	List<DeckMakeAbilityIcon> displayAbilityList = new List<DeckMakeAbilityIcon>();



	internal List<DeckMakeAbilityIcon> GetDisplayAbilityList()
	{
		return( displayAbilityList );
	}


	
	internal float GetScrollPos
	{
		get{

			// Awake starts the panel at local y -20, so before any drag this returns -10.
			return( draggablePanel.gameObject.transform.localPosition.y + 10 );
		}
	}



	void Awake()
	{
		// With the panel at y -20 and the clip centred at y 20 in panel space, the visible region
		// starts centred on the parent's origin.
		draggablePanel.gameObject.transform.localPosition = new Vector3( 0, -20, 0 );

		UIPanel panel						= draggablePanel.gameObject.GetComponent<UIPanel>();
		panel.clipRange						= new Vector4( 0, 20, ClipW, ClipH );
	}



	void Update()
	{
		// Resets the clip x to 0 every frame, undoing any horizontal offset the panel picks up.
		UIPanel panel	= draggablePanel.panel;
		Vector4 range	= panel.clipRange;
		range.x			= 0;
		panel.clipRange	= range;


		// Scroll value 0 is the top, which is why the up arrow subtracts: the up arrow is lit only
		// above 0 and the down arrow only below 1.
		float value = draggablePanel.verticalScrollBar.value;
		MenuUtility.ButtonSpriteEnable( buttonArrowUp.gameObject.GetComponent<UISprite>(), value > 0, true );
		MenuUtility.ButtonSpriteEnable( buttonArrowDown.gameObject.GetComponent<UISprite>(), value < 1, true );

		// This is true when there are three or more rows, so the arrows and scroll bar show only
		// then; with fewer rows the scroll value is pinned to 0.
		bool isFitForDisplay	= !IsFit();
		buttonArrowUp.gameObject.SetActive( isFitForDisplay );
		buttonArrowDown.gameObject.SetActive( isFitForDisplay );

		UIScrollBar scrollBar = draggablePanel.verticalScrollBar;
		scrollBar.background.gameObject.SetActive( isFitForDisplay );
		scrollBar.foreground.gameObject.SetActive( isFitForDisplay );
		if (!isFitForDisplay) {
			draggablePanel.verticalScrollBar.value = 0.0f;
		}

		// Runs one frame after RenewDisp, so the bars are recalculated against the new icon layout
		// and the saved position is then reapplied.
		if( this.isScrollBarForceUpdate == true ) {
			draggablePanel.UpdateScrollbars( true );
			draggablePanel.SetDragAmount( 0, this.scrollBarForceUpdatePosY, false );

			this.isScrollBarForceUpdate = false;
			this.scrollBarForceUpdatePosY = 0;
		}
	}



	/// <summary>
	/// 初期化.
	/// </summary>
	internal void Init( DeckMakeAbilityIcon[] abilityArray )
	{
		_Log.W("DeckMakeUnusedAbilityList.Init() S");

		MenuUtility.SetLocalPositionXY( tween.gameObject, PanelPosX, PanelPosY );


		// Replaces any earlier contents; the list keeps the same icon objects that were passed in.
		// An empty array leaves an empty grid.
		unusedAbilityList.Clear();
		for( int i = 0; i < abilityArray.Length; i ++ ) {
			unusedAbilityList.Add( abilityArray[i] );
		}
		// Uses the current scroll bar value, so a re-Init keeps the scroll position.
		RenewDisp();

		_Log.W("DeckMakeUnusedAbilityList.Init() E");
	}



	/// <summary>
	/// 全部破棄.
	/// </summary>
	internal void ClearAll()
	{
		// Icons are moved under groupAbilityIconWaitingRoom, not destroyed, so RenewDisp can place
		// them again.
		foreach( DeckMakeAbilityIcon obj in displayAbilityList ) {
			obj.ChangeParent( groupAbilityIconWaitingRoom );
		}
		displayAbilityList.Clear();
	}



	/// <summary>
	/// 再表示.
	/// </summary>
	internal void RenewDisp()
	{
		// Redraws at the current scroll value.
		RenewDisp( draggablePanel.verticalScrollBar.value );
	}
	internal void RenewDisp( float scrollPos )
	{
		_Log.W("DeckMakeUnusedAbilityList.RenewDisp() S scrollPos:" + scrollPos);

		ClearAll();

		displayAbilityList.Clear();

		foreach( DeckMakeAbilityIcon icon in unusedAbilityList ) {
			this.displayAbilityList.Add( icon );
		}

		// sqrt(2)*116 - 128 ≈ 36.05, the extra height and width added for icons drawn rotated.
		float reverseUpAdjustment = Mathf.Sqrt( 2f ) * 116f - CellH;// 回転して斜めになってるアイコンの分の差を補正.

		if( displayAbilityList.Count > 0 ) {
			// Height is one row more than the rows used: 7 icons give (6/5 + 2) * 128 = 384, and 5
			// icons give 256. The width is 5 * 120 + 36.05 ≈ 636. With no icons the sprite keeps
			// its previous size.
			float spriteSpaceH = ( ( displayAbilityList.Count - 1 ) / IconLineNum + 2 ) * CellH;
			MenuUtility.SetLocalPositionXY( spriteSpace.gameObject, 0, ClipH / 2 );
			spriteSpace.width		= ( int )( IconLineNum * CellW + reverseUpAdjustment );
			spriteSpace.height		= ( int )( spriteSpaceH );
		}


		// x starts at -(600)/2 + 60 = -240, so columns fall at -240, -120, 0, 120 and 240. y
		// starts at (406 - 128)/2 - 18.03 ≈ 121 and drops 128 per row.
		float x = -( CellW * IconLineNum ) / 2 + CellW / 2;
		float y = ( ClipH - CellH ) / 2 - reverseUpAdjustment / 2;
		float startY = y;
		int cnt = 0;
		int lineCnt = 0;
		// The outer loop does one row and the inner loop places up to IconLineNum icons, stopping
		// early on the last partial row.
		while( cnt < displayAbilityList.Count ) {
			float posX = x;

			for( int i = 0; i < DeckMakeUnusedAbilityList.IconLineNum; i++ ) {
				if( cnt >= displayAbilityList.Count ) {
					break;
				}

				DeckMakeAbilityIcon icon = (displayAbilityList[cnt] as DeckMakeAbilityIcon);
				// Each icon is reparented into the draggable panel before its collider is sized
				// and it is positioned.
				icon.ChangeParent( draggablePanel.gameObject );
				MenuUtility.SetColliderWH( ( icon as DeckMakeAbilityIcon ).gameObject, CellW, CellH );
				MenuUtility.SetLocalPositionXY( icon.gameObject, posX, y );

				++cnt;
				posX += CellW;
			}
			++lineCnt;
			y -= CellH;
		}

		// Set now, then set again by Update through the flag below once the scroll bars have been
		// recalculated.
		this.draggablePanel.verticalScrollBar.value = scrollPos;

		this.isScrollBarForceUpdate = true;
		this.scrollBarForceUpdatePosY = scrollPos;

		_Log.W("DeckMakeUnusedAbilityList.RenewDisp() E");
	}



	internal void SetDragEnable( bool sw )
	{
		this.draggablePanel.enabled = sw;
	}



	/// <summary>
	/// Asks the panel whether pos falls inside its visible clip area.
	/// </summary>
	internal bool IsClipRange( Vector3 pos )
	{
		return( this.draggablePanel.panel.IsVisible( pos ) );
	}


	//-------------------------------------------

	// IMenuDisp.
	public void ReqDispIn(){ ReqDisp( true, 0f ); }
	/// <summary>
	/// All IMenuDisp overloads funnel into ReqDisp(bool, float), which passes the direction and
	/// extra delay to the tween; the end checks read the tween's state.
	/// </summary>
	public void ReqDispIn( float addDelay ){ ReqDisp( true, addDelay ); }
	public void ReqDispOut(){ ReqDisp( false, 0f ); }
	public void ReqDispOut( float addDelay ){ ReqDisp( false, addDelay ); }
	public void ReqDisp( bool blIn ){ ReqDisp( blIn, 0f ); }
	public void ReqDisp( bool blIn, float addDelay )
	{
		tween.ReqDisp( blIn, addDelay );
	}
	public bool IsDispInEnd()
	{
		bool blEnd = tween.IsDispInEnd();
		return( blEnd );
	}
	public bool IsDispOutEnd()
	{
		bool blEnd = tween.IsDispOutEnd();
		return( blEnd );
	}

	/// <summary>
	/// アビリティリストの現在の行数を取得する
	/// </summary>
    private int GetRowNum()
    {
        // This is the ceiling of count/5 by integer division: 11 icons give 10/5 + 1 = 3. With 0
        // icons, -1/5 truncates to 0, so it reports 1 row.
        int rowNum = (displayAbilityList.Count - 1) / DeckMakeUnusedAbilityList.IconLineNum + 1;

        return rowNum;
    }

	/// <summary>
	/// 矢印ボタンの表示非表示を取得する
	/// </summary>
    private bool IsFit()
    {
        // Two rows (256 units) fit inside the 406-unit clip height.
        return GetRowNum() < 3;
    }

    /// <summary>
    /// 上矢印が押された時
    /// </summary>
    internal IEnumerator OnClickUpArrow()
    {
        if (draggablePanel.verticalScrollBar != null)
        {
            int rowNum = this.GetRowNum();
            if (rowNum >= 3)
            {
                // One click moves one row's share of the scrollable range, since two rows are
                // visible: 5 rows give steps of 1/3. The rowNum >= 3 guard also keeps the divisor
                // above zero.
                draggablePanel.verticalScrollBar.value -= 1.0f / (rowNum - 2);
            }
        }
        yield break;
    }

    /// <summary>
    /// 下矢印が押された時
    /// </summary>
    internal IEnumerator OnClickDownArrow()
    {
        if (draggablePanel.verticalScrollBar != null)
        {
            int rowNum = this.GetRowNum();
            if (rowNum >= 3)
            {
                // Same step as the up arrow, toward the bottom (value 1).
                draggablePanel.verticalScrollBar.value += 1.0f / (rowNum - 2);
            }
        }

        yield break;
    }
}
