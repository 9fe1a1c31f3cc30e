/*
 * Base for menu list rows. It holds the object that receives click messages and an optional link
 * to the owning RecordList. Subclasses call Init to set the click target. ReqDeleteFromList asks
 * the owning list to remove this row and returns false, doing nothing, when no list was assigned.
 * SetTouch forwards to a MenuButtonSetterSimple on the same object when there is one.
 */
using System;
using UnityEngine;

[Serializable]
internal class MenuRecordBase : MonoBehaviour
{
    internal UnityEngine.GameObject ClickEventTarget
    {
        get { return clickEventTarget; }
        set { clickEventTarget = value; }
    }

    protected UnityEngine.GameObject clickEventTarget;

    internal RecordList RecordList
    {
        get { return recordList; }
        set { recordList = value; }
    }

    private RecordList recordList;

    internal virtual void Init(UnityEngine.GameObject clickEventTarget)
    {
        this.clickEventTarget = clickEventTarget;
    }

    internal bool ReqDeleteFromList()
    {
        var rt = false;
        if (recordList != null)
        {
            recordList.ReqRemoveRecord(this);
            rt = true;
        }

        return (rt);
    }


    internal void SetTouch(bool blTouch)
    {
        var mbs = base.gameObject.GetComponent<MenuButtonSetterSimple>();
        if (mbs != null)
        {
            mbs.SetTouch(blTouch);
        }
    }
}
