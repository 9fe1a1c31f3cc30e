using System;
using System.Reflection;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class TestAnimator : MonoBehaviour, IAnimator
{
	/// <summary>
	/// 独自属性
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
	public abstract class ArrayAttribute : Attribute
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="value"></param>
		protected ArrayAttribute(AnimationID[] value)
		{
			Value = value;
		}

		/// <summary>
		/// 値
		/// </summary>
		public AnimationID[] Value { get; private set; }

		/// <summary>
		/// 値の取得
		/// </summary>
		/// <param name="enumValue">列挙体の値</param>
		/// <returns>int arrayの値</returns>
		protected static AnimationID[] Get(AnimationID enumValue)
		{
			// The enum value is matched to its field by name. An int cast to AnimationID that
			// names no member, such as 5, gives "5"; no field is found and null is returned.
			string value = enumValue.ToString();
			var field = enumValue.GetType().GetField(value);
			if (field == null)
			{
				return null;
			}

			// AllowMultiple is true, but a field carrying two ArrayAttributes makes
			// GetCustomAttribute throw AmbiguousMatchException, so keep one per member.
			var att = Attribute.GetCustomAttribute(field, typeof(ArrayAttribute)) as ArrayAttribute;

			return att != null ? att.Value : null;
		}
	}

	/// <summary>
	/// 再生可能になるアニメーション列挙体
	/// </summary>
	public sealed class BeforeAttribute : ArrayAttribute
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="value">配列</param>
		public BeforeAttribute(AnimationID[] value) : base(value)
		{
		}

		/// <summary>
		/// 値の取得
		/// </summary>
		/// <param name="id">取得対象</param>
		/// <returns>属性から渡された引数</returns>
		public static TestAnimator.AnimationID[] GetValue(TestAnimator.AnimationID id)
		{
			return TestAnimator.ArrayAttribute.Get(id);
		}
	}

	/// <summary>
	/// テスト用のアニメーションID
	/// </summary>
	public enum AnimationID
	{
		/// <summary>
		/// 待機状態が再生されます
		/// </summary>
		[Name("idle")]
		[BeforeAttribute(new AnimationID[] { AnimationID.ForcedPlay })]	// どの状態からも再生可能
		Idle = 0,


		/// <summary>
		/// 走っている状態になります
		/// </summary>
		[Name("run")]
		[BeforeAttribute(new AnimationID[] { AnimationID.Idle, AnimationID.Mag1End })] // 待機状態とマグナム終了から再生可能
		Run = 1,

		/// <summary>
		/// マグナム1発撃つアニメーション
		/// </summary>
		[BeforeAttribute(new AnimationID[] { AnimationID.Idle, AnimationID.Mag1End })]
		[Name("mag1")]
		Mag1 = 1000,

		/// <summary>
		/// マグナム1発撃つ終了アニメーション
		/// </summary>
		[Name("mag1_end")]
		[BeforeAttribute(new AnimationID[] { AnimationID.Mag1 })]
		Mag1End = 1001,

		/// <summary>
		/// 強制再生用
		/// </summary>
		ForcedPlay = 2000,
	}

	/// <summary>
	/// アニメーター
	/// </summary>
    private Animator mAnimator = null;

	/// <summary>
	/// モノビヘイビア
	/// </summary>
    public MonoBehaviour mono
    {
        get { return this; }
    }

	/// <summary>
	/// アニメーター参照
	/// </summary>
    public Animator animator
    {
        get { return this.mAnimator; }
    }

	/// <summary>
	/// アニメーションId
	/// </summary>
    public AnimationID mAnimationID = AnimationID.Idle;

	/// <summary>
	/// アニメーションID(デバッグ用)
	/// </summary>
    public int animationID
    {
        get { return (int)this.mAnimationID; }
    }

	/// <summary>
	/// 設定初期化
	/// </summary>
    private void Start()
    {
        // mAnimator stays null until Start; RequireComponent ensures the Animator exists when it
        // is fetched.
        this.mAnimator = this.GetComponent<Animator>();
    }

	/// <summary>
	/// 描画処理
	/// </summary>
	private void OnGUI()
    {
        // idle
        if (GUI.Button(new Rect(10, 10, 100, 100), "idle"))
        {
            this.Play(AnimationID.Idle);
        }

        // run
        if (GUI.Button(new Rect(10, 110, 100, 100), "run"))
        {
            this.Play(AnimationID.Run);
        }

		// mag1
		if (GUI.Button(new Rect(10, 210, 100, 100), "mag"))
        {
			// One button toggles: it requests Mag1End only when Mag1 was the last successful play,
			// otherwise Mag1.
			if (this.mAnimationID == AnimationID.Mag1)
			{
				this.Play(AnimationID.Mag1End);
			}

			else
			{
				this.Play(AnimationID.Mag1);
			}
        }
    }

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="id">アニメーションID</param>
	/// <returns>成功か失敗か</returns>
    public bool Play( int id)
    {
        var key = (AnimationID)id;
        var before = TestAnimator.BeforeAttribute.GetValue(key);
        // ForcedPlay has no Before attribute, so Play(ForcedPlay) and any undefined id return
        // false without reaching AnimatorUtility.
        if (before == null)
        {
            return false;
        }
        if (AnimatorUtility.Play(this, key, StringValueAttributeExtensions.GetName(key), before))
        {
            // The current id changes only on success, so a refused play leaves the mag button
            // toggling from the previous state.
            this.mAnimationID = key;
            return true;
        }

        return false;
    }

	/// <summary>
	/// アニメーションの再生
	/// </summary>
	/// <param name="id">アニメーションID</param>
	/// <returns>成功か失敗か</returns>
    public bool Play(TestAnimator.AnimationID id)
    {
	    return this.Play((int)id);
    }
}
