/*
 * Fills one ranking row with the name, level and class points as digit sprites, and class and sex
 * icons. Ranks 1–3 get their own background and hide the rank number; other ranks draw the number
 * as digits on the background picked by bg.
 */
using System;
using UnityEngine;

[Serializable]
sealed class RankingList : MonoBehaviour
{
	[SerializeField]
	private UILabel labelName;
	
	[SerializeField]
	private UISprite[] spritePoint;

	[SerializeField]
	private UISprite[] spriteRank;

	[SerializeField]
	private UISprite spriteClass;	

	[SerializeField]
	private UISprite[] spriteLevel;
	
	[SerializeField]
	private UISprite spriteFace;
	
	[SerializeField]
	private UISprite spriteBg;
	
	[SerializeField]
	private GameObject rankingobj;
	
	private static readonly string[] bgImage =
	{
		"uiRankBaseBlue",
		"uiRankBaseRed",
	};
	
	private static readonly string[] rankingImage=
	{
		"uiPanelBase1",
		"uiPanelBase2",
		"uiPanelBase3",
	};
	
	public void Start()
	{
	}

	public void OnSelect(bool selected)
	{
	}

	public void setParam(string name, int point, int ranking, Sex atribut, SchoolClass classid, int level, int bg)
	{
		labelName.text = name;
		
		setNumber2(3, level, spriteLevel, "uiLv");
		setNumber2(9, point, spritePoint, "uiCp");

		spriteClass.spriteName= "ui"+classid;
		
		spriteFace.spriteName = (atribut == Sex.Man) ? "uiMale" :"uiFemale";
		
		
		// ranking must be at least 1, because ranks 1–3 index rankingImage at ranking − 1.
		if(3>=ranking)
		{
			rankingobj.SetActive(false);
			spriteBg.spriteName = rankingImage[ranking-1];
		}
		else
		{
			rankingobj.SetActive(true);
			// Moves the rank number right as the rank gains digits.
			if (ranking<99999)
			{
				rankingobj.transform.localPosition=new Vector3(-405f,14f,0f);	
			}
			else if(ranking<999999)
			{
				rankingobj.transform.localPosition=new Vector3(-375f,14f,0f);
			}
			else
			{
				rankingobj.transform.localPosition=new Vector3(-345f,14f,0f);
			}
			
			setNumber1(8, ranking, spriteRank, "uiRank");
			spriteBg.spriteName = bgImage[bg];
		}
	}	
	
	
	
	/// <summary>
	/// Right-aligns val in kt slots, one per place value, hiding leading zeros. Example: kt 8 and
	/// 1234 hide slots 0–3 and show 1, 2, 3, 4 in slots 4–7; a value of 0 shows only the last slot.
	/// </summary>
	private void setNumber1(int kt, int val, UISprite[] wk, string img)
	{
		int i;
		int kumi = 1;
		kt--;

		for(i=0; i<kt; i++)
		{
			wk[i].gameObject.SetActive(false);
			kumi *= 10;
		}
		bool	iskt = false;	// すでに桁を数え終わっていたら []
		for(i=0; i<kt; i++)
		{
			int ii = val / kumi;
			if(iskt || 0<ii)
			{
				iskt = true;
				wk[i].spriteName = ""+img + ii;
				wk[i].gameObject.SetActive(iskt);
			}
			val %= kumi;
			kumi /= 10;
		}
		wk[kt].spriteName = ""+img + val;
		wk[kt].gameObject.SetActive(true);
	}
	
	
	
	/// <summary>
	/// Left-aligns val: digits after the leading zeros fill slots from 0 upward. Example: kt 3 and
	/// 45 show 4 in slot 0, 5 in slot 1, and hide slot 2.
	/// </summary>
	private void setNumber2(int kt, int val, UISprite[] wk, string img)
	{
		int i;
		int kumi = 1;
		int ktw  = 0;
		kt--;
		
		for(i=0; i<kt; i++)
		{
			wk[i].gameObject.SetActive(false);
			kumi *= 10;
		}
		wk[kt].gameObject.SetActive(false);
		
		bool	iskt = false;	// すでに桁を数え終わっていたら []
		for(i=0; i<kt; i++)
		{
			int ii = val / kumi;
			if(iskt || 0<ii)
			{
				iskt = true;
				wk[ktw].spriteName = ""+img + ii;
				wk[ktw].gameObject.SetActive(iskt);
				ktw++;
			}
			val %= kumi;
			kumi /= 10;
		}
		wk[ktw].spriteName = ""+img + val;
		wk[ktw].gameObject.SetActive(true);
	}
}
