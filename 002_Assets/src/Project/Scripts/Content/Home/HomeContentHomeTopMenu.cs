/*
 * Drives the home top menu: the left, right and banner buttons, plus a looping banner carousel.
 * Start collects up to eight valid banners, sorts them, loads their textures from streaming assets
 * and waits for all loads. It then enables buttons by banner count and pairs the in and out iTween
 * settings for the panel and for each button. OnMove, EndMove and Redraw play and settle the show
 * and hide animations. The left and right buttons scroll the banners with iTween, and
 * BannerCompleteHandler counts finished moves to end each scroll. A spare ninth banner slot holds
 * a copy of the last banner at position -1, so scrolling past either end wraps around.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeContentHomeTopMenu : MonoBehaviour
{
	internal enum ButtonType
	{
		Left,			// 左ボタン
		Right,			// 右ボタン
		Banner,			// バナーボタン

		Max,
	}

	private const int BANNER_TEXTURE_MAX = 8;						// 画面内に描画可能なバナーの枚数
	private const int BANNER_TEXTURE_GAMEOBJECT_MAX = BANNER_TEXTURE_MAX + 1;	// バナーの数 + 表示外1枚
	/// <summary>
	/// A position index of -1 (the wrapped last banner) maps to this slot number, which is the
	/// spare ninth slot.
	/// </summary>
	private const int BANNER_TEXTURE_MINUS_ONE = BANNER_TEXTURE_MAX;	// -1を表す数値

	/// <summary>
	/// Becomes true only when Start reaches its end, after textures are loaded and the tweens are
	/// paired.
	/// </summary>
	internal bool isStartEnd { get; private set; }

	[SerializeField]
	private Transform buttonParent;					// ボタンをまとめている親オブジェクト
	[SerializeField]
	private UnityEngine.GameObject[] buttonList = new UnityEngine.GameObject[(int)ButtonType.Max];	// ボタン

	[SerializeField]
	private UnityEngine.GameObject bannerScrollObject;
	[SerializeField]
	private UnityEngine.GameObject[] bannerTextureList = new UnityEngine.GameObject[BANNER_TEXTURE_GAMEOBJECT_MAX];
	[SerializeField]
	private int bannerTextureWidth = 200;		// バナー1枚の横幅
	[SerializeField]
	private int bannerTextureHeight = 80;		// バナー1枚の縦幅
	[SerializeField]
	private bool debugCollaboHide;

	private HomeContentHomeMenu mgr;

	// ======================================================================

	/// <summary>
	/// iTweenの実体情報(デフォルト・アウト)
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class iTweenSettingInOut<T>
	{
		public T tweenIn;
		public T tweenOut;

		public iTweenSettingInOut() { }
		public iTweenSettingInOut(T tweenIn, T tweenOut)
		{
			this.tweenIn = tweenIn;
			this.tweenOut = tweenOut;
		}
	}

	/// <summary>
	/// iTweenの実体情報(デフォルト・アウト)
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public class iTweenSettingInOutMove<T>
	{
		public T tweenIn;
		public T tweenOut;
		public iTweenSettingMove tweenMove;		// 移動関係は一つのインスタンスを使いまわし

		public iTweenSettingInOutMove() { }
		public iTweenSettingInOutMove(T tweenIn, T tweenOut, iTweenSettingMove tweenMove)
		{
			this.tweenIn = tweenIn;
			this.tweenOut = tweenOut;
			this.tweenMove = tweenMove;
		}
	}

	/// <summary>
	/// The panel's move tweens, taken from the two iTweenSettingMove components on this object.
	/// </summary>
	iTweenSettingInOut<iTweenSettingMove> buttonPanelTween = new iTweenSettingInOut<iTweenSettingMove>();		// ボタン親のiTween情報
	/// <summary>
	/// Keyed by button index. Only buttons carrying exactly two iTweenSettingScale components get
	/// an entry.
	/// </summary>
	System.Collections.Generic.Dictionary<int, iTweenSettingInOutMove<iTweenSettingScale>> tweenButtonList = new System.Collections.Generic.Dictionary<int, iTweenSettingInOutMove<iTweenSettingScale>>();	// ボタンのiTween情報

	bool[] buttonEnable = new bool[(int)ButtonType.Max];						// ボタンの使用可・不可
	bool buttonIsAnimation;														// アニメーション中かどうか
	bool alreadyDispIn;															// 一度でも表示されたかどうか

	// ======================================================================
	int bannerScrollPositionIndex;												// 1：描画は、bannerDataListの一番左にあるもの
																				// 2：「-1」は、-1番目のバナー情報（つまりデータ内の一番最後のバナー）
	List<HomeBannerData> bannerDataList = new List<HomeBannerData>();			// 表示用のバナーリスト
	/// <summary>
	/// Set to the number of moving banners when a scroll starts. It is decremented as each move
	/// completes.
	/// </summary>
	int bannerCompleteCount;													// 完了したバナーアニメーターの数
	/// <summary>
	/// Incremented per requested texture and decremented per load callback. Loading is done when it
	/// reaches zero.
	/// </summary>
	int bannerTextureloadCount;													// バナー画像ロードリクエスト完了数

	/// <summary>
	/// The last state OnMove was asked for. It starts false, so an initial OnMove(false) does
	/// nothing.
	/// </summary>
	bool onMoveParameterDispIn;

	bool hideFromHomeMenu;

	void Awake()
	{
		isStartEnd = false;
	}

	internal IEnumerator Start()
	{
		mgr = NGUITools.FindInParents<HomeContentHomeMenu>(this.transform.parent.gameObject);

		// バナー情報を取得する前に一旦判定をして、バナー読み込みを開始する必要があるか判定する
		long bannerCount = 0;
		bool isTutorial = (GameManager.GetTutorialState(TutorialType.Basic) != -1);
		if (!isTutorial)
		{
			bannerCount = Database<HomeBannerDatabase, HomeBannerData>.Count;
		}

		// バナー情報を取得する(この時点ではバナー情報だけを参照し、判定をするだけ)
		IEnumerable<HomeBannerData> bannerEnumerable = Database<HomeBannerDatabase, HomeBannerData>.AllDataToArray;
		foreach (HomeBannerData bannerData in bannerEnumerable)
		{
			if (bannerData.IsValid)	// 有効なバナーか判定
			{
				// 有効なバナーデータを追加
				bannerDataList.Add(bannerData);

				// 追加後に有効なバナーが最大数まで到達しているか
				if (bannerDataList.Count >= BANNER_TEXTURE_MAX)
				{
					break;
				}
			}
		}

		// バナー情報を取得した時点でリストをオーダー順に並び替える
		bannerDataList.Sort((a, b) =>
		{
			int comp = a.order - b.order;
			if (comp != 0)
			{
				return comp;																					// 1. 指定されたorder順で表示する
			}
			return System.DateTime.Compare(a.startAt, b.startAt);												// 2. orderが同じものはstart_atの昇順で表示する
		});

		// バナー画像開始
		BannerTextureLoadStart();
		// Banner i goes into texture slot i. With at most eight banners, slots 0 to 7 are enough.
		for (int i = 0; i < bannerDataList.Count; i++)
		{
			// バナー画像指定
			string image_name = bannerDataList[i].image_name;
			// バナー画像設定
			BannerTextureLoad(i, image_name);
		}
		// ループ用に最後のテクスチャーをバナーの最もプラス先に配置する
		if(bannerDataList.Count >= 2)
		{
			// バナー画像指定
			string image_name = bannerDataList[bannerDataList.Count - 1].image_name;
			// もとから使っているバナーが2個以上のときのみ
			BannerTextureLoad(BANNER_TEXTURE_GAMEOBJECT_MAX - 1, image_name);
		}

		// バナー画像を開始してから、最低でも1フレームは処理されるように次のフレームに進める
		// ロード完了していれば、すぐ終了する
		while (!BannerTextureLoadIsFinish()) { yield return null; }

		// バナー画像をすべて非表示にして、このあと吸着する画像だけアクティブにする
		BannerTextureAllSetActive(false);

		// ボタンの有効をすべて有効にする
		for (int i = 0; i < buttonEnable.Length; i++)
		{
			buttonEnable[i] = true;
		}

		// バナーの数が1以下になるときはループしない
		if (bannerDataList.Count <= 1)
		{
			// バナーの数が1だとしてもすべて動かさないようする
			buttonEnable[(int)ButtonType.Left] = false;
			buttonEnable[(int)ButtonType.Right] = false;
		}
		// バナーの数が0のときはバナーボタンを使用できないようにする
		if (bannerDataList.Count == 0)
		{
			buttonEnable[(int)ButtonType.Banner] = false;
		}

		// 今回のアイコン表示状態を記録
		for (int i = 0; i < buttonEnable.Length; i++)
		{
			buttonList[i].SetActive(buttonEnable[i]);
		}

		// ======================================================================
		// 動かすのに必要な情報の設定
		// ======================================================================
		// ボタン親のiTweenパラメータを取得
		iTweenSettingMove[] moves = GetComponents<iTweenSettingMove>();
		// The panel needs exactly two move tweens, and the one keyed "MoveIn" becomes the in
		// tween. Any other count only logs an error and keeps the empty pairing.
		if (moves != null && moves.Length == 2)
		{
			if (moves[0].key == "MoveIn")
			{
				buttonPanelTween = new iTweenSettingInOut<iTweenSettingMove>(moves[0], moves[1]);
			}
			else
			{
				buttonPanelTween = new iTweenSettingInOut<iTweenSettingMove>(moves[1], moves[0]);
			}
		}
		else
		{
			Debug.LogError(this);
		}

		// ボタンのiTweenパラメータを取得
		for (int i = 0; i < buttonList.Length; i++)
		{
			Transform target = buttonList[i].transform;
			iTweenSettingScale[] scales = target.GetComponents<iTweenSettingScale>();
			if (scales != null && scales.Length == 2)
			{
				// The scale tween keyed "ScaleIn" becomes the in tween. The button's single
				// iTweenSettingMove is stored with the pair.
				if (scales[0].key == "ScaleIn")
				{
					tweenButtonList.Add(i, new iTweenSettingInOutMove<iTweenSettingScale>(scales[0], scales[1], target.GetComponent<iTweenSettingMove>()));
				}
				else
				{
					tweenButtonList.Add(i, new iTweenSettingInOutMove<iTweenSettingScale>(scales[1], scales[0], target.GetComponent<iTweenSettingMove>()));
				}

				// 拡縮は初期表記状態を「out」にする
				target.transform.localScale = tweenButtonList[i].tweenOut.scale;
			}
			else
			{
				Debug.LogError(target);
			}
		}

		// Startの終了を記録
		isStartEnd = true;
	}

	internal void Update()
	{

	}

	/// <summary>
	/// Returns how many animations were started: 1 for the panel plus 1 for each enabled button. It
	/// returns 0 when the requested state is already set or the menu is hidden from the home menu.
	/// Before the first show, a hide request records the state but starts nothing and still returns
	/// 1.
	/// </summary>
	internal int OnMove(bool dispIn)
	{
		if(onMoveParameterDispIn == dispIn || hideFromHomeMenu)
		{
			return 0;
		}

		onMoveParameterDispIn = dispIn;
		if (dispIn)
		{
			// バナースクロールオブジェクトを初期化
			BannerScrollInit(0);
			// バナーをすべて非表示にする
			BannerTextureAllSetActive(false);
			// 再描画
			Redraw(false);

			alreadyDispIn = true;
		}

		int animCount = 1;			// アニメーションの実行数、終了時はこれが0にして、通知を行う

		// 1度でもインがあったら、アウトのアニメーションを許可する
		if (alreadyDispIn)
		{
			// ボタン親に対してiTweenを再生
			buttonPanelTween.tweenIn.gameObject.SetActive(true);
			if (dispIn)
			{
				// 「in」開始時は、隠している「out」のパラメータをコピーして、「in」に指定する位置まで移動させる
				buttonPanelTween.tweenIn.transform.localPosition = buttonPanelTween.tweenOut.pos;
				buttonPanelTween.tweenIn.StartITween();
			}
			else
			{
				buttonPanelTween.tweenOut.StartITween();
			}

			// ボタンに対してiTweenを再生
			foreach (KeyValuePair<int, iTweenSettingInOutMove<iTweenSettingScale>> tween in tweenButtonList)
			{
				// Disabled buttons get no tween and are not counted. They are set to the out scale
				// and deactivated.
				if (buttonEnable[tween.Key] == true)
				{
					animCount++;

					tween.Value.tweenIn.gameObject.SetActive(true);
					if (dispIn)
					{
						// 「in」開始時は、隠している「out」のパラメータをコピーして、「in」に指定する位置まで移動させる
						tween.Value.tweenIn.transform.localScale = tween.Value.tweenOut.scale;
						tween.Value.tweenIn.StartITween();
					}
					else
					{
						tween.Value.tweenOut.StartITween();
					}
				}
				else
				{
					// 使用しないボタンは可視状態「out」のまま
					tween.Value.tweenIn.transform.localScale = tween.Value.tweenOut.scale;
					tween.Value.tweenIn.gameObject.SetActive(false);
				}

				
			}
		}
		return animCount;
	}

	/// <summary>
	/// Settles the button after its tween: after showing, its active state follows its enable flag,
	/// and after hiding it is always deactivated. Objects that are not buttons are ignored.
	/// </summary>
	internal void EndMove(bool dispIn, GameObject obj)
	{
		for (int i = 0; i < buttonList.Length; i++)
		{
			if (buttonList[i] == obj)
			{
				if (dispIn)
				{
					obj.SetActive(buttonEnable[i]);
				}
				else
				{
					obj.SetActive(false);
				}

			}
		}
	}

	internal void Redraw(bool dispIn)
	{
		HomeInfoData homeInfoData = GameManager.HomeInfoData.Value;
		// Without home info the buttons are left as they are.
		if (homeInfoData == null || homeInfoData.decision_results == null)
		{
			// バナー情報取得が失敗している場合は終了
			return;
		}

		for (int i = 0; i < buttonList.Length; i++)
		{
			GameObject obj = buttonList[i];
			ScaleInIcon(dispIn, obj, i);
		}

		if(debugCollaboHide)
		{
		}
	}

	#region ロック解除
	internal void LockIconAll()
	{
		// すべてのアイコンをロック
		for (int i = 0; i < buttonList.Length; i++)
		{
			GameObject banner = buttonList[i];
			banner.GetComponent<BoxCollider>().enabled = false;
		}
	}

	internal void UnlockIconAll()
	{
		// すべてのアイコンをロック解除
		for (int i = 0; i < buttonList.Length; i++)
		{
			GameObject banner = buttonList[i];
			banner.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Returns false when obj is not one of the buttons. Otherwise its collider follows the
	/// button's enable flag.
	/// </summary>
	internal bool UnlockIcon(GameObject obj)
	{
		// 個別アイコンのロック解除
		for (int i = 0; i < buttonList.Length; i++)
		{
			if (obj == buttonList[i])
			{
				obj.GetComponent<BoxCollider>().enabled = buttonEnable[i];
				return true;
			}
		}

		return false;
	}
	#endregion // ロック解除

	internal void SetHideFromHomeMenu()
	{
		hideFromHomeMenu = true;

		BannerTextureAllSetActive(false);
	}

	/// <summary>
	/// A collider is enabled only while its button is enabled and no banner scroll is running. This
	/// keeps the buttons from being pressed in the middle of a scroll.
	/// </summary>
	private void UpdateLockIconAll()
	{
		// すべてのアイコンをロック解除
		for (int i = 0; i < buttonList.Length; i++)
		{
			GameObject banner = buttonList[i];
			banner.GetComponent<BoxCollider>().enabled = (buttonEnable[i] && !buttonIsAnimation);
		}
	}

	internal GameObject GetIconObject(int i)
	{
		return buttonList[i];
	}

	/// <summary>
	/// Disabled buttons are skipped. A button that is already active only has its color state
	/// reset. An inactive one is activated and, when showing, scaled from the out scale to the in
	/// scale.
	/// </summary>
	private void ScaleInIcon(bool dispIn, GameObject obj, int buttonIndex)
	{
		if (!buttonEnable[buttonIndex])
		{
			// 使用しないボタンは処理を終了
			return;
		}

		// Widget、Sparkleの表示モードを初期化する
		if (obj.activeSelf)
		{
			obj.GetComponent<UIButtonColorEx>().Init();
			return;
		}

		obj.SetActive(true);

		// Widget、Sparkleの表示モードを初期化する
		obj.GetComponent<UIButtonColorEx>().Init();

		if (dispIn)
		{
			for (int i = 0; i < buttonList.Length; i++)
			{
				if (obj == buttonList[i])
				{
					// 「in」開始時は「out」の値を設定して演出
					tweenButtonList[i].tweenIn.transform.localScale = tweenButtonList[i].tweenOut.scale;
					tweenButtonList[i].tweenIn.StartITween();
					break;
				}
			}
		}
	}

	private void OnButtonRight()
	{
		// From the last banner, the view first jumps to position -1, the spare slot holding the
		// same image, and then scrolls to 0. With 3 banners the sequence is 0, 1, 2, then -1 to 0.
		if (bannerScrollPositionIndex == bannerDataList.Count - 1)
		{
			BannerScrollKick(-1, 0, ButtonType.Right);
		}
		else
		{
			BannerScrollKick(bannerScrollPositionIndex, bannerScrollPositionIndex + 1, ButtonType.Right);
		}
	}

	private void OnButtonLeft()
	{
		// From -1, the view jumps to the real last banner and scrolls one step left. For example,
		// with 3 banners it goes from 2 to 1.
		if (bannerScrollPositionIndex == -1)
		{
			BannerScrollKick(bannerDataList.Count - 1, bannerDataList.Count - 2, ButtonType.Left);
		}
		else
		{
			BannerScrollKick(bannerScrollPositionIndex, bannerScrollPositionIndex - 1, ButtonType.Left);
		}
	}

	private void BannerScrollKick(int startPositionIndex, int nextPositionIndex, ButtonType buttonType)
	{
		// 右ボタンを押した場合左へスクロール
		// 左ボタンを押した場合右へスクロール

		// スクロール開始
		// バナーオブジェクトの初期位置を補正する
		if(startPositionIndex != bannerScrollPositionIndex)
		{
			BannerTransformSetting(startPositionIndex);
		}

		bannerCompleteCount = 0;
		for (int i = 0; i < BANNER_TEXTURE_GAMEOBJECT_MAX; i++)
		{
			// Slots beyond the banner count stay still. The spare slot always moves.
			bool isActive = (i < bannerDataList.Count || i == BANNER_TEXTURE_MAX);
			if(isActive)
			{
				// バナー移動開始
				GameObject banner = bannerTextureList[i];
				Hashtable hash = new Hashtable();
				float moveX = BannerIndexToPosition(nextPositionIndex, i);
				hash.Add("x", moveX);
				hash.Add("islocal", true);
				hash.Add("easeType", "easeInOutExpo");
				hash.Add("time", 0.5f);
				// iTween calls BannerCompleteHandler by name on this GameObject once for each
				// finished move, which is why that handler is public.
				hash.Add("oncomplete", "BannerCompleteHandler");
				hash.Add("oncompletetarget", this.gameObject);
				iTween.MoveTo(banner, hash);

				// 完了カウントアップ
				bannerCompleteCount++;
			}
		}

		// 位置を変更
		bannerScrollPositionIndex = nextPositionIndex;

		// ボタンを使用不可にする
		buttonIsAnimation = true;

		// 演出中はバナーをすべて表示にする
		BannerTextureAllSetActive(true);

		// ボタンのロック状態更新
		UpdateLockIconAll();
	}

	/// <summary>
	/// Only the last completed move hides the off-center banners and unlocks the buttons.
	/// </summary>
	public void BannerCompleteHandler()
	{
		// 完了カウントダウン
		bannerCompleteCount--;
		// 完了していたら終了処理
		if (bannerCompleteCount == 0)
		{
			// 演出が終わったため、バナーをすべて非表示にする
			BannerTextureAllSetActive(false);

			// ボタンを使用可にする
			buttonIsAnimation = false;
			
			// ボタンのロック状態更新
			UpdateLockIconAll();
		}
	}

	/// <summary>
	/// Places all slots for setIndex without animation and clears the scrolling state.
	/// </summary>
	private void BannerScrollInit(int setIndex)
	{
		// バナーオブジェクトの初期位置を補正する
		BannerTransformSetting(setIndex);

		if(bannerScrollObject == null)
		{
		}

		// 位置情報を補正する
		bannerScrollPositionIndex = setIndex;

		// ボタンを使用可にする
		buttonIsAnimation = false;

		// ボタンのロック状態更新
		UpdateLockIconAll();
	}

	/// <summary>
	/// バナーアイコンのトランスフォームを設定する
	/// </summary>
	private void BannerTransformSetting(int positionOffsetIndex)
	{
		// 個数確認
		for (int i = 0; i < BANNER_TEXTURE_GAMEOBJECT_MAX; i++)
		{
			// 表示位置にオフセットを加える
			float posx = BannerIndexToPosition(positionOffsetIndex, i);
			GameObject banner = bannerTextureList[i];
			banner.transform.localPosition = new Vector3(posx, 0, 0);
		}
	}

	/// <summary>
	/// バナーアイコンのインデックスと座標を設定する
	/// </summary>
	private float BannerIndexToPosition(int positionOffsetIndex, int bannerIndex)
	{
		float positionOffset = -positionOffsetIndex * bannerTextureWidth;
		int indexCalc = (bannerIndex == BANNER_TEXTURE_MAX) ? -1 : bannerIndex;
		float resultPosition = positionOffset + (bannerTextureWidth * indexCalc);
		return resultPosition;
	}

	/// <summary>
	/// Position -1 means the spare slot, which shows the last banner. The banner button is disabled
	/// in Start when there are no banners.
	/// </summary>
	private void OnButtonBanner()
	{
		// スクロール位置からどのバナーが画面内に表示されているかを取得してそのバナーの情報を使って遷移させる
		// 常にスクロール位置の情報が-1未満になることはないと想定する

		// インデックスの取得
		int index = (bannerScrollPositionIndex == -1) ? (bannerDataList.Count - 1) : bannerScrollPositionIndex;

		// 指定のデータを取得
		HomeBannerData bannerData = bannerDataList[index];

		// 選択したバナーのjump_targetで遷移する
		mgr.OnButtonBanner(bannerData.jump_target);
	}

	/// <summary>
	/// バナーテクスチャの読み込み開始設定
	/// </summary>
	private void BannerTextureLoadStart()
	{
		bannerTextureloadCount = 0;
	}

	/// <summary>
	/// バナーテクスチャの読み込み全て完了しているか
	/// trueであれば、バナーのリクエスト全て完了している
	/// </summary>
	private bool BannerTextureLoadIsFinish()
	{
		return (bannerTextureloadCount == 0);
	}

	/// <summary>
	/// バナーテクスチャの生成
	/// </summary>
	private void BannerTextureLoad(int bannerIndex, string textureName)
	{
		// テクスチャをUITextureに反映
		GameObject banner = bannerTextureList[bannerIndex];
		{
			// 初期位置設定
			int indexCalc = (bannerIndex == BANNER_TEXTURE_MAX) ? -1 : bannerIndex;
			// Places slot i at width * i and the spare slot at -width. This matches
			// BannerIndexToPosition at position 0.
			banner.transform.localPosition = new Vector3(bannerTextureWidth * indexCalc, 0, 0);
		}

		string url = null;
		{
			string fileName = textureName + ".png";
			// Banner images are read locally from the Banner folder in streaming assets, as
			// <image_name>.png.
			string directory = Utility.PathCombine(Utility.ChangePathSeparator(Application.streamingAssetsPath), "Banner" + "/");
			url = directory + fileName;
		}

		// ダウンロード開始(ローカルから取得する)
		UITexture uiTexture = banner.GetComponent<UITexture>();
		// Slots without a UITexture are not counted, so the load wait in Start cannot hang on
		// them.
		if (uiTexture != null)
		{
			// 取得開始カウントアップ
			bannerTextureloadCount++;

			// 非同期読み込み開始
			AsyncTextureLoadManager.ReqAsyncLoadTexture(uiTexture, url, (UITexture tex) =>
			{
				// 読み込み終わったバナーは大きさを条件に合わせて定数で上書きする
				if(tex != null)
				{
					tex.width = bannerTextureWidth;
					tex.height = bannerTextureHeight;
				}

				// リクエスト結果を受け取ったらカウントダウンする
				bannerTextureloadCount--;
			});
		}
	}

	/// <summary>
	/// バナーをすべて表示・非表示にする
	/// バナーの位置の大部分は画面外にはみ出る際に表示したくないため、アニメーションの際は非表示で、
	///  通常時は表示にする
	/// </summary>
	private void BannerTextureAllSetActive(bool inScrollAllActive)
	{
		// 表示位置の調整後、各バナーのアクティブ状態を調整する
		int posIndex = (bannerScrollPositionIndex == -1) ? BANNER_TEXTURE_MAX : bannerScrollPositionIndex;
		for (int i = 0; i < BANNER_TEXTURE_GAMEOBJECT_MAX; i++)
		{
			// アイコン本体
			bool isActive = (i < bannerDataList.Count || i == BANNER_TEXTURE_MAX);

			// hideフラグがtrueになっていたら実体を表示しない
			if (hideFromHomeMenu)
			{
				isActive = false;
			}

			bool isCenter = (i == posIndex);

			// 非表示バナーはすべて表示にするか、中央表示バナーのみ表示にするかを指定
			bannerTextureList[i].SetActive(isActive && (isCenter || inScrollAllActive));
		}
	}
}
