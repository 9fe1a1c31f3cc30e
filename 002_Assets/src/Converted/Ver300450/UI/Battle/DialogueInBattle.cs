/*
 * Speech bubble that follows one party member on screen during battle. SetupPlayer binds the
 * character and picks the window sprite by type. ShowDialoge sets the text and fades it in over
 * 1.2 s through iTween, and a coroutine fades it out after the given wait. Each frame, Update maps
 * the character's world position into GUI-camera space and applies the fade alpha. LateUpdate then
 * shifts friend bubbles vertically to clear the own character's bubble and each other. Both fade
 * callbacks write the single baseAlpha that drives the label and the window together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class DialogueInBattle : MonoBehaviour
{
    internal MissionController controller;

    internal PlayerCharacterOnMission thisPlayer;

    [SerializeField]
    internal UILabel dialogueLabel;

    [SerializeField]
    internal UISprite window;

    internal float baseAlpha;

    /// <summary>
    /// Friend is an alias of Company (both 1), so the two pick the same window sprite; Max is 2 and
    /// sizes WindowSpriteName.
    /// </summary>
    internal enum Type
    {
        Player = 0,
        Company,
        Friend = Company,

        Max
    }

    private string[] WindowSpriteName = new string[(int)Type.Max]
    {
        "uiAtbMessageWindowUser",
        "uiAtbMessageWindow1"
    };

    /// <summary>
    /// Vertical offset this bubble aims for to clear the others; friendB's bubble reads friendA's
    /// value to know where friendA is heading.
    /// </summary>
    internal float targetLocalPosAddY;
    /// <summary>
    /// Smoothed offset that LateUpdate actually adds to localPosition.
    /// </summary>
    private float currentLocalPosAddY;

    private void Start()
    {
        this.controller = MissionController.Instance;

        this.ChangeWindowAlpha(0);
        this.ChangeTextAlpha(0);
    }

    private void OnDestroy()
    {
        this.controller = null;
        this.thisPlayer = null;
    }

    /// <summary>
    /// type must be Player or Company/Friend; any other value indexes past the two sprite names.
    /// </summary>
    internal void SetupPlayer(PlayerCharacterOnMission player, DialogueInBattle.Type type)
    {
        this.thisPlayer = player;

        MenuUtility.ChangeSpriteTexture(this.window, this.WindowSpriteName[(int)type]);
    }

    private void InitPlayer()
    {
        this.controller = MissionController.Instance;

        this.ChangeWindowAlpha(0);
        this.ChangeTextAlpha(0);
    }

    internal void ShowDialoge(string dialogue, float wait)
    {
        // Alpha is reset to zero before fading in, so a new line restarts the fade from hidden. A
        // coroutine started by an earlier call keeps running on its own timer.
        this.InitPlayer();

        this.dialogueLabel.text = dialogue;

        Debug.Log(dialogue);
        Debug.Log(this.dialogueLabel.text);

        var target = this.gameObject;
        // iTween tweens a value from 0 to 1 over 1.2 s and passes each value to the named method
        // on target, so the fade runs through ChangeTextAlpha and ChangeWindowAlpha.
        iTween.ValueTo(target, iTween.Hash("from", 0, "to", 1.0f, "onupdatetarget", target, "onupdate", "ChangeTextAlpha", "time", 1.2f, "easetype", iTween.EaseType.easeOutQuart));
        iTween.ValueTo(target, iTween.Hash("from", 0, "to", 1.0f, "onupdatetarget", target, "onupdate", "ChangeWindowAlpha", "time", 1.2f, "easetype", iTween.EaseType.easeOutQuart));

        if ( this.thisPlayer == null )
        {
            Debug.Log("thisplayer null");
        }

        // The wait counts from now, so the fade-out starts wait seconds after the fade-in began
        // and overlaps it when wait is under 1.2.
        this.StartCoroutine(AutoHide(wait));
    }

    internal IEnumerator AutoHide(float wait)
    {
        yield return new WaitForSeconds(wait);

        var target = this.gameObject;
        iTween.ValueTo(target, iTween.Hash("from", 1.0, "to", 0, "onupdatetarget", target, "onupdate", "ChangeTextAlpha", "time", 1.2f, "easetype", iTween.EaseType.easeOutQuad));
        iTween.ValueTo(target, iTween.Hash("from", 1.0, "to", 0, "onupdatetarget", target, "onupdate", "ChangeWindowAlpha", "time", 1.2f, "easetype", iTween.EaseType.easeOutQuad));

        yield return true;
    }

    internal void ChangeTextAlpha(float newValue)
    {
        this.baseAlpha = newValue;
    }

    internal void ChangeWindowAlpha(float newValue)
    {
        this.baseAlpha = newValue;
    }

    private void Update()
    {
        // Nothing is positioned or faded until SetupPlayer binds a character, and Start leaves
        // baseAlpha at 0.
        if ( this.thisPlayer != null )
        {
            float val = 1.0f;
            // An off-screen character hides its bubble without changing baseAlpha, so the bubble
            // comes back at the current fade level.
            if (!this.thisPlayer.isScreenVisible) { val = 0; }

            this.dialogueLabel.alpha = this.baseAlpha * val;
            this.window.alpha = this.baseAlpha * val;

            // The anchor is one world unit above the animation pivot when there is one, and above
            // the root transform otherwise.
            Vector3 pos = this.thisPlayer.transform.position + new Vector3(0, 1, 0);
            if (this.thisPlayer.animationPivot != null)
            {
                pos = this.thisPlayer.animationPivot.position + new Vector3(0, 1, 0);
            }
            Camera gui = controller.guiCamera;
            Camera main = controller.mainCamera;

            // The world point goes to the main camera's viewport (0 to 1) and then to the same
            // viewport point on the GUI camera, so the bubble lands over the character; z is set
            // to 0 in world space.
            pos = main.WorldToViewportPoint(pos);
            pos = gui.ViewportToWorldPoint(pos);
            pos.z = 0;

            this.transform.position = pos;
        }
    }

    private void LateUpdate()
    {
        if (this.thisPlayer != null)
        {
            MissionController mission = MissionController.Instance;

            float addY = 0;

            // Only friend bubbles move; the own character's bubble never shifts. A friend bubble
            // within one window width and height of it is pushed just clear: down when the own
            // bubble is higher, up when it is lower. For example, with window height 60 and the
            // own bubble 20 higher, diffY = 20 and addY = -40.
            if (this.thisPlayer == mission.friendA || this.thisPlayer == mission.friendB)
            {
                if (mission.thePlayer.dialogue != null)
                {
                    float diffX = mission.thePlayer.dialogue.transform.localPosition.x - this.transform.localPosition.x;
                    float diffY = mission.thePlayer.dialogue.transform.localPosition.y - this.transform.localPosition.y;

                    if (Mathf.Abs(diffX) < this.window.width && Mathf.Abs(diffY) < this.window.height)
                    {
                        addY = this.window.height - Mathf.Abs(diffY);
                        if (diffY > 0)
                        {
                            addY = -addY;
                        }
                    }
                }
            }

            // friendB also avoids friendA. The check uses friendA's position with its smoothed
            // offset swapped for its target offset, against friendB's position plus the offset
            // found so far. If the own bubble exists, this push is added to the first one, with
            // its sign set by whether the own bubble sits above friendA; otherwise it is computed
            // by the same rule as the first push.
            if (mission.friendA != null && mission.friendA.dialogue != null && this.thisPlayer == mission.friendB)
            {
                float diffX = mission.friendA.dialogue.transform.localPosition.x - this.transform.localPosition.x;
                float diffY = (mission.friendA.dialogue.transform.localPosition.y - mission.friendA.dialogue.currentLocalPosAddY + mission.friendA.dialogue.targetLocalPosAddY) - (this.transform.localPosition.y + addY);

                if (Mathf.Abs(diffX) < this.window.width && Mathf.Abs(diffY) < this.window.height)
                {
                    if (mission.thePlayer.dialogue != null)
                    {
                        float myY = mission.thePlayer.dialogue.transform.localPosition.y;
                        float friendAY = mission.friendA.dialogue.transform.localPosition.y + mission.friendA.dialogue.targetLocalPosAddY;

                        float pushedAddY = this.window.height - Mathf.Abs(diffY);
                        if (myY > friendAY)
                        {
                            pushedAddY = -pushedAddY;
                        }

                        addY += pushedAddY;
                    }
                    else
                    {
                        addY = this.window.height - Mathf.Abs(diffY);
                        if (diffY > 0)
                        {
                            addY = -addY;
                        }
                    }
                }
            }

            this.targetLocalPosAddY = addY;

            // The offset moves 20% of the way to its target each frame, so a new target of 40 is
            // reached as 8, 14.4, 19.52 and so on rather than in one jump.
            this.currentLocalPosAddY = Mathf.Lerp(this.currentLocalPosAddY, this.targetLocalPosAddY, 0.2f);

            this.transform.localPosition += new Vector3(0, this.currentLocalPosAddY, 0);
        }
    }
}
