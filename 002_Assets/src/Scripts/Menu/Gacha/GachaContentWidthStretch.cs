/*
 * Every frame, widens a widget toward two anchor objects and recentres it between them. Either
 * side can be switched off.
 */
using UnityEngine;

public class GachaContentWidthStretch : MonoBehaviour
{
	// ストレッチ対象
	[SerializeField]
	private UIWidget targetWidget;
	
	// 左右基点Object
	[SerializeField]
	private GameObject anchorLeft;
	
	[SerializeField]
	private GameObject anchorRight;
	
	// 左右の伸び方向設定
	[SerializeField]
	private bool stretchLeft  = true;
	
	[SerializeField]
	private bool stretchRight = true;

	void Update()
	{
		if ( targetWidget != null )
		{
			float orgWidth	= targetWidget.width;
			// For example, with position x 0, width 200 and anchors at -300 and 300, each
			// extension is 200. The position stays at 0 and the width becomes 600.
			float extLeft	= stretchLeft ? gameObject.transform.localPosition.x - anchorLeft.transform.localPosition.x - orgWidth/2 : 0;
			float extRight	= stretchRight? anchorRight.transform.localPosition.x - gameObject.transform.localPosition.x - orgWidth/2: 0;
			
			Vector3 pos = gameObject.transform.localPosition;
			pos.x -= extLeft/2;
			pos.x += extRight/2;

			gameObject.transform.localPosition = pos;
			
			targetWidget.width = (int) (orgWidth + extLeft + extRight);
		}
	}
}
