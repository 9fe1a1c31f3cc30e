/*
 * Base for battle UI parts bound to one party member: SetPlayers takes 0, 1 or 2 to pick
 * thePlayer, friendA or friendB from the MissionController singleton, then calls the
 * IndividualSetting hook. With any other index, player keeps its previous value.
 */
using UnityEngine;

internal class CombatUI : MonoBehaviour
{
    internal MissionController mission;
    internal PlayerCharacterOnMission player;

    internal virtual void OnDestroy()
    {
        this.mission = null;
        this.player = null;
    }

    internal void SetPlayers(int index)
    {
        this.mission = MissionController.Instance;
        switch (index)
        {
            case ( 0 ):
                this.player = this.mission.thePlayer;
            break;
            case ( 1 ):
                this.player = this.mission.friendA;
            break;
            case ( 2 ):
                this.player = this.mission.friendB;
            break;
            default:
            break;
        }

        this.IndividualSetting();
    }

    internal virtual void IndividualSetting()
    {
    }
}
