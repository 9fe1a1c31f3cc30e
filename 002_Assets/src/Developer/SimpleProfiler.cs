/*
 * Times sections of work: the constructor, each Next and Finish record Time.realtimeSinceStartup,
 * and Finish reports each consecutive gap and their total.
 */
using UnityEngine;

/// <summary>
/// シンプルな処理時間計測クラス
/// </summary>
internal sealed class SimpleProfiler
{
	private int timerIndex;
	private float[] timer = new float[100];

	internal SimpleProfiler()
	{
		this.timer[this.timerIndex++] = Time.realtimeSinceStartup;
	}

	internal void Next()
	{
		this.timer[this.timerIndex++] = Time.realtimeSinceStartup;
	}

	internal string Finish(string caption)
	{
		this.timer[this.timerIndex++] = Time.realtimeSinceStartup;

		string str = caption + ": ";
		float total = 0;

		// Stamps 0.0, 0.5 and 1.25 give "cap: 0.50 | 0.75 | >> 1.25 sec".
		for (int i = 1; i < this.timerIndex; i++)
		{
			float seconds = this.timer[i] - this.timer[i - 1];
			str += seconds.ToString("f2");
			str += " | ";
			total += seconds;
		}

		str += ">> " + total.ToString("f2") + " sec";

		return str;
	}
}
