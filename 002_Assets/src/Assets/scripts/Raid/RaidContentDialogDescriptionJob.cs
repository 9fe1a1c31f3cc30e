/*
 * Fills a five-slot job description dialog in one of two modes, then runs its show, confirm and
 * hide sequence. Init must run first: it takes row 0 or 1 of the three key tables from the
 * DispMode value and columns 0 to 4 for Knight, WhiteMage, BlackMage, Berserker and MagicKnight in
 * slot order, and leaves the tween object inactive. RunDisp then plays the slide-in, waits until
 * OnClickButtonOk sets isOk, and plays the slide-out. Every display request and end check is
 * forwarded to the MenuTween through the IMenuDisp methods.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class RaidContentDialogDescriptionJob : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// The enum value is also the first index into nameKey, noticeKey and descriptionKey, so Job
	/// must stay 0 and JobAbility 1. Only those two may be passed to Init, because Max (2) is past
	/// the tables' two rows and indexing with it throws.
	/// </summary>
	internal enum DispMode
	{
		Job,
		JobAbility,
		Max
	}

	/// <summary>
	/// Plays the slide-in and slide-out; every ReqDisp, IsDispInEnd and IsDispOutEnd call forwards
	/// to it, and Init deactivates its GameObject.
	/// </summary>
	[SerializeField]
	private MenuTween tween;

	[SerializeField]
	private UISprite spriteTitle;

	/// <summary>
	/// Each numbered group of icon, name, notice and description is one slot, filled from the
	/// key-table column one below its number.
	/// </summary>
	[SerializeField]
	private UISprite spriteJobIcon1;

	[SerializeField]
	private UILabel labelJobName1;

	/// <summary>
	/// Notice labels may be left unassigned in the inspector; Init checks each one for null before
	/// writing to it.
	/// </summary>
	[SerializeField]
	private UILabel labelJobNotice1;

	[SerializeField]
	private UILabel labelJobDescription1;

	[SerializeField]
	private UISprite spriteJobIcon2;

	[SerializeField]
	private UILabel labelJobName2;

	[SerializeField]
	private UILabel labelJobNotice2;

	[SerializeField]
	private UILabel labelJobDescription2;

	[SerializeField]
	private UISprite spriteJobIcon3;

	[SerializeField]
	private UILabel labelJobName3;

	[SerializeField]
	private UILabel labelJobNotice3;

	[SerializeField]
	private UILabel labelJobDescription3;

	[SerializeField]
	private UISprite spriteJobIcon4;

	[SerializeField]
	private UILabel labelJobName4;

	[SerializeField]
	private UILabel labelJobNotice4;

	[SerializeField]
	private UILabel labelJobDescription4;

	[SerializeField]
	private UISprite spriteJobIcon5;

	[SerializeField]
	private UILabel labelJobName5;

	[SerializeField]
	private UILabel labelJobNotice5;

	[SerializeField]
	private UILabel labelJobDescription5;

	/// <summary>
	/// Set only by OnClickButtonOk; RunDisp clears it on entry and waits for it before requesting
	/// the slide-out.
	/// </summary>
	private bool isOk;

	/// <summary>
	/// Rows are DispMode values and columns the five jobs in slot order; each entry is a text
	/// database key passed to MenuUtility.GetText.
	/// </summary>
	private string[,] nameKey = new string[2, 5]
	{
		{
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NAME_KNIGHT",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NAME_WHITEMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NAME_BLACKMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NAME_BERSERKER",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NAME_MAGIC_KNIGHT"
		},
		{
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NAME_KNIGHT",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NAME_WHITEMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NAME_BLACKMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NAME_BERSERKER",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NAME_MAGIC_KNIGHT"
		}
	};

	/// <summary>
	/// Unlike names and descriptions, a notice key may be absent from the text database; Init then
	/// blanks the label instead of looking it up.
	/// </summary>
	private string[,] noticeKey = new string[2, 5]
	{
		{
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NOTICE_KNIGHT",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NOTICE_WHITEMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NOTICE_BLACKMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NOTICE_BERSERKER",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_NOTICE_MAGIC_KNIGHT"
		},
		{
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NOTICE_KNIGHT",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NOTICE_WHITEMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NOTICE_BLACKMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NOTICE_BERSERKER",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_NOTICE_MAGIC_KNIGHT"
		}
	};

	private string[,] descriptionKey = new string[2, 5]
	{
		{
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_KNIGHT",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_WHITEMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_BLACKMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_BERSERKER",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_MAGIC_KNIGHT"
		},
		{
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_KNIGHT",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_WHITEMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_BLACKMAGE",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_BERSERKER",
			"C_TUTORIAL_RAID_DESCRIPTION_JOB_ABILITY_MAGIC_KNIGHT"
		}
	};

	/// <summary>
	/// Always reports false; the dialog's end is signalled by the RunDisp coroutine finishing.
	/// </summary>
	internal bool IsEnd()
	{
		return false;
	}

	internal void Init(DispMode dispMode)
	{
		_Log.W("RaidContentDialogDescriptionJob.Init() S");
		isOk = false;
		// True only in Job mode; it picks the title sprite, while the key tables are indexed by
		// the mode value itself.
		bool flag = dispMode == DispMode.Job;
		Job job = Job.Knight;
		Job job2 = Job.WhiteMage;
		Job job3 = Job.BlackMage;
		Job job4 = Job.Berserker;
		Job job5 = Job.MagicKnight;
		string text = "TitleJobDescription";
		if (!flag)
		{
			text = "TitleJobabilityDescription";
		}
		MenuUtility.ChangeSpriteTexture(spriteTitle, text);
		string jobIconName = MenuUtility.GetJobIconName(job);
		// The "L" suffix selects a different sprite name from the plain job icon name that other
		// raid widgets use.
		jobIconName += "L";
		MenuUtility.ChangeSpriteTexture(spriteJobIcon1, jobIconName);
		// jobIconName is reused from here on to hold each looked-up text, not only icon names.
		jobIconName = MenuUtility.GetText(nameKey[(int)dispMode, 0]);
		labelJobName1.text = jobIconName;
		if (labelJobNotice1 != null)
		{
			string text2 = noticeKey[(int)dispMode, 0];
			if (Database<TextDatabase, TextData>.ContainsId(text2))
			{
				jobIconName = MenuUtility.GetText(text2);
				labelJobNotice1.text = jobIconName;
			}
			else
			{
				labelJobNotice1.text = string.Empty;
			}
		}
		jobIconName = MenuUtility.GetText(descriptionKey[(int)dispMode, 0]);
		labelJobDescription1.text = jobIconName;
		// Slots 2 to 5 repeat slot 1's steps with column indexes 1 to 4, so any change to how one
		// slot is filled must be copied to all five.
		int num = 1;
		jobIconName = MenuUtility.GetJobIconName(job2);
		jobIconName += "L";
		MenuUtility.ChangeSpriteTexture(spriteJobIcon2, jobIconName);
		jobIconName = MenuUtility.GetText(nameKey[(int)dispMode, num]);
		labelJobName2.text = jobIconName;
		if (labelJobNotice2 != null)
		{
			string text2 = noticeKey[(int)dispMode, num];
			if (Database<TextDatabase, TextData>.ContainsId(text2))
			{
				jobIconName = MenuUtility.GetText(text2);
				labelJobNotice2.text = jobIconName;
			}
			else
			{
				labelJobNotice2.text = string.Empty;
			}
		}
		jobIconName = MenuUtility.GetText(descriptionKey[(int)dispMode, num]);
		labelJobDescription2.text = jobIconName;
		int num2 = 2;
		jobIconName = MenuUtility.GetJobIconName(job3);
		jobIconName += "L";
		MenuUtility.ChangeSpriteTexture(spriteJobIcon3, jobIconName);
		jobIconName = MenuUtility.GetText(nameKey[(int)dispMode, num2]);
		labelJobName3.text = jobIconName;
		if (labelJobNotice3 != null)
		{
			string text2 = noticeKey[(int)dispMode, num2];
			if (Database<TextDatabase, TextData>.ContainsId(text2))
			{
				jobIconName = MenuUtility.GetText(text2);
				labelJobNotice3.text = jobIconName;
			}
			else
			{
				labelJobNotice3.text = string.Empty;
			}
		}
		jobIconName = MenuUtility.GetText(descriptionKey[(int)dispMode, num2]);
		labelJobDescription3.text = jobIconName;
		int num3 = 3;
		jobIconName = MenuUtility.GetJobIconName(job4);
		jobIconName += "L";
		MenuUtility.ChangeSpriteTexture(spriteJobIcon4, jobIconName);
		jobIconName = MenuUtility.GetText(nameKey[(int)dispMode, num3]);
		labelJobName4.text = jobIconName;
		if (labelJobNotice4 != null)
		{
			string text2 = noticeKey[(int)dispMode, num3];
			if (Database<TextDatabase, TextData>.ContainsId(text2))
			{
				jobIconName = MenuUtility.GetText(text2);
				labelJobNotice4.text = jobIconName;
			}
			else
			{
				labelJobNotice4.text = string.Empty;
			}
		}
		jobIconName = MenuUtility.GetText(descriptionKey[(int)dispMode, num3]);
		labelJobDescription4.text = jobIconName;
		int num4 = 4;
		jobIconName = MenuUtility.GetJobIconName(job5);
		jobIconName += "L";
		MenuUtility.ChangeSpriteTexture(spriteJobIcon5, jobIconName);
		jobIconName = MenuUtility.GetText(nameKey[(int)dispMode, num4]);
		labelJobName5.text = jobIconName;
		if (labelJobNotice5 != null)
		{
			string text2 = noticeKey[(int)dispMode, num4];
			if (Database<TextDatabase, TextData>.ContainsId(text2))
			{
				jobIconName = MenuUtility.GetText(text2);
				labelJobNotice5.text = jobIconName;
			}
			else
			{
				labelJobNotice5.text = string.Empty;
			}
		}
		jobIconName = MenuUtility.GetText(descriptionKey[(int)dispMode, num4]);
		labelJobDescription5.text = jobIconName;
		((Component)tween).gameObject.SetActive(false);
		_Log.W("RaidContentDialogDescriptionJob.Init() E");
	}

	/// <summary>
	/// Coroutine covering the whole modal lifetime, and it expects Init to have run. Each wait loop
	/// yields once per frame.
	/// </summary>
	internal IEnumerator RunDisp()
	{
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		// Menu control is off while the slide-in plays and comes back on only after IsDispInEnd
		// reports true.
		menuContent.SetControl(false);
		// Clearing isOk here means a click left over from an earlier showing cannot skip the wait
		// below.
		isOk = false;
		ReqDispIn();
		while (!IsDispInEnd())
		{
			yield return 0;
		}
		menuContent.SetControl(true);
		while (!isOk)
		{
			yield return 0;
		}
		menuContent.RetControl();
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		menuContent.RetControl();
	}

	public void ReqDispIn()
	{
		ReqDisp(true);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(false);
	}

	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}

	/// <summary>
	/// Every other display overload ends here; those without a delay pass 0.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd()
	{
		return tween.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return tween.IsDispOutEnd();
	}

	/// <summary>
	/// RunDisp sees this on its next frame and moves on to the slide-out.
	/// </summary>
	internal void OnClickButtonOk()
	{
		isOk = true;
	}
}
