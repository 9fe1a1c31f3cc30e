/* 
 *  CameraDelegater.cs
 *  Camera関係の呼び出しを代理で担当するスクリプト
 */
using UnityEngine;
using System.Reflection;

namespace PreviewLabs
{
	// カメラ描画前後の呼び出しを管理する
	[ObfuscationAttribute(Exclude = true)]
	internal class CameraDelegater : MonoBehaviour
	{
		// 描画前の代理呼出し用デリゲート
		internal delegate void onPreRenderDelegate();

		// 描画後の代理呼出し用デリゲート
		internal delegate void onPostRenderDelegate();

		// 描画前の代理呼出し用デリゲート
		internal onPreRenderDelegate onPreRender;

		// 描画後の代理呼出し用デリゲート
		internal onPostRenderDelegate onPostRender;

		//==========[Monobehaviour]==========

		private void OnPreRender()
		{
			// Unity calls this just before the camera on this object renders; with no delegate
			// assigned, nothing runs.
			if(null != this.onPreRender)
			{
				// 委譲した呼出しがある場合呼び出し
				this.onPreRender();
			}
		}

		/// <summary>
		/// Unity calls this just after the camera on this object finishes rendering, mirroring
		/// OnPreRender.
		/// </summary>
		private void OnPostRender()
		{
			// The null check skips the call when no handler has been set.
			if(null != this.onPostRender)
			{
				// 委譲した呼出しがある場合呼び出し
				this.onPostRender();
			}
		}
		//==========[Monobehaviour]==========
	}
}
