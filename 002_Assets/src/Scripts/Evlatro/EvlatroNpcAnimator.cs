/*
 * Plays NPC animations only when the prerequisite IDs attached to each AnimationID through Before
 * attributes allow it. Play reads those attributes by reflection and passes the ID, its name and
 * the prerequisite list to AnimatorUtility.Play. It records the new ID only when that call reports
 * success.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public sealed class EvlatroNPCAnimator : MonoBehaviour,IAnimator {

	/// <summary>
	/// 前提モーションを指定する複製可能Attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public abstract class ArrayAttribute : Attribute {

		protected ArrayAttribute(AnimationID[] value) {
			this.Value = value;
		}

		public AnimationID[] Value { get; private set; }

		/// <summary>
		/// Looks up the enum member's field by its name; an integer with no named member, or a
		/// member without the attribute, gives null.
		/// </summary>
		protected static AnimationID[] Get(AnimationID enumValue) {
			var fieldName = enumValue.ToString();
			var fieldInfo = enumValue.GetType().GetField( fieldName );
			if( fieldInfo == null ) {
				return null;
			}
			var attribute = Attribute.GetCustomAttribute(fieldInfo, typeof(ArrayAttribute)) as ArrayAttribute;
			return attribute != null ? attribute.Value : null;
		}
	}

	/// <summary>
	/// この値のモーションが再生される前（前提）のモーションを指定するAttribute.
	/// 前提のモーションは複数指定できる（OR）.
	/// </summary>
	public sealed class BeforeAttribute : ArrayAttribute {

		public BeforeAttribute( AnimationID[] value ) : base( value ) { }

		public static AnimationID[] GetValue( AnimationID id ) {
			return Get( id );
		}
	}

	/// <summary>
	/// モーションのID.
	/// </summary>
	public enum AnimationID {
		
		/// <summary>
		/// 待機
		/// </summary>
		[BeforeAttribute( new []{ AnimationID.ForcedPlay } )]
		[Name("idle")]
		Idle = 0,

		/// <summary>
		/// 走る
		/// </summary>
		[Before( new [] { AnimationID.Idle, AnimationID.Walk } )]
		[Name("run")]
		Run = 1,

		/// <summary>
		/// 歩く
		/// </summary>
		[Before( new [] { AnimationID.Idle, AnimationID.Run } )]
		[Name("walk")]
		Walk = 2,

		/// <summary>
		/// 前提条件を無視して再生する特殊なID.
		/// </summary>
		ForcedPlay = 2000,
	}
	
	/// <summary>
	/// Starts at Idle (0), so a first Play(Idle) returns true without playing anything.
	/// </summary>
	private Animator mAnimator;
	private AnimationID mAnimationID;

	/// <summary>
	/// IAnimatorの実装.
	/// </summary>
	public MonoBehaviour mono { get { return this; } }

	/// <summary>
	/// IAnimatorの実装.
	/// </summary>
	public Animator animator { get { return mAnimator; } }

	/// <summary>
	/// IAnimatorの実装.
	/// </summary>
	public int animationID { get { return (int)mAnimationID; } }

	/// <summary>
	/// Start.
	/// </summary>
	public void Start () {
		// The Animator is fetched in Start, so Play returns false until Start has run.
		mAnimator = GetComponent<Animator>();
	}

	/// <summary>
	/// IAnimatorの実装.
	/// </summary>
	public bool Play(int id) {
		if( animator == null ) {
			return false;
		}
		
		if( id == animationID ) {
			return true;
		}

		var playID = (AnimationID)id;
		var befores = BeforeAttribute.GetValue( playID );
		// ForcedPlay has no Before attribute, so playing it directly returns false here; it
		// appears only as a prerequisite of Idle.
		if( befores == null ) {
			return false;
		}
		if( AnimatorUtility.Play( this, playID, playID.GetName(), befores ) ) {
			mAnimationID = playID;
			return true;
		}
		return false;
	}

	/// <summary>
	/// IAnimatorの実装.
	/// </summary>
	public bool Play( AnimationID id ) {
		return Play((int)id);
	}
}
