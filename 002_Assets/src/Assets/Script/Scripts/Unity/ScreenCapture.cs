/*
 * Renders the attached camera once into a new 1024x1024 render texture with a 24-bit depth buffer.
 * It temporarily switches listed post effects on or off, then restores their previous enabled
 * states and the camera's target.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent( typeof( Camera ) )]
[System.Serializable]
internal sealed class ScreenCapture : MonoBehaviour
{
	internal RenderTexture renderTexture
	{
		get
		{
			return this.mRenderTexture;
		}
	}

	[System.Serializable]
	private class Data
	{
		[SerializeField]
		internal PostEffectsBaseCS effect;

		[SerializeField]
		internal bool captureStartEnable;

		[SerializeField]
		internal bool captureStartDisable;

		[System.NonSerialized]
		public bool oldEnabled;
	}

	private static readonly int textureWidth = 1024;
	private static readonly int textureHeight = 1024;

	private RenderTexture mRenderTexture;

	[SerializeField]
	private List<Data> effects = new List<Data>();

	internal void Capture()
	{
		// オリジナルのエフェクトのenabledを保存する
		foreach ( Data data in this.effects )
		{
			data.oldEnabled = data.effect.enabled;

			// captureStartEnable takes precedence when both flags are set; with neither set, the
			// effect keeps its current state.
			if ( data.captureStartEnable )
			{
				data.effect.enabled = true;
			}
			else if ( data.captureStartDisable )
			{
				data.effect.enabled = false;
			}
		}

		// レンダーテクスチャを格納するための変数を作成する。
		this.mRenderTexture = new RenderTexture( ScreenCapture.textureWidth, ScreenCapture.textureHeight, 24 );

		Camera mainCamera = this.camera;

		// 元のレンダーテクスチャを退避する
		RenderTexture tmpRenderTexture = mainCamera.targetTexture;

		// The aspect follows the screen rather than the square texture, so the image keeps the
		// screen's proportions stretched into 1024x1024. ResetAspect later returns the camera to
		// its automatic aspect.
		mainCamera.aspect = ( float )Screen.width / ( float )Screen.height;

		// メインカメラのレンダーテクスチャを、変数mRenderTextureが参照するレンダーテクスチャに変更する
		mainCamera.targetTexture = this.mRenderTexture;

		// メインカメラにシーンをレンダリングさせる
		mainCamera.Render();

		// メインカメラのレンダーテクスチャを元に戻す
		mainCamera.targetTexture = tmpRenderTexture;
		mainCamera.ResetAspect();

		// エフェクトのenabledを復元する
		foreach ( Data data in this.effects )
		{
			data.effect.enabled = data.oldEnabled;
		}
	}
}
