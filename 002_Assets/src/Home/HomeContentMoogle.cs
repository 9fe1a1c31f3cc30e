/*
 * Replaces the RAIN agent with HomeMoogleAIController when a game constant enables it. Awake finds
 * or builds a PathManager, either from one already on this object or from the waypoint collection
 * of the first child carrying a RAINPathManager. It then disables the RAINAgent and initializes
 * the controller. Update advances that controller each frame by Time.deltaTime.
 */
using UnityEngine;
using System;
using RAIN.Core;
using RAIN.Motion;
using RAIN.Navigation;
using RAIN.Path;

[Serializable]
sealed class HomeContentMoogle : MonoBehaviour {
	internal AIController aiController;
	internal PathManager pathManager;
	
	/// <summary>
	/// Static, so one value is shared by every instance; while the debug setting is positive it is
	/// left as it is rather than reread.
	/// </summary>
	internal static bool IsEnableRAINRemove = false;

	private void Awake() {
		if(GameManager.DebugRAINRemoveSetting == null || GameManager.DebugRAINRemoveSetting <= 0) {
			IsEnableRAINRemove = Database<GameConstantDatabase, GameConstantData>.Get("EVLATRO_RAIN_REMOVE_ENABLE").IntValue == 1;
		}

		if(IsEnableRAINRemove) {
			if(pathManager == null) {
				pathManager = gameObject.GetComponent<PathManager>();
				if(pathManager == null) {
					foreach (Transform childT in transform) {
						RAINPathManager path = childT.gameObject.GetComponent<RAINPathManager>();
						
						if(path != null) {
							pathManager = gameObject.AddComponent<PathManager>();
							GameObject waypointCollection = path.waypointCollection;
							pathManager.Setup(waypointCollection);
							break;
						}
					}
				}
				else {
					// An existing PathManager is set up without a waypoint collection.
					pathManager.Setup();
				}
			}

			if(aiController == null) {
				gameObject.GetComponent<RAINAgent>().enabled = false;
				aiController = new HomeMoogleAIController(this);
				if(aiController != null) {
					aiController.Initialize();
				}
			}
		}
	}

	private void Update() {
		if(aiController != null) {
			aiController.Update( Time.deltaTime);
		}
	}
}
