/*
 * Sets up one login-bonus cell: an item icon loaded asynchronously, a stamp sprite in one of three
 * states, and a one- or two-digit day number built from digit sprites. Each Init overload is a
 * coroutine that configures everything at once and then yields frame by frame until the icon
 * reports loaded, so a caller that waits on it gets a fully drawn cell. Clicks and tween-end
 * events go to the owning RollBook.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
class LoginBonusItemIcon : MonoBehaviour
{
	/// <summary>
	/// OFF hides the stamp, ON shows it fully opaque with its tweens and sound player disabled, and
	/// ANIME rewinds the scale and alpha tweens instead.
	/// </summary>
	internal enum STAMP {
		ON,
		OFF,
		ANIME
	};

	internal const string ALREADY_ICON_NAME		= "icon_AlreadyGet";
	internal const string EVERYDAYBONUS_ICON_NAME	= "icon_EverydayBonus";

	[SerializeField]
	ItemIconSetter itemIcon;

	[SerializeField]
	UISprite spriteStampAlreadyIcon;

	[SerializeField]
	UISprite[] spriteDays;

	[SerializeField]
	UISprite spriteStamp;

	[SerializeField]
	TweenScale spriteStampTween;

	[SerializeField]
	TweenAlpha spriteStampTweenAlpha;

	[SerializeField]
	internal RollBook target;

	internal int panelNumber {
		get;
		set;
	}

	internal IEnumerator Init(String icon, STAMP stamp, int day) {

        bool isLoadWait = false;
        gameObject.SetActive(true);
		spriteStampAlreadyIcon.gameObject.SetActive(false);

		// Null and the everyday-bonus name request no icon load, so isLoadWait stays false and the
		// final loop exits at once.
		if (icon != null && EVERYDAYBONUS_ICON_NAME != icon) {
			itemIcon.ReqSet(ItemIconSetter.Category.LoginBonus, icon, false);
            isLoadWait = true;
		}

        spriteStamp.gameObject.SetActive(stamp != STAMP.OFF);
        spriteStamp.spriteName = "uiLoginStamp";
        // Keeps the stamp drawn three depth steps above the owning RollBook.
        spriteStamp.depth = target.depth + 3;

        if (stamp != STAMP.ANIME) {
			spriteStampTween.enabled = false;
			spriteStampTweenAlpha.enabled = false;
			spriteStamp.alpha = 1f;
			
			spriteStamp.GetComponent<UISoundPlayer>().enabled = false;

		}
		else {
			spriteStampTween.Reset();
			spriteStampTweenAlpha.Reset();
		}

        // Index 0 shows the ones digit and index 1 the tens digit, which is enabled only from 10
        // up. For day 23, index 0 gets "iconNo3" and index 1 gets "iconNo2".
        if (day > 0 && EVERYDAYBONUS_ICON_NAME != icon) {
            spriteDays[0].enabled = true;
            spriteDays[0].spriteName = "iconNo" + day % 10;
            spriteDays[0].MakePixelPerfect();
            spriteDays[1].enabled = day > 9;
            spriteDays[1].spriteName = "iconNo" + day / 10;
            spriteDays[1].MakePixelPerfect();
            if (day < 10) {
                MenuUtility.SetLocalPositionX(spriteDays[0].gameObject, 0f);
            } 
            else {
                // Centres the pair by shifting each digit a quarter of the combined width less 8.
                // Widths 20 and 20 give 32, so the ones digit sits at +8 and the tens digit at -8.
                float day_width = spriteDays[0].width + spriteDays[1].width - 8;
                MenuUtility.SetLocalPositionX(spriteDays[0].gameObject, day_width / 4f);
                MenuUtility.SetLocalPositionX(spriteDays[1].gameObject, -day_width / 4f);
            }

        }
        else {
            spriteDays[0].enabled = false;
            spriteDays[1].enabled = false;
        }

        while (isLoadWait && !itemIcon.IsLoaded)
        {
            yield return 0;
        }
    }

	internal IEnumerator Init(int item_id, STAMP stamp, int day, bool dispAmount, int numberAmount) {

		// This item id hides the whole cell and ends the coroutine before any sprite or icon is
		// touched.
		if ( item_id == GlobalDefinition.PIECE_EP ) {
			gameObject.SetActive(false);
		    yield break;
		}

        bool isLoadWait = false;
        gameObject.SetActive(true);
	    spriteStampAlreadyIcon.gameObject.SetActive(false);

		if ( item_id != GlobalDefinition.PIECE_EP ) {
			itemIcon.ReqSet(item_id);
			itemIcon.RenewDispAmount(dispAmount, numberAmount);
            isLoadWait = true;
        }

        spriteStamp.gameObject.SetActive(stamp != STAMP.OFF);
        // Uses a different stamp sprite from the string-icon overload; the stamp and day handling
        // otherwise matches it.
        spriteStamp.spriteName = "uiLoginStampCampain";
        spriteStamp.depth = target.depth+3;

	    if (stamp != STAMP.ANIME) {
	        spriteStampTween.enabled = false;
	        spriteStampTweenAlpha.enabled = false;
	        spriteStamp.alpha = 1f;
			spriteStamp.GetComponent<UISoundPlayer>().enabled = false;
		}
		else {
			spriteStampTween.Reset();
			spriteStampTweenAlpha.Reset();
		}

	    if (day > 0 && item_id != GlobalDefinition.PIECE_EP ) {
            spriteDays[0].enabled = true;
            spriteDays[0].spriteName = "iconNo" + day % 10;
            spriteDays[0].MakePixelPerfect();
            spriteDays[1].enabled = day > 9;
            spriteDays[1].spriteName = "iconNo" + day / 10;
            spriteDays[1].MakePixelPerfect();
            if (day < 10) {
                MenuUtility.SetLocalPositionX(spriteDays[0].gameObject, 0f);
            } 
            else {
                float day_width = spriteDays[0].width + spriteDays[1].width - 8;
                MenuUtility.SetLocalPositionX(spriteDays[0].gameObject, day_width/4f);
                MenuUtility.SetLocalPositionX(spriteDays[1].gameObject, -day_width/4f);
            }

        }
        else {
            spriteDays[0].enabled = false;
            spriteDays[1].enabled = false;
        }

        while (isLoadWait && !itemIcon.IsLoaded)
        {
            yield return 0;
        }

	}

	private void OnClickShareItemButton()
	{
		// Passes panelNumber so the RollBook can tell which cell's share button was pressed.
		target.OnClickShareItemButton(panelNumber);
	}

	public void OnTweenFinished()
    {
		target.OnTweenFinished();
    }


}
