/*
 * Moves a UI joystick knob by accumulated drag, clamped to a maximum radius around its resting
 * local position, and sends click and double-click callbacks through SendMessage. A press
 * recenters the knob and starts a gesture. OnDrag then adds up deltas, exposes DragRate in 0..1
 * and Dir, and fires dragStartDelegater on the first effective drag. Release recenters the knob,
 * blocks further drags and fires dragEndDelegater. A click that follows a drag is swallowed once.
 * Input is accepted only while isCtrl is true, and setting isCtrl also enables or disables the
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Callback
{
	public GameObject obj;
	public string method;
	public Object data;
	public Callback(GameObject obj, string method, Object data = null)
	{
		this.obj = obj;
		this.method = method;
		this.data = data;
	}

	/// <summary>
	/// Does nothing when obj is null or destroyed. Unity objects test false once destroyed, so a
	/// destroyed data object falls back to sending the message with no argument.
	/// </summary>
	public void Call()
	{
		if (!obj)
		{
			return;
		}
		if (!data)
		{
			obj.SendMessage(method);
		}
		else
		{
			obj.SendMessage(method, data);
		}
	}
}

[System.Serializable]
public class JoystickButton : MonoBehaviour
{

	[Impl][SerializeField]
	protected UISprite mBaseSprite;
	internal UISprite baseSprite { get { return mBaseSprite; } }

	[SerializeField]
    protected float dragLengthMax = 60.0f;
    [SerializeField]
    protected float unfilledSpace = 20;
    [SerializeField]
    protected float dragRate;
    public float DragRate {  get { return dragRate; } }

	protected Vector2 drag;
    public Vector2 Dir {  get { return drag.normalized; } }
	protected Vector3 defPos;

	protected List<Callback> clickCallList;
	protected List<Callback> doubleClickCallList;

	protected bool dragFlag;
    protected bool forceDragEndFlag;

	public System.Action dragStartDelegater;
	public System.Action dragEndDelegater;

	[SerializeField]
	protected UIImageButton uiImageButton;


	public void AddClickCall (Callback call)
	{
		if (clickCallList == null)
		{
			clickCallList = new List<Callback> ();
		}
		// A callback without data gets this button as its argument, so receivers can tell which
		// joystick was clicked.
		if (call.data == null)
		{
			call.data = this;
		}
		clickCallList.Add (call);
	}
	/// <summary>
	/// Removes only the first callback that targets obj. The list drops to null once it is empty,
	/// so OnClick returns early.
	/// </summary>
	public void RemoveClickCall (GameObject obj)
	{
		for (int i = 0; i < clickCallList.Count; i++)
		{
			if (clickCallList[i].obj == obj)
			{
				clickCallList.RemoveAt (i);
				break;
			}
		}
		if (clickCallList.Count == 0)
		{
			clickCallList = null;
		}
	}

	public void AddDoubleClickCall (Callback call)
	{
		if (doubleClickCallList == null)
		{
			doubleClickCallList = new List<Callback> ();
		}
		if (call.data == null)
		{
			call.data = this;
		}
		doubleClickCallList.Add (call);
	}
	public void RemoveDoubleCall (GameObject obj)
	{
		for (int i = 0; i < doubleClickCallList.Count; i++)
		{
			if (doubleClickCallList[i].obj == obj)
			{
				doubleClickCallList.RemoveAt (i);
				break;
			}
		}
		if (doubleClickCallList.Count == 0)
		{
			doubleClickCallList = null;
		}
	}
	//Unity Method	=====================================================
	protected virtual void Awake ()
	{
		Debug.Log (EvlatroContent.DEBUG_LOG_HEADER + "JoyStickButton Awake");
		// The resting position is captured once here. Every recenter and the drag offset are
		// measured from it.
		defPos = this.transform.localPosition;
		dragRate = 0f;
		drag = Vector2.zero;

	}

	//isCtrl	ONによって触れるようにする

	//押したとき
	protected virtual void OnPress (bool isPress)
	{
		if (this.enabled == false || !mIsCtrl)
		{
			return;
		}
		// Both press and release snap the knob back and clear drag, so each gesture starts from
		// zero.
		this.transform.localPosition = defPos;
		dragRate = 0f;
		drag = Vector2.zero;
        if (isPress){
            dragFlag = false;
            forceDragEndFlag = false;

        }else
        {
            // Set on release so that drag events arriving afterwards are ignored until the next
            // press clears it.
            forceDragEndFlag = true;
			if(dragEndDelegater != null)
			{
            	dragEndDelegater ();
			}
        }
	}

	//ドラッグしたとき
	internal void OnDrag (Vector2 delta)
	{
        if (this.enabled == false || !mIsCtrl || forceDragEndFlag)
		{
			return;
		}
        dragFlag = true;
        // dragRate stays zero until a non-zero drag occurs in this gesture, so the start delegate
        // fires only on drags before the knob has moved.
        if(dragRate == 0f && dragStartDelegater != null){
            dragStartDelegater();
        }
		drag += delta;
		Vector2 v0 = new Vector2 (defPos.x, defPos.y);
		float len = drag.magnitude;

        Vector2 v1;
        // Example with dragLengthMax 60: an accumulated drag of (30,40) has length 50, giving a
        // rate of 50/60 ≈ 0.83. A drag of (60,80) has length 100, so it is scaled back to (36,48)
        // and the rate is 1.
        if (len < dragLengthMax)
        {
            dragRate = len / dragLengthMax;
        }else
        {
            dragRate = 1f;
            drag = drag.normalized * dragLengthMax;

        }
        
        v1 = v0 + drag;
		

		this.transform.localPosition = new Vector3 (v1.x, v1.y, defPos.z);

	}

	internal void OnClick ()
	{
        if (this.enabled == false || clickCallList == null || !mIsCtrl)
		{
			return;
		}
		// A drag since the last press turns this click into a no-op and clears the flag, so a
		// drag-and-release does not also count as a click.
		if (dragFlag)
		{
			dragFlag = false;
			return;
		}
		Debug.Log ("OnClick");
		clickCallList.ForEach ((Callback obj) =>
		{
			obj.Call ();
		});
	}

	internal void OnDoubleClick ()
	{
        if (this.enabled == false || doubleClickCallList == null || !mIsCtrl)
		{
			return;
		}
		if (dragFlag)
		{
			dragFlag = false;
			return;
		}
		doubleClickCallList.ForEach ((Callback obj) =>
		{
			obj.Call ();
		});
	}

	internal virtual bool isCtrl
	{
		get
		{
			return mIsCtrl;
		}
		set
		{
			EvlatroContent.Log("JoystickButton.IsCtrl = " + value);
			if (this == null)
			{
				if(GlobalDefinition.isDebug)
				{
					var screenObj = GameObject.Find("DebugScreen");
					if(screenObj != null && screenObj.GetComponent<EvlatroDebugScreen>() != null)
					{
						screenObj.GetComponent<EvlatroDebugScreen>().AddLog("FAITAL ERROR JoystickButton is null accec\n");
					}
				}
				Debug.LogError("FAITAL ERROR JoystickButton is null accec");
			}
			mIsCtrl = value;
			// Control and the component's enabled state change together. Turning control off also
			// zeroes the drag and recenters the knob.
			this.enabled = mIsCtrl;
			if (mIsCtrl == false)
			{
                dragRate = 0f;
                drag = Vector2.zero;
				this.transform.localPosition = defPos;
			}
		}
	}

	private bool mIsCtrl;


}
