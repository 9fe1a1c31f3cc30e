/*
 * Ready-phase gate that waits for the mission start camera to finish, then signals
 * StartCameraWaitEnd. When openingBattle is true the camera check is skipped and the state ends on
 * its first Update; otherwise it returns each frame until IsEndStartCamera reports true.
 */
using UnityEngine;


internal class AIFsmState_MissionEnemy_Ready_StartCameraWait : AIFsmState
{
    //----------------------------------------------------
    internal AIFsmState_MissionEnemy_Ready_StartCameraWait() :
        base("StartCameraWait")
    {
    }

    //----------------------------------------------------
    internal override void Update(float deltaTime)
    {
        base.Update(deltaTime);

        MissionController controller = MissionController.Instance;

        if (controller.openingBattle == false)
        {
            // スタートカメラ終了待ち
            MissionCamera cameraCmp = MissionCamera.Instance;
            if (cameraCmp.IsEndStartCamera() == false)
            {
                return;
            }
        }


        TransitionValue = (int)MissionEnemyAIModelFsm_Ready_RainTrace.Transition.StartCameraWaitEnd;
    }
}
