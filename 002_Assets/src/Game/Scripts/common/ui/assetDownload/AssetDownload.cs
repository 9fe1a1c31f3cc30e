/*
 * Shows a download screen that pages through image-and-dialog pairs while a slider and percent
 * label show progress. SetSequenceData and OnClickNext only move the index and raise two flags,
 * and Update then applies the current entry's sprite and text and sets the gauge from the position
 * in the sequence. Start must run before SetSequenceData, because Start replaces the array with an
 * empty one and resets the index to -1.
 */
using UnityEngine;

public class AssetDownload : MonoBehaviour
{
	public class SequenceData
	{
		public string image;
		public string dialog;

		public SequenceData (string i, string d)
		{
			this.image = i;
			this.dialog = d;
		}
	}

	public UISprite imageFrame;
	public UIImageButton imageButton;
	public UILabel textLabel;
	public UIImageButton nextButton;
	public UISlider downloadGauge;
	public UILabel downloadLabel;

	private int sequenceIndex;
	private int numSequenceData;

	public SequenceData[] sequenceDataArray;

	private bool needImageUpdate;
	private bool needTextUpdate;
	private bool loopSequence;
	
	private void Start ()
	{
		sequenceDataArray = new SequenceData[0];
		numSequenceData = sequenceDataArray.Length;
		sequenceIndex = -1;
		needImageUpdate = false;
		needTextUpdate = false;
		EventDelegate.Add (downloadGauge.onChange, UpdateGaugeDelegate);
	}

	private void Update ()
	{
		if (needImageUpdate) {
			string spriteName = sequenceDataArray [sequenceIndex].image;

			UpdateImage (spriteName);
			needImageUpdate = false;

			// Progress comes from the position in the sequence: index 1 of 4 gives (1+1)/4 = 0.5,
			// so the gauge shows 0.5 and the label 50%.
			float val1 = (float)(sequenceIndex + 1);
			float val2 = (float)numSequenceData;
			float val3 = val1 / val2;
			float val4 = val3 * 100;
			int val5 = (int)val4;

			UpdateGauge (val3);
			UpdateGaugeLabel (val5);
		}
		if (needTextUpdate) {
			string text = sequenceDataArray [sequenceIndex].dialog;

			UpdateText (text);
			needTextUpdate = false;
		}
	}

	public void SetSequenceData ( SequenceData[] sequenceData )
	{
		sequenceDataArray = sequenceData;
		numSequenceData = sequenceDataArray.Length;
		sequenceIndex = 0;
		needImageUpdate = true;
		needTextUpdate = true;
	}

	public void UpdateImage ( string spriteName )
	{
		// A null name leaves every sprite unchanged, and all four button states get the same
		// sprite so hovering or pressing does not swap the image.
		if ( spriteName != null ) {
			imageButton.target.spriteName = spriteName;
			imageButton.normalSprite = spriteName;
			imageButton.hoverSprite = spriteName;
			imageButton.pressedSprite = spriteName;
			imageButton.disabledSprite = spriteName;
		}
	}

	public void UpdateText ( string text )
	{
		if ( text != null ) {
			textLabel.text = text;
		}

	}

	public void UpdateGaugeDelegate ()
	{
		float val = downloadGauge.value;
		// The cast truncates, so 0.999 shows as 99%.
		float temp = val * 100;;
		int percentComplete = (int)temp;
		UpdateGaugeLabel (percentComplete);
	}

	public void UpdateGauge (float value)
	{
		if (value < 0)
			value = 0;
		if (value > 1)
			value = 1;
		
		downloadGauge.value = value;
		downloadGauge.ForceUpdate ();
		Debug.Log ("Gage Value" + downloadGauge.value);
	}


	public void UpdateGaugeLabel (int percentComplete)
	{
		if (percentComplete < 0)
			percentComplete = 0;
		if (percentComplete > 100)
			percentComplete = 100;
		
		downloadLabel.text = percentComplete.ToString () + "%";
	}

	public void OnClickNext (GameObject obj)
	{
		// With looping on, the last entry resets the index to -1 so the increment below lands on
		// 0; without looping, clicks at the end change nothing.
		if (loopSequence) {
			if (sequenceIndex == (numSequenceData - 1))
				sequenceIndex = -1;

		}

		if ((sequenceIndex + 1) < numSequenceData) {
			sequenceIndex++;
			needImageUpdate = true;
			needTextUpdate = true;
		}
	}


}
