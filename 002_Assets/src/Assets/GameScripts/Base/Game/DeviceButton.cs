/*
 * Turns the release of a device key (Back or Menu) into a simulated tap on the UI button this
 * component sits on. Init picks the key code for the current platform. Each frame, Update ignores
 * keys while any touch or mouse button is active and for one second afterwards, and finds the
 * nearest camera among the ancestors. It then raycasts at the button's screen position, and only
 * if this button is the object hit does it start RunTouch on the GameManager. RunTouch checks that
 * the current content accepts input, then plays the click, press and release feedback, with
 * isRunTouch stopping overlapping runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
internal class DeviceButton : MonoBehaviour
{
    /// <summary>
    /// None, or a platform with no mapping, leaves useKeyCode at KeyCode.None, so Update never
    /// fires.
    /// </summary>
    internal enum KeyType
    {
        None = 0,
        Back,
        Menu,
    }

    [SerializeField]
    private KeyType keyType;

    /// <summary>
    /// Set only by Init; KeyCode.None means no key triggers this button.
    /// </summary>
    private KeyCode useKeyCode = KeyCode.None;
    private Camera cameraObj = null;
    private bool isRunTouch = false;
    /// <summary>
    /// Seconds left during which key releases are ignored; Update sets it to 1 on any touch or
    /// mouse press.
    /// </summary>
    private float disableRestTime = 0;

    private void Awake()
    {
        Init(this.keyType);
    }

    /// <summary>
    /// Editor maps Back to Backspace and Menu to Escape, Android maps Back to Escape and Menu to
    /// Menu, and every other platform keeps None. Calling it again rebinds the key.
    /// </summary>
    internal void Init(KeyType keyType)
    {
        this.keyType = keyType;
        this.useKeyCode = KeyCode.None;
        bool isEditor = Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;
        bool isAndroid = Application.platform == RuntimePlatform.Android;

        if (keyType == KeyType.Back)
        {
            if (isEditor) this.useKeyCode = KeyCode.Backspace;
            else if (isAndroid) this.useKeyCode = KeyCode.Escape;
        }
        else if (keyType == KeyType.Menu)
        {
            if (isEditor) this.useKeyCode = KeyCode.Escape;
            else if (isAndroid) this.useKeyCode = KeyCode.Menu;
        }
    }

    private void Update()
    {
        float fTime = Time.deltaTime;
        // Counts down the lockout. It is clamped to 0 afterwards so it does not keep growing
        // negative and delay the next lockout check.
        this.disableRestTime -= fTime;
        if (this.disableRestTime > 0f)
        {
            return;
        }
        this.disableRestTime = 0;

        bool isEditor = Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;

        // バックキー時はIMEの変換候補が表示されていたら無効にする
        if (isEditor && Input.imeCompositionMode == IMECompositionMode.On && this.useKeyCode == KeyCode.Backspace)
        {
            return;
        }

        // Each frame with a touch or held mouse button resets the lockout to 1 second, so a key
        // release counts only one second after pointer input ends.
        if (Input.touchCount > 0 || Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            this.disableRestTime = 1f;
            return;
        }

        // カメラを取得
        if (this.cameraObj == null && this.transform.parent != null)
        {
            // Checks the parent first, then walks further up. If nothing is found, cameraObj stays
            // null and the search repeats next frame.
            GameObject obj = this.transform.parent.gameObject;
            Camera camera = obj.GetComponent<Camera>();
            if (camera == null)
            {
                Transform parent = obj.transform.parent;
                while (parent != null && camera == null)
                {
                    camera = parent.gameObject.GetComponent<Camera>();
                    parent = parent.parent;
                }
            }
            this.cameraObj = camera;
        }

        // GetKeyUp fires on the frame the key is released, not while it is held.
        if (this.cameraObj != null && this.useKeyCode != KeyCode.None
            && Input.GetKeyUp(this.useKeyCode))
        {
            RaycastHit info = new RaycastHit();
            // Projects the button to screen space and raycasts there. A panel or dialog covering
            // the button is hit instead, so the key press is dropped.
            Vector3 pos = this.cameraObj.WorldToScreenPoint(this.transform.position);
            if (UICamera.Raycast(pos, out info)
                && info.transform.gameObject == this.gameObject)
            {
                // UIのようにタッチされて戻ってくるようにしたいりため
                // ※DeviceButton側で削除をしようとすると上手く動かない
                GameManager net = SingletonMonoBehaviour<GameManager>.Instance;
                // The coroutine runs on the GameManager instance, so it keeps running even if this
                // object is deactivated or destroyed mid-animation.
                net.StartCoroutine(this.RunTouch(this.gameObject));
            }
        }
    }

    /// <summary>
    /// Does nothing if a run is active or input is blocked. Otherwise it sends OnClick, holds the
    /// pressed look for 0.2 seconds, releases it, and waits one frame before accepting the next
    /// run.
    /// </summary>
    internal IEnumerator RunTouch(GameObject obj)
    {
        // 多重処理防止
        if (this.isRunTouch)
        {
            yield break;
        }

        // ボタンが押下がブロックされているかどうか
        MenuContentBase content = MenuUtility.GetNowMenuContent();
        // If a menu content exists, its IsControl decides. Otherwise a StandardContentAdapter with
        // LocalControl false blocks; any other content lets the tap through.
        if (content != null)
        {
            if (!content.IsControl())
            {
                yield break;
            }
        }
        else
        {
            StandardContentAdapter stdContent = ContentManager.NowContent as StandardContentAdapter;
            if (stdContent != null && stdContent.LocalControl == false)
            {
                yield break;
            }
        }

        // 処理スタート
        this.isRunTouch = true;

        // 押された時の動作
        UIButtonScale buttonScale = obj.GetComponent<UIButtonScale>();
        UIButtonSoundEx buttonSound = obj.GetComponent<UIButtonSoundEx>();
        UIButtonColorEx buttonColorEx = obj.GetComponent<UIButtonColorEx>();
        bool calledAllOnClick = false;

        // SendMessage reaches every component on obj, including UIButtonSoundEx's OnClick. The
        // flag therefore skips the direct sound call below so the sound is not played twice.
        if (this.gameObject.collider != null)
        {
            obj.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            calledAllOnClick = true;
        }

        if (buttonScale != null)
        {
            buttonScale.OnPress(true);
        }

        if (buttonColorEx != null)
        {
            buttonColorEx.OnPress(true);
        }

        if (!calledAllOnClick && buttonSound != null)
        {
            buttonSound.OnClick();
        }

        // 押下 -> 元に戻る までの時間
        yield return new WaitForSeconds(0.2f);

        // 元に戻った時の動作
        if (buttonScale != null)
        {
            buttonScale.OnPress(false);
        }

        if (buttonColorEx != null)
        {
            buttonColorEx.OnPress(false);
        }

        // Waits one more frame before clearing the guard, so a key release in the same frame as
        // the release animation is still rejected.
        yield return 0;

        // 処理終了
        this.isRunTouch = false;
    }
}
