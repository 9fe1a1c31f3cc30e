/*
 * Forwards a click to a configured GameObject by SendMessage, naming the method in clickFunc and
 * passing this component as the argument. If no target is set, the click is ignored.
 */
using UnityEngine;

public class SimpleOnClickCall : MonoBehaviour
{
	[SerializeField]
	protected GameObject clickTarget;

	[SerializeField]
	protected string clickFunc;

	public GameObject ClickTarget
	{
		get
		{
			return this.clickTarget;
		}
		set
		{
			this.clickTarget = value;
		}
	}

	public string ClickFunc
	{
		get
		{
			return this.clickFunc;
		}
		set
		{
			this.clickFunc = value;
		}
	}

	public void OnClick()
	{
		if (null == this.clickTarget)
		{
			return;
		}
		this.clickTarget.SendMessage(this.clickFunc, this);
	}
}
