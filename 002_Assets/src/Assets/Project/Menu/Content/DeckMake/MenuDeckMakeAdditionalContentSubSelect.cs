/*
 * Lists every deck for selection in the deck-making menu and handles renaming. RunInit builds one
 * record per deck, highlights the record whose id matches the current deck and remembers that id.
 * Clicks move the highlight and update additionalContent.CurrentDeckId, and RunEnd saves the
 * current deck only if the highlighted deck differs from the one at start. Renaming uses a name
 * dialog and an alert dialog shown with tweens. OK writes the new name locally, saves it, and
 * restores the old name if the save reports an error.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal class DeckMakeAdditionalContentSubSelect : MenuContentSubBase
{
	public DeckMakeAdditionalContentSubSelect()
	{
	}

	[SerializeField]
	private DeckMakeAdditionalContent additionalContent;

	[SerializeField]
	private GameObject iconsRoot;

	[SerializeField]
	private MenuTween tweenDeckNameDialog;

	[SerializeField]
	private InputTextBox textBox;

	[SerializeField]
	private MenuTween tweenDeckNameAlertDialog;

	/// <summary>
	/// Current deck id at init, compared in RunEnd so an unchanged selection triggers no save.
	/// </summary>
	private int deckIdInit;

	/// <summary>
	/// Highlighted record; RunEnd and OnClickDeckSelectItem dereference it, so RunInit must have
	/// found a deck whose id matches the current one.
	/// </summary>
	private DeckMakeRecordStyle selectRecord;

	/// <summary>
	/// Record being renamed; set when the name dialog opens and read on OK.
	/// </summary>
	private DeckMakeRecordStyle changeDeckNameDeckRecord;

	internal override IEnumerator RunInit()
	{
		yield return base.StartCoroutine(base.RunInit());
		iconsRoot.SetActive(false);
		deckIdInit = DeckData.GetCurrentDeckId();
		Rect rectClip = new Rect(0f, 66f, 812f, GlobalDefinition.BaseScreenHeight - 66f);
		Rect rectScrollBar = new Rect(328f, -90f, 11f, GlobalDefinition.BaseScreenHeight - 86f - 154f);
		yield return base.StartCoroutine(base.RunRecordListInit(base.gameObject, additionalContent.atlas, 180f, rectClip, rectScrollBar, 1));
		yield return 0;
		// The list is emptied before it is filled, so a repeated init does not duplicate records.
		recordListOutside.RemoveRecordAll();
		int currentDeckId = DeckData.GetCurrentDeckId();
		foreach (DeckData deckData in GameManager.Decks.Value)
		{
			DeckMakeRecordStyle record = null;
			// Create hands the record over through the callback, so record stays null until this
			// coroutine completes.
			yield return this.additionalContent.StartCoroutine(DeckMakeRecordStyle.Create(this.additionalContent, this.recordListOutside.gameObject, delegate(DeckMakeRecordStyle _style)
			{
				record = _style;
			}));
			yield return base.StartCoroutine(record.RunInit(deckData, base.gameObject));
			GameObject gameObject = record.gameObject;
			// Appends the deck id in two digits; for example, deck 7 gives " 07".
			gameObject.name += string.Format(" {0:00}", deckData.deck_id);
			this.recordListOutside.AddRecord(record.gameObject);
			if (deckData.deck_id == currentDeckId)
			{
				this.selectRecord = record;
				this.selectRecord.SetSelecting(true);
			}
		}
		yield return 0;
		this.textBox.Init(InputTextBox.InputType.StyleName);
		this.textBox.SetText(string.Empty);
		this.tweenDeckNameDialog.gameObject.SetActive(false);
		this.tweenDeckNameAlertDialog.gameObject.SetActive(false);
		yield break;
	}

	internal override IEnumerator RunEnd()
	{
		// An empty highlighted deck is never saved as current.
		if (!this.selectRecord.IsEmpty())
		{
			int nowDeckId = this.selectRecord.DeckId;
			if (nowDeckId != this.deckIdInit)
			{
				yield return this.StartCoroutine(this.additionalContent.RunSaveCurrentDeck(nowDeckId));
			}
		}
		yield return base.StartCoroutine(base.RunEnd());
		yield break;
	}

	public override void ReqDispIn()
	{
		this.ReqDisp(true);
	}

	public override void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public override void ReqDispOut()
	{
		this.ReqDisp(false);
	}

	public override void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public override void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);
	}

	internal IEnumerator OnClickDeckSelectItem(DeckMakeRecordStyle record)
	{
		// Clicking the record that is already highlighted does nothing.
		if (this.selectRecord != record)
		{
			this.selectRecord.SetSelecting(false);
			this.selectRecord = record;
			this.selectRecord.SetSelecting(true);
			this.additionalContent.CurrentDeckId = record.DeckId;
			// Cost-over is checked first; only a deck that is not cost-over but empty is handed to
			// OnRightMenuButtonDeck.
			if (record.IsCostOver())
			{
				yield return base.StartCoroutine(this.additionalContent.RunDispCostOverDialog());
			}
			else if (record.IsEmpty())
			{
				yield return this.additionalContent.StartCoroutine(this.additionalContent.OnRightMenuButtonDeck());
			}
		}
		yield break;
	}

	internal IEnumerator OnClickDeckNameChangeButton(DeckMakeRecordStyle record)
	{
		this.content.SetControl(false);
		this.changeDeckNameDeckRecord = record;
		// The text box is prefilled with the current name.
		this.textBox.SetText(record.DeckName);
		this.tweenDeckNameDialog.ReqDispIn();
		while (!this.tweenDeckNameDialog.IsDispInEnd())
		{
			yield return 0;
		}
		this.content.RetControl();
		yield break;
	}

	internal IEnumerator OnClickDeckNameChangeCancelButton()
	{
		this.content.SetControl(false);
		this.tweenDeckNameDialog.ReqDispOut();
		while (!this.tweenDeckNameDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		this.content.RetControl();
		yield break;
	}

	internal IEnumerator OnClickDeckNameChangeOkButton()
	{
		this.content.SetControl(false);
		string inputName = this.textBox.GetText();
		// Empty input shows the alert and leaves the name dialog open; the alert button closes
		// only the alert.
		if (string.IsNullOrEmpty(inputName))
		{
			this.tweenDeckNameAlertDialog.ReqDispIn();
			while (!this.tweenDeckNameAlertDialog.IsDispInEnd())
			{
				yield return 0;
			}
		}
		else
		{
			// Old name kept for rollback if the save fails.
			string styleNameBak = this.changeDeckNameDeckRecord.DeckName;
			DeckData deckData = GameManager.Decks.GetListItemAtType(this.changeDeckNameDeckRecord.DeckId);
			// An unchanged name skips the save, but the dialog still closes.
			if (deckData.name != inputName)
			{
				deckData.name = inputName;
				GameManager.Decks.UpdateListItem(deckData);
				this.changeDeckNameDeckRecord.SetDeckName(inputName);
				// Data, list and label are updated before the save; on error the callback reverts
				// all three. For example, renaming "A" to "B" with a failed save restores "A".
				yield return this.StartCoroutine(this.additionalContent.RunDeckSave(deckData, true, delegate(bool _isError)
				{
					if (_isError)
					{
						deckData.name = styleNameBak;
						GameManager.Decks.UpdateListItem(deckData);
						this.changeDeckNameDeckRecord.SetDeckName(styleNameBak);
					}
				}));
			}
			this.tweenDeckNameDialog.ReqDispOut();
			while (!this.tweenDeckNameDialog.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		this.content.RetControl();
		yield break;
	}

	internal IEnumerator OnClickDeckNameChangeAlertButton()
	{
		this.content.SetControl(false);
		this.tweenDeckNameAlertDialog.ReqDispOut();
		while (!this.tweenDeckNameAlertDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		this.content.RetControl();
		yield break;
	}

	/// <summary>
	/// Opens the keyboard when a tween reports it has finished showing, and again when the box is
	/// tapped.
	/// </summary>
	internal void OnMenuTweenEndIn()
	{
		this.textBox.OpenKeyboard();
	}

	internal void OnClickBox()
	{
		this.textBox.OpenKeyboard();
	}
}
