/*
 * Final step of character creation: MoveIn moves the avatar to the Check anchor, plays a voice
 * line chosen by sex and voice type, and waits until the avatar is no longer updating. OnEndMoveIn
 * then plays the End motion and starts a timer that Update advances; after two seconds a black
 * sprite fades in over half a second and NextStep is called. Navigation is disabled, and
 * PreloadSound caches every listed voice line beforehand.
 */
using UnityEngine;
using System.Collections;

internal class CharacterMakeContentEnd : CharacterMakeContentStepBase 
{

	private bool _isAction;
	private float _elapsedTime;
	private bool _isFadeEnd;
   
    /// <summary>
    /// Index i holds the line for voice type i + 1, the same pairing PreloadSound uses.
    /// </summary>
    private readonly string[] man_voice = 
    {
        "PC__BATTLE_COMPANION_MISSION_START_HARD_01",
        "PC__BATTLE_COMPANION_MISSION_START_EASY_02",
        "PC_BATTLE_SPECIALMOVE_1"
    };
    
    private readonly string[] woman_voice = 
    {
        "PC_BATTLE_MISSION_START_NORMAL",
        "PC_BATTLE_MISSION_START_EASY",
        "PC_BATTLE_MISSION_START_EASY"
    };
	
	private void Awake()
	{
		_isAction = false;
	}

	private void Update()
	{
		if (_isAction)
		{
			// Sound updates run each frame until two seconds have passed; then the fade starts and
			// _isAction is cleared so it starts only once. Example: NextStep follows about 2.5
			// seconds after OnEndMoveIn.
			_elapsedTime += Time.deltaTime;

			if (_elapsedTime >= 2f)
			{
					StartCoroutine(ToNextStep());
					_isAction = false;
			}
			else
			{
			   ActionSoundUpdate();
			}
		}
	}

	//フェード管理のみトゥイン処理を使用
	private IEnumerator ToNextStep()
	{
		
		FadeStart();
		// Skips a frame before polling the flag set by OnFadeEnd.
		yield return null;
		while (!_isFadeEnd)
		{
			yield return null;
		}
		NextStep();
	}
	
	internal override IEnumerator MoveIn()
	{
		MoveAvater("Check");		

		CharacterMakeInfo info = rootContent.charaInfo;
		// Voice types start at 1, so type 2 plays entry 1; a value of zero or below falls back to
		// the first entry.
		int voice_index = info.voice - 1;
		if (voice_index < 0) voice_index = 0;
        if (rootContent.charaInfo.sex == Sex.Man)
        {
            Debug.Log("type=" + info.voice + " " + man_voice[voice_index]);
            SoundUtility.PlayPcVoice(man_voice[voice_index], Sex.Man, info.voice);
        }
        else
        {
            Debug.Log("type=" + info.voice + " " + woman_voice[voice_index]);
            SoundUtility.PlayPcVoice(woman_voice[voice_index], Sex.Woman, info.voice);
        }

		// Waits half a second, then for any avatar update in progress to finish.
		yield return new WaitForSeconds(0.5f);
		while (rootContent.isUpdatingAvater)
		{
			yield return 0;
		}
	}

	internal override void OnEndMoveIn()
	{
		_isAction = true;
		// The timer restarts and the End motion plays; the avatar's LateUpdate returns the motion
		// to Idle afterwards.
		_elapsedTime = 0;
		rootContent.currentAvatar.PlayAnimationCurrentType(CharacterMakeContentAvatar.AnimationID.End);
	}

	internal override IEnumerator MoveOut()
	{
		yield break;
	}

	private void FadeStart()
	{
		_isFadeEnd = false;
		rootContent._fadeSprite.gameObject.SetActive(true);
		// Opaque black at alpha zero, then tweened from 0 to 1 over half a second;
		// FadeUpdateHandler applies each value and OnFadeEnd sets the flag ToNextStep waits on.
		rootContent._fadeSprite.color = new Color(0, 0, 0, 1);
		rootContent._fadeSprite.alpha = 0;

		iTween.ValueTo(gameObject, iTween.Hash(
					"from", 0.0f, "to", 1.0f,
					"time", 0.5f,
					"onupdate", "FadeUpdateHandler",
					"oncomplete", "OnFadeEnd",
					"oncompletetarget", gameObject
				   ));
	}

	private void FadeUpdateHandler(float value)
	{
		rootContent._fadeSprite.alpha = value;
	}

	private void OnFadeEnd()
	{
		_isFadeEnd = true;
	}

	/// <summary>
	/// The player cannot go back or forward from this step; it advances on its own after the fade.
	/// </summary>
	internal override bool IsEnabledBack()
	{
		return false;
	}

	internal override bool IsEnabledNext()
	{
		return false;
	}
	internal override IEnumerator ChangeStepValidation()
	{
		rootContent.SetChangeStepValidation(true);
		yield break;
	}
    
    /// <summary>
    /// BGMなどのプリフェッチ
    /// </summary>
    internal override void PreloadSound(string contentsKey)
    {
        base.PreloadSound(contentsKey);
        
        // Caches each line under the same type number MoveIn passes, i + 1, for both sexes.
        for (int i = 0; i < man_voice.Length; i++)
        {
            int type = i + 1;
            string idnt = man_voice[i];
            SoundUtility.LoadContentsVoiceCacheAsync(contentsKey, idnt, Sex.Man, type);
        }
        
        for (int i = 0; i < woman_voice.Length; i++)
        {
            int type = i + 1;
            string idnt = woman_voice[i];
            SoundUtility.LoadContentsVoiceCacheAsync(contentsKey, idnt, Sex.Woman, type);
        }
    }

}
