using UnityEngine;
using System.Collections;

/// <summary>
/// FPS 計測
/// </summary>
internal sealed class FpsMeasurement : SingletonMonoBehaviour<FpsMeasurement>
{
	/// <summary>
	/// 初期化
	/// </summary>
	protected override void OnInitialize()
	{
		ResidentRoot.Add(SingletonMonoBehaviour<FpsMeasurement>.Instance);
	}

	/// <summary>
	/// 開始
	/// </summary>
	private void Start()
	{
		// 一定間隔で計測の処理を回す
		this.StartCoroutine(Calculation());
	}

	/// <summary>
	/// 一定間隔の計測処理
	/// </summary>
	/// <returns></returns>
	private IEnumerator Calculation()
	{
		while (true)
		{
			if (this.frames > 0)
			{
				// Average of the per-frame rates over the last window; when no frame ran, the
				// previous value is kept, starting at 60.
				fps = this.accum / this.frames;
			}
			this.accum = 0.0F;
			this.frames = 0;

			// frequency is read on each pass, so a new value takes effect once the current wait
			// ends.
			yield return new WaitForSeconds(frequency);
		}
	}

	/// <summary>
	/// Frame 毎処理
	/// </summary>
	private void Update()
	{
		if (Time.deltaTime > 0.0F)
		{
			// Adds this frame's rate scaled by timeScale, e.g. deltaTime 0.02 at timeScale 1 adds
			// 50; timeScale 0 adds 0.
			this.accum += Time.timeScale / Time.deltaTime;
		}
		this.frames++;
	}

	/// <summary>
	/// 計測間隔（秒）
	/// </summary>
	internal static float Frequency
	{
		get { return frequency; }
		set{
			frequency = value;
		}
	}

	/// <summary>
	/// 値取得
	/// </summary>
	internal static float Value
	{
		get
		{
			SingletonMonoBehaviour<FpsMeasurement>.GetInstance();		// 未生成であれば生成＆レジデント指定
			return SingletonMonoBehaviour<FpsMeasurement>.Instance.fps;
		}
	}

	float accum;        // FPS の総計
	int frames;         // Frame 数
	private float fps = 60.0F;      // fps 値
	/// <summary>
	/// 計測間隔（秒）
	/// </summary>
	private static float frequency = 0.5f;
}
