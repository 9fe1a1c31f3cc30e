/*
 * Binds every CombatUI on this object and its children to the party member chosen by index, then
 * fills the name label from MissionController.
 */
using UnityEngine;

internal class CombatUISetter : MonoBehaviour
{
    // 0: 自キャラ 1: 味方A 2: 味方B
    [SerializeField]
    internal int index;

    [SerializeField]
    internal UILabel playerName;

    internal void InitiateChildrenUIs()
    {
        var children = this.GetComponentsInChildren<CombatUI>();

        foreach ( var child in children )
        {
            child.SetPlayers(this.index);
        }

        if ( playerName != null )
        {
            switch ( index )
            {
                case ( 0 ):
                    playerName.text = MissionController.Instance.thePlayer.name;
                break;
                case ( 1 ):
                    // For the friend slots, the label is written only when that friend exists;
                    // otherwise it keeps the text it already had.
                    if ( MissionController.Instance.IsExistFriendA() )
                    {
                        playerName.text = MissionController.Instance.friendA.name;
                    }
                    break;
                case ( 2 ):
                    if ( MissionController.Instance.IsExistFriendB() )
                    {
                        playerName.text = MissionController.Instance.friendB.name;
                    }
                    break;
                default:
                    break;
            }

        }

    }
}
