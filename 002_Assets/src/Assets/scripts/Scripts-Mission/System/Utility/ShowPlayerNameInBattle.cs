/*
 * Keeps a name label above a player character on the GUI layer. Each frame it takes a point 2.1
 * units above the player, projects it through the main camera to viewport space, and maps it back
 * out through the GUI camera. Update does nothing until SetupPlayer assigns the player.
 * SetupPlayer also links the player and the BuffIconManager to each other.
 */
using UnityEngine;

class ShowPlayerNameInBattle : MonoBehaviour
{
    [SerializeField]
    internal GameObject root;
    [SerializeField]
    internal UILabel label;
    [SerializeField]
    internal UISprite spriteBase;

    [SerializeField]
    internal BuffIconManager buffIconManager;
    internal PlayerCharacterOnMission thePlayer = null;

    MissionController controller;

    void Start()
    {
        controller = MissionController.Instance;
    }

    void Update()
    {
        if(thePlayer != null)
        {
            Vector3 pos = thePlayer.transform.position + Vector3.up * 2.1f;
            Camera cameraGUI = controller.guiCamera;
            Camera cameraMain = controller.mainCamera;
        
            pos = cameraMain.WorldToViewportPoint(pos);
            // Going through viewport coordinates lets a 3D world point land at the matching spot
            // on the GUI camera's plane.
            pos = cameraGUI.ViewportToWorldPoint(pos);
            pos.z = 0.0f;
            transform.position = pos;
            // Local z is forced to -5 after the world placement, so the label keeps a fixed depth
            // under its parent.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -5.0f);


            // The label is shown only while the player is visible on screen.
            root.SetActive(thePlayer.isScreenVisible && true);
        }
    }

    void OnDestroy()
    {
        buffIconManager = null;
        controller = null;
        thePlayer = null;
    }


    internal void SetupPlayer(PlayerCharacterOnMission player,bool isPlayer)
    {
        label.text = player.name;
        thePlayer = player;

        buffIconManager.player = player;
        player.buffIconManager = buffIconManager;
        // isPlayer only selects which base sprite is drawn behind the name.
        if (isPlayer)
        {
            MenuUtility.ChangeSpriteTexture(spriteBase, "uiStatusAttackGageBase");
        }
        else
        {
            MenuUtility.ChangeSpriteTexture(spriteBase, "PlayerNameLabelOnHeadBase");
        }
    }
}
