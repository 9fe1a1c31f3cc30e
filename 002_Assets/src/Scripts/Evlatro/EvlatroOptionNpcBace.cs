/*
 * Base component for NPCs that run either on a RAIN agent or on a replacement AIController, chosen
 * by a global flag in Awake. When the flag is set, Awake builds a PathManager, disables the
 * RAINAgent and picks an AI controller by the concrete subclass. In every case Awake ends by
 * disabling the AI, which stays off until StartRain or SetAIEnabled(true). Update ticks the
 * replacement controller, and Play forwards motions to the EvlatroNPC attached once the model is
 * created.
 */
using UnityEngine;
using RAIN.Path;
using RAIN.Core;

/// <summary>
/// NPCにRAINを使用せず、移動を行う際の基底コンポーネント.
/// </summary>
abstract class EvlatroOptionNpcBace : MonoBehaviour {
	
	public bool isInit { get; protected set; }
	protected EvlatroNPC controller;
	
	/// <summary>
	/// Static, so the most recent Awake's decision applies to every NPC.
	/// </summary>
	internal static bool IsEnableRAINRemove = false; //RAINを使用しない際にはtrue

	internal AIController aiController;
	internal PathManager pathManager;

	internal virtual void Awake()
	{
		//デバッグ設定が無い場合は定数から取得する
		int? debugSetting = GameManager.DebugRAINRemoveSetting;
		// A debug setting above zero leaves the flag unchanged; otherwise the constant
		// EVLATRO_RAIN_REMOVE_ENABLE equal to 1 turns it on and any other value turns it off.
		if (!debugSetting.HasValue || debugSetting.Value <= 0) {
			IsEnableRAINRemove = Database<GameConstantDatabase, GameConstantData>.Get("EVLATRO_RAIN_REMOVE_ENABLE").IntValue == 1;
		}

		if (EvlatroOptionNpcBace.IsEnableRAINRemove) {
			if (pathManager == null) {
				
				this.pathManager = this.gameObject.GetComponent<PathManager>();
				if (this.pathManager == null) {
					// Only direct children are searched; the first one with a RAINPathManager
					// supplies the waypoint collection.
					foreach (Transform child in this.transform) {
						RAINPathManager rainPathMgr = child.gameObject.GetComponent<RAINPathManager>();
						
						if (rainPathMgr != null) {
							this.pathManager = this.gameObject.AddComponent<PathManager>();
							GameObject waypointCollection = rainPathMgr.waypointCollection;
							this.pathManager.Setup(waypointCollection);
							break;
						}
					}
				} else {
					this.pathManager.Setup();
				}
			}
			
			if (this.aiController == null) {
				
				//RAINのAIを止める
				this.gameObject.GetComponent<RAINAgent>().enabled = false;
				
				EvlatroRunNPC runNpcController = this as EvlatroRunNPC;
				EvlatroNpcLookAtPlayerInRange lookAtNpcController = this as EvlatroNpcLookAtPlayerInRange;
				
				// Other subclasses get no controller, so SetAIEnabled falls back to toggling the
				// RAINAgent.
				if (runNpcController != null) {
					//走り回るNPCのAIを割り当てる
					this.aiController = new EvlatroRunNpcAIController(runNpcController);
				}
				else if (lookAtNpcController != null) {
					//立ち止まり、プレイヤーに反応するNPCのAIを割り当てる
					this.aiController = new EvlatroLookAtNpcAIController(lookAtNpcController);
				}
				
				if (this.aiController != null) this.aiController.Initialize();
			}
		}

		// Always leaves the AI off at the end of Awake.
		StopRain ();
	}
	
	internal void Update()
	{
		if (aiController != null) {
			aiController.Update(Time.deltaTime);
		}
	}

	internal void StartRain()
	{
		SetAIEnabled (true);
	}

	internal void StopRain()
	{
		SetAIEnabled (false);
	}
	
	internal void SetAIEnabled(bool enabled_flag)
	{
		if(this.gameObject != null) {
			// The replacement controller takes priority; the RAINAgent is toggled only when there
			// is none.
			if (aiController != null) {
				aiController.Enable = enabled_flag;
			} else {
				RAINAgent rainAgent = this.gameObject.GetComponent<RAINAgent>();
				if(rainAgent != null) {
					rainAgent.enabled = enabled_flag;
				}
			}
		}
	}
	
	/// <summary>
	/// モデルの生成.
	/// </summary>
	/// <param name="data">データ.</param>
	internal virtual void CreateModel(NpcData data)
	{
		NpcDatabase.InstantiateModel(data, StandardContentType.Evlatro, gameObject, OnModelCreated);
	}

	/// <summary>
	/// モデル生成処理後のコールバック.
	/// </summary>
	/// <param name="obj">生成済みのモデルオブジェクト.</param>
	private void OnModelCreated (GameObject obj){
		if((controller = obj.GetComponent<EvlatroNPC>()) == null) {
			controller = obj.AddComponent<EvlatroNPC>();
		}
		isInit = true;
	}

	internal virtual void Play( EvlatroNPC.MotionID id ) {

		// Motions requested before the model callback has set controller are dropped.
		if ( controller == null ) return;
		controller.Play( id );
	}
}
