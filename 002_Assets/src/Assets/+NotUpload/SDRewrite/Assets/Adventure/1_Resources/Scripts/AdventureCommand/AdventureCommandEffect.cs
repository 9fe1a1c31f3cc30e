/*
 * Handles the effect command, which turns on one of several visual effects on the panel and later
 * removes it with off. Each run records the kind of effect in state, and off calls EffectsOff to
 * undo that kind. Full-screen overlays are loaded asynchronously, placed under the panel's
 * Anchor(Center) child and kept in ScreenGameobjects so they can be swapped or destroyed. The
 * eyelid effects can make the command wait, with isEnd set once the longest tween has had time to
 * finish. OnEndEvent clears the state, the references and the overlays.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Utility;
using UnityEngine;


/// <summary>
/// エフェクトかけるコマンド
/// </summary>
sealed class AdventureCommandShowEffect : AdventureCommandBase
{
	/// <summary>
	/// コマンド名
	/// </summary>
	internal static readonly string COMMAND = "effect";
	/// <summary>
	/// このクラスのコマンド名
	/// </summary>
	public override string command
	{
		get
		{
			return COMMAND;
		}
	}

	/// <summary>
	/// Prefab paths of the two eyelid overlays. Each serves as the other's switch key, so opening
	/// replaces a closed eyelid and closing replaces an open one.
	/// </summary>
	internal static readonly string PATH_EYE_OPEN = "System/Effect/eyelid_open1";
	internal static readonly string PATH_EYE_CLOSE = "System/Effect/eyelid_close1";

	/// <summary>
	/// Holds only the kind of the most recent effect; EffectsOff acts on that one kind.
	/// </summary>
	internal EffectState state = EffectState.Off; // 現在の演出状態
	internal AdventurePanel panel = null;
	internal AdventureEffectMagicCircle magic = null;

	private bool isEnd = false;
	/// <summary>
	/// フラグが立つまで停止するかどうか
	/// </summary>
	public override bool endFlag
	{
		get
		{
			return isEnd;
		}
	}

	/// <summary>
	/// Pairs of prefab path and overlay object. The list is created on first use and set back to
	/// null when the overlays are destroyed.
	/// </summary>
	private List<KeyValuePair<string, GameObject>> ScreenGameobjects = null;

	/// <summary>
	/// コマンドを実行する
	/// </summary>
	/// <param name="adventurePanel">AdventurePanelのインスタンス</param>
	/// <param name="script">実行中のスクリプト</param>
	/// <returns>コマンドが次フレーム以降も継続するか</returns>
	public override bool RunCommand(AdventurePanel adventurePanel, AdventureManager.Script script)
	{
		Debug.Log("Run to Effect command");
		this.panel = adventurePanel;
		// Every branch returns, so the command finishes at once unless its case returns true.
		switch (script.GetFirstArgment())
		{
			case "blood": // 防御後の演出（血みどろ）
				this.state = EffectState.Blood;
				this.BloodEffect();
				return false;
			case "scanline": // スキャンライン
				this.state = EffectState.scanline;
				// scanline returns true while the noise-start coroutine runs. scanlineonly shows
				// the effect at once and records the same state so that off can remove it.
				this.panel.StartCoroutine(this.panel.scanline.NoiseStartEffectOn());
				return true;
			case "scanlineonly":
				this.state = EffectState.scanline; // off時要
				this.panel.scanline.gameObject.SetActive(true);
				this.panel.scanline.EffectOn();
				return false;
			case "noise": // ノイズ
				this.state = EffectState.noise;
				this.panel.noise.noiseOn = true;
				return false;
			case "magic": // 魔法エフェクト 
				this.magicCircleEffect(adventurePanel);
				return false;

			//画面全体エフェクト：オンコマンドで一枚追加
			case "sepia": // セピア
				// Overlays go at local z 5. Each new one is appended, because no entry has a null
				// key to replace.
				this.ScreenEffect(AdventurePanel.PATH_SEPIA, null, 5, 0, false);
				return false;
			case "disquiet": // 不快
				this.ScreenEffect(AdventurePanel.PATH_DISQUIET, null, 5, 0, false);
				return false;

			case "end00":
				this.ScreenEffect(AdventurePanel.PATH_END00, null, 5, 0, false);
				return false;
			case "end01":
				this.ScreenEffect(AdventurePanel.PATH_END01, null, 5, 0, false);
				return false;

			case "eyeopen":
			case "eyeclose":
				// A speed of -1 keeps the tween durations, and a positive value multiplies them.
				// For example, speed 2 turns 0.5 and 1.0 second tweens into 1.0 and 2.0, so the
				// wait lasts 2.0 seconds. Only a third argument of exactly wait makes the command
				// wait.
				float speed = -1;
				if (1 < script.GetArgmentCount()) speed = float.Parse(script.GetArgment(1));
				bool wait = 2 < script.GetArgmentCount() && script.GetArgment(2) == "wait";
				if (script.GetFirstArgment() == "eyeopen")
				{
					//anchorの連番番号を一つ減らしておく
					this.ScreenEffect(AdventureCommandShowEffect.PATH_EYE_OPEN, AdventureCommandShowEffect.PATH_EYE_CLOSE, -2, speed, wait);
				}
				else
				{
					//anchorの連番番号を一つ減らしておく
					this.ScreenEffect(AdventureCommandShowEffect.PATH_EYE_CLOSE, AdventureCommandShowEffect.PATH_EYE_OPEN, -2, speed, wait);
				}
				if (wait)
				{
					// Cleared before the panel is told to keep this command running, and set again
					// by waitEnd.
					this.isEnd = false;
					adventurePanel.StartContinueCommand(this);
					return true;
				}
				return false;

			case "off":
				// Returns true only when an effect was recorded; with nothing active, off returns
				// false.
				if(this.state != EffectState.Off)
				{
					this.EffectsOff();
					this.state = EffectState.Off;
					return true;
				}
				return false;
			default:
				// Any other name is loaded as a prefab of that name under System/Effect/.
				this.ScreenEffect("System/Effect/" + script.GetFirstArgment(), null, 5, 0, false);
				return false;
		}
	}

	/// <summary>
	/// Sets state to screenEffect at once, but the overlay is created later, inside the load
	/// callback. The wait time is also worked out there, so isEnd cannot be set before the asset
	/// has loaded.
	/// </summary>
	void ScreenEffect(string prefab, string switchKey, float posZ, float timeScale, bool isWait)
	{
		this.state = EffectState.screenEffect;
		// Looked up before loading, so the panel must have this child when the command runs.
		var anchor = this.panel.transform.FindChild("Anchor(Center)").gameObject;
		if (this.ScreenGameobjects == null)
			this.ScreenGameobjects = new List<KeyValuePair<string, GameObject>>();
		Utility.GetStaticMonoBehaviour().StartCoroutine(AdventureManager.LoadAsset<GameObject>(prefab, false, (_obj) =>
		{
			if(_obj == null)
				Debug.LogWarning("AdventureCommandEffect#ScreenEffect() Failed." + prefab);
			var go = Utility.Instantiate(anchor, _obj);
			go.transform.localPosition = new Vector3(0, 0, posZ);

			// Replacement keeps one entry per switch pair: the old overlay is destroyed, and its
			// slot takes the new path and object.
			int searchIndex = this.ScreenGameobjects.FindIndex((KeyValuePair<string, GameObject> it) => it.Key == switchKey);
			if (0 <= searchIndex)
			{
				UnityEngine.Object.Destroy(this.ScreenGameobjects[searchIndex].Value);
				this.ScreenGameobjects[searchIndex] = new KeyValuePair<string, GameObject>(prefab, go);
			}
			else
				this.ScreenGameobjects.Add(new KeyValuePair<string, GameObject>(prefab, go));

			// The color screen depth is raised by one and then lowered by one, so it ends at its
			// starting value.
			var cs = AdventureManager.instance.adventurePanel.colorScreen.uiSprite;
			cs.depth = cs.depth+1;

			cs = AdventureManager.instance.adventurePanel.colorScreen.uiSprite;
			cs.depth = cs.depth-1;

			if (isWait)
			{
				// Waiting applies to the eyelid prefabs. The wait is the longest tween duration
				// after scaling, and inactive children are included.
				if (prefab == AdventureCommandShowEffect.PATH_EYE_OPEN || prefab == AdventureCommandShowEffect.PATH_EYE_CLOSE)
				{
					var uiTweens = go.GetComponentsInChildren<UITweener>(true);
					var max = 0f;
					foreach (UITweener ut in uiTweens)
					{
						if (0 < timeScale)
						{
							ut.duration = ut.duration * (timeScale);
						}
						if(max < ut.duration)
						{
							max = ut.duration;
						}
					}
					Utility.GetStaticMonoBehaviour().StartCoroutine(this.waitEnd(max));
				}
			}
		}));

	}

	/// <summary>
	/// Sets isEnd after sec seconds; it runs on the shared static MonoBehaviour rather than on the
	/// panel.
	/// </summary>
	private IEnumerator waitEnd(float sec)
	{
		yield return new WaitForSeconds(sec);
			this.isEnd = true;
	}

	/// <summary>
	/// Once the asset has loaded, the circle is parented to Anchor(Center) at scale 1 and local z
	/// -1. The AdventureEffectMagicCircle found under it is then stored in magic and faded in, and
	/// EffectsOff later calls FadeOut on that stored component.
	/// </summary>
	void magicCircleEffect(AdventurePanel panel)
	{
		this.state = EffectState.magicCircle;

		GameObject anchor = panel.transform.FindChild("Anchor(Center)").gameObject;
		GameObject magicGameobject = null;

		bool unload = false;
		Utility.GetStaticMonoBehaviour().StartCoroutine(AdventureManager.LoadAsset<GameObject>("Event/AdditionalContent/AdventureAdditionalContent/AdventureMagicCircle", unload, (_obj) =>
		{
			if(_obj == null)
				Debug.LogError("AdventureCommandEffect#ScreenEffect() Failed.");
			magicGameobject = UnityEngine.Object.Instantiate(_obj, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			magicGameobject.transform.parent = anchor.transform;
			magicGameobject.transform.localScale = new Vector3(1, 1, 1);
			magicGameobject.transform.localPosition = new Vector3(0, 0, -1);		
			this.magic = magicGameobject.transform.GetComponentInChildren<AdventureEffectMagicCircle>();
			this.magic.FadeIn();
		}));
	}

	internal void BloodEffect()
	{
		var anchor = this.panel.transform.FindChild("Anchor(Center)").gameObject;
		// Loaded synchronously from Resources and placed at local z 3. Layer 12 is set on the root
		// and its direct children only, not on deeper descendants.
		var go = UnityEngine.Object.Instantiate(Resources.Load("Mission/System/AbilityEffect/common_effect/cam_blood"), anchor.transform.position, Quaternion.identity) as GameObject;
		go.layer = 12;
		foreach(Transform child in go.transform)
			child.gameObject.layer = 12;
		go.transform.parent = anchor.transform;
		go.transform.localScale = new Vector3(1, 1, 1);
		go.transform.localPosition = new Vector3(0, 0, 3);
		go.transform.localRotation = Quaternion.identity;
	}

	internal void EffectsOff()
	{
		// Each case undoes only its own kind. scanline turns off through a coroutine and does not
		// send OnCompleteMessage, while every other kind sends it to the manager's object.
		switch(this.state)
		{
		case EffectState.scanline:
			if (this.panel != null)
				Utility.GetStaticMonoBehaviour().StartCoroutine(this.panel.scanline.NoiseStartEffectOff());
			break;
		case EffectState.noise:
			if (this.panel != null)
				this.panel.noise.noiseOn = false;
			AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
			break;
		case EffectState.screenEffect:
			if (this.ScreenGameobjects != null)
			{
				foreach(var screen in this.ScreenGameobjects)
					Object.Destroy(screen.Value);
				this.ScreenGameobjects = null;
			}
			AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
			break;
		case EffectState.magicCircle:
			this.magic.FadeOut();
			AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
			break;
		case EffectState.Blood:
			AdventureManager.instance.gameObject.SendMessage("OnCompleteMessage");
			break;
		}
		this.state = EffectState.Off;
	}

	/// <summary>
	/// Resets state and references and destroys the tracked overlays, so the next event starts with
	/// no effect recorded.
	/// </summary>
	public override void OnEndEvent()
	{
		this.state = EffectState.Off;
		this.panel = null;
		this.magic = null;
		if (this.ScreenGameobjects != null)
		{
			foreach(var screen in this.ScreenGameobjects)
				Object.Destroy(screen.Value);
			this.ScreenGameobjects = null;
		}
	}

	/// <summary>
	/// Off is the initial value of state and the value every reset returns to.
	/// </summary>
	internal enum EffectState
	{
		Blood,
		scanline,
		noise,
		magicCircle,
		screenEffect,

		Off
	}
}
