/*
 * Slides the buttons in or out with staggered delays and blocks UI input until every button has
 * finished. After a slide out, it switches the parent HomeAdditionalContent to its OTHER menu.
 */
using UnityEngine;

internal class HomeContentDataMenu : MonoBehaviour {
	[SerializeField]
	private TweenPosButton2[] buttons;
	[SerializeField]
	private float delayOffset;

	// Unity component
	private HomeAdditionalContent mgr;
	private UICamera uiCamera;

	// TweenPos complete management
	private int tweenCount;
	private bool dispIn;
	private LayerMask savedMask;

	internal void Start () {
		mgr = NGUITools.FindInParents<HomeAdditionalContent>( transform.parent.gameObject );
		
		var dd = 0;
		foreach( var v in buttons ) {
			var tmp = v;
			// Each button travels between 1.5 screen widths right and left, and each later button
			// waits delayOffset longer.
			tmp.Init( new Vector2( Screen.width * 1.5f, v.transform.localPosition.y ), new Vector2( -Screen.width * 1.5f, v.transform.localPosition.y ) );
			v.ResetPos(false);
			v.InDelay = v.OutDelay = delayOffset * dd;
			dd++;
		}
		uiCamera = NGUITools.FindInParents<UICamera>( gameObject );
	}

	internal void OnMove( bool dispIn ) {
		this.dispIn = dispIn;
		tweenCount = 0;
		foreach( var v in buttons ) {
			v.OnMove( dispIn, 0f );
		}
		// Saves only a nonzero mask, so a second move started while input is blocked keeps the
		// real mask.
		if( uiCamera.eventReceiverMask.value != 0 ) savedMask = uiCamera.eventReceiverMask;
		uiCamera.eventReceiverMask = new LayerMask{ value = 0 };
	}

	private void EndMove( GameObject obj ) {
		// Each call counts one finished tween; input comes back only once the count reaches the
		// number of buttons.
		if( ++tweenCount < buttons.Length ) return;
		
		uiCamera.eventReceiverMask = savedMask;
		uiCamera.enabled = true;
		if( !dispIn ) {
			mgr.ChangeMenu( HomeAdditionalContent.MENU.OTHER );
		}
	}
	
	void OnAbilityDictionary( SimpleOnClickCall _obj ) {
		OnMove( false );
		mgr.returnButton.OnMove( false, 0f );
	}
	
	void OnNPCCardDictionary( SimpleOnClickCall _obj ) {
		OnMove( false );
		mgr.returnButton.OnMove( false, 0f );
	}
}
