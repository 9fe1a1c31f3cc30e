/*
 * Base for profile pages that share a menu tween and an optional scrolling record list. Setup
 * stores the parameter data, RunRecordListInit builds the list on first use, ReqDisp shows the
 * list and plays the tween, and RunEnd ends the list and destroys it.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal class ProfileAdditionalContentProfileBase : MonoBehaviour
{
	[SerializeField]
	internal ProfileAdditionalContent content;
	[SerializeField]
	private MenuTween menuTween;
	
	internal RecordList recordList;
	internal ProfileAdditionalContent.ProfileParamData paramData;

	// Use this for initialization
	internal virtual IEnumerator RunInit()
	{
		yield break;
	}

	internal virtual IEnumerator RunEnd()
	{
		// The null check and the reset let RunEnd run when no list was ever created, or after the
		// list was already released.
		if (this.recordList != null) {
			this.recordList.End ();
			Destroy (this.recordList.gameObject);
			this.recordList = null;
		}
		yield break;
	} // RunEnd()

	internal virtual void Setup(ProfileAdditionalContent.ProfileParamData paramData)
	{
		this.paramData = paramData;
	}
	
	internal void ReqDisp(bool blIn, float addDelay)
	{		
		if (this.recordList != null) {
			this.recordList.gameObject.SetActive(true);
		}
		menuTween.ReqDisp (blIn, addDelay);
	}
	
	internal bool IsDispInEnd()
	{
		bool blEnd = menuTween.IsDispInEnd ();
		return blEnd;
	}
	
	internal bool IsDispOutEnd()
	{
		bool blEnd = menuTween.IsDispOutEnd ();
		return blEnd;
	}

	internal IEnumerator RunRecordListInit(GameObject target, float cellH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		// A list is created only on the first call and gets one frame before InitInside; later
		// calls reinitialize the existing list at once.
		if (this.recordList == null) {
			this.recordList = RecordList.Create(target);
			yield return 0;
		}
		this.recordList.InitInside(target, 
		                           this.content.atlas,
		                          cellH, 
		                          rectClip,
		                          rectScrollBar,
		                          depth);
	} // RunRecordListInit()
} // ProfileAdditionalContentProfileBase
