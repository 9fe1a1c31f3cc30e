using System.Collections;
using UnityEngine;

internal class BondPlateBase : MonoBehaviour
{
	[SerializeField]
	private GameObject groupPlate;
	[SerializeField]
	private UILabel labelBondValue;
	[SerializeField]
	private UILabel labelBondName;
	[SerializeField]
	private float countUpTime = 1.0f;

	private int npcId;
	private int bondBefore;
	private int bondAfter;
	private bool isRunEnd = true;

	/// <summary>今の絆の値を表示</summary>
	internal void Init(int npcId, int bond)
	{
		Init(npcId, bond, bond);
	}

	/// <summary>上がる前と後の絆 (Run で前から後へ数え上げる)</summary>
	internal void Init(int npcId, int bondBefore, int bondAfter)
	{
		this.npcId = npcId;
		this.bondBefore = bondBefore;
		this.bondAfter = bondAfter;
		isRunEnd = true;
		if (groupPlate != null)
		{
			groupPlate.SetActive(true);
		}
		SetDisp(bondBefore);
	}

	/// <summary>絆を持たない NPC 用に隠す</summary>
	internal void InitHide()
	{
		isRunEnd = true;
		if (groupPlate != null)
		{
			groupPlate.SetActive(false);
		}
	}

	internal void RenewVisible()
	{
		SetDisp(bondAfter);
	}

	/// <summary>表示に使う画像は持たないので、いつも読み込み済み</summary>
	internal bool IsAsyncTextureLoaded()
	{
		return true;
	}

	internal void Run()
	{
		isRunEnd = false;
		StartCoroutine(RunCountUp());
	}

	internal bool IsRunEnd()
	{
		return isRunEnd;
	}

	private IEnumerator RunCountUp()
	{
		float elapsed = 0f;
		while (elapsed < countUpTime)
		{
			elapsed += Time.deltaTime;
			float rate = countUpTime > 0f ? Mathf.Clamp01(elapsed / countUpTime) : 1f;
			SetDisp(bondBefore + (int)((bondAfter - bondBefore) * rate));
			yield return 0;
		}
		SetDisp(bondAfter);
		isRunEnd = true;
	}

	private void SetDisp(int bond)
	{
		if (labelBondValue != null)
		{
			labelBondValue.text = bond.ToString();
		}
		if (labelBondName != null)
		{
			BondData current, next;
			BondDatabase.SearchData(npcId, bond, out current, out next);
			bool isWoman = GameManager.UserData.Value != null && GameManager.UserData.Value.sex == Sex.Woman;
			labelBondName.text = current == null ? string.Empty : (isWoman ? current.name_woman : current.name_man);
		}
	}
}
