/*
 * Runs an NPC-triggered adventure as an IFlavumEvent. StartEvent locks camera control, stores the
 * current camera rotation in the end setting, and then either switches to the gacha content or
 * plays the start camera move. When that move finishes it calls OnStartAdventure by name, which
 * runs popdata's event with EndEvent as its completion. EndEvent resets the adventure points and
 * then plays the end camera move, whose completion, OnEndAdventure, clears the player's event flag
 * and unlocks the camera. popdata must be set before StartEvent.
 */
using UnityEngine;

/// <summary>
/// ペリステリウムInitObjectのメソッドを任意に呼び出すための仕組み
/// </summary>
internal class EvlatroAdventureStarter : MonoBehaviour,IFlavumEvent
{
	[SerializeField] CameraPointSetting_EventStart startSetting;
	[SerializeField] CameraPointSetting_EventEnd   endSetting;
	
	[SerializeField] internal bool lookToPlayer = true;
	
	public NpcPopupData popdata{ get;set;}
	
	// 開始イベントがなかったら、インスペクタで消す
	public bool isStartSettingSkip { get{
			// The start move counts as absent when it is flagged to skip or when its
			// productionTime is zero or less.
			if (startSetting.isSkip)	
				return true;
			return startSetting.productionTime <= 0;
		} }
	//終了イベントがなかったら、インスペクタで消す
	public bool isEndSettingSkip { get{
			if (endSetting.endSetting.isSkip)	
				return true;
			return endSetting.endSetting.productionTime <= 0;
		} }
	
	public float time{get{return endSetting.endSetting.productionTime;}}

	// 初期化
	private void Start()
	{
		CapsuleCollider cap = GetComponent<CapsuleCollider>();
		if (cap != null)
		{
			// Shrinks any capsule collider on this object to a near-zero size.
			cap.radius = 0.001f;
			cap.center = new Vector3(0, 0, 0);
			cap.height = 0;
		}
	}

	/// <summary>
	/// アドベンチャーの開始処理（コンテントから呼び出すイベント）
	/// </summary>
	public void StartEvent () {
		EvlatroContent pfcn = ContentManager.NowContent as EvlatroContent;

		//エンドイベントにカメラを登録（CameraPointSetting_EventEnd
		endSetting.endSetting.transform.localRotation = pfcn.mainCamera.gameObject.transform.localRotation ;
		// The end move inherits the start move's skip flag, so skipping the start also skips the
		// end.
		endSetting.endSetting.isSkip = startSetting.isSkip;

		pfcn.cameraController.Lock();
		
		// The gacha branch changes content instead, so neither OnStartAdventure nor the unlock in
		// OnEndAdventure is reached from here.
		if (popdata.functionId == NpcFunctionType.Gachapon)
		{
			System.Type type = typeof(GachaContent);
			ContentManager.ReqChangeContentFromClass(type,null,null);
		}
		else
		{
			// completeTaeget and completeFunc name the method called when the move ends, so
			// renaming OnStartAdventure breaks this link.
			startSetting.completeTaeget = transform;
			startSetting.completeFunc   = "OnStartAdventure";
			startSetting.isTakeCamera   = true;
			startSetting.StartCamera();
		}
	}

	void OnStartAdventure()
	{
		popdata.CallEvent (EndEvent);
	}
	
	/// <summary>
	/// アドベンチャーの終了処理（コンテントから呼び出すイベント）
	/// </summary>
	public void EndEvent () {
		EvlatroContent pfcn = ContentManager.NowContent as EvlatroContent;
		// The end camera move starts only after the adventure points are reset.
		pfcn.ResetAdventurePoints(()=>{
			endSetting.endSetting.completeTaeget = transform;
			endSetting.endSetting.completeFunc   = "OnEndAdventure";
			endSetting.endSetting.StartCamera();});
	}

	protected virtual void OnEndAdventure()
	{
		EvlatroContent pfcn = ContentManager.NowContent as EvlatroContent;
		pfcn.player.isEvent = false;
		pfcn.cameraController.UnLock();
	}
}
