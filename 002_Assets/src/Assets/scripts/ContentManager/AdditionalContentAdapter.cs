using System.Collections;
using UnityEngine;

/// <summary>
/// 標準的な AdditionalContent 実装（通常コンテンツの上に重ねる画面）
/// </summary>
internal class AdditionalContentAdapter : MonoBehaviour, IContent, IAdditionalContent
{
	/// <summary>
	/// 優先度（DepthDefinition の奥行きの名前。インスペクターで指定する）
	/// 未指定ならクラス名と同じ名前の奥行き、それも無ければ AppliDialog
	/// </summary>
	[SerializeField]
	[Popup(typeof(DepthDefinition))]
	string priorityDepthName = null;

	/// <summary>
	/// 優先度（大きいほど上）
	/// </summary>
	public virtual float Priority
	{
		get
		{
			float value;
			if (!string.IsNullOrEmpty(priorityDepthName) && DepthDefinitionUtility.GetValue(priorityDepthName, out value))
			{
				return value;
			}
			if (DepthDefinitionUtility.GetValue(GetType().Name, out value))
			{
				return value;
			}
			return DepthDefinition.AppliDialog;
		}
	}

	/// <summary>
	/// 下のコンテンツを表示したままにするか
	/// </summary>
	public virtual bool LowerVisible
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 下のコンテンツを操作可能にしておくか
	/// </summary>
	public virtual bool LowerControl
	{
		get
		{
			return true;
		}
	}

	/// <summary>
	/// 外部制御可能表示フラグ
	/// </summary>
	bool managementVisible = false;
	public virtual bool ManagementVisible
	{
		get
		{
			return managementVisible;
		}
		set
		{
			if (managementVisible != value)
			{
				managementVisible = value;
				UpdateVisible();
			}
		}
	}

	/// <summary>
	/// ローカルデータによる表示フラグ
	/// </summary>
	bool localVisible = false;
	internal virtual bool LocalVisible
	{
		get
		{
			return localVisible;
		}
		set
		{
			if (localVisible != value)
			{
				localVisible = value;
				UpdateVisible();
			}
		}
	}

	/// <summary>
	/// 表示フラグ組み立て
	/// </summary>
	protected void UpdateVisible()
	{
		Visible = managementVisible && localVisible;
		UpdateControl();
	}

	/// <summary>
	/// 表示フラグ
	/// </summary>
	bool visible = false;
	internal bool Visible
	{
		get
		{
			return visible;
		}
		private set
		{
			if (visible != value)
			{
				visible = value;
				OnVisibleChanged(false);
			}
		}
	}

	/// <summary>
	/// 表示フラグ変更イベント
	/// </summary>
	/// <param name="initial">初期設定イベント</param>
	protected virtual void OnVisibleChanged(bool initial)
	{
	}

	/// <summary>
	/// 外部制御可能操作フラグ
	/// </summary>
	bool managementControl = false;
	public virtual bool ManagementControl
	{
		get
		{
			return managementControl;
		}
		set
		{
			if (managementControl != value)
			{
				managementControl = value;
				UpdateControl();
			}
		}
	}

	/// <summary>
	/// ローカルデータによる操作フラグ
	/// </summary>
	bool localControl = false;
	internal virtual bool LocalControl
	{
		get
		{
			return localControl;
		}
		set
		{
			if (localControl != value)
			{
				localControl = value;
				UpdateControl();
			}
		}
	}

	/// <summary>
	/// 操作フラグ組み立て
	/// </summary>
	protected void UpdateControl()
	{
		Control = managementControl && localControl && visible;
	}

	/// <summary>
	/// 操作フラグ
	/// </summary>
	bool control = false;
	internal bool Control
	{
		get
		{
			return control;
		}
		private set
		{
			if (control != value)
			{
				control = value;
				OnControlChanged(false);
			}
		}
	}

	/// <summary>
	/// 操作フラグ変更イベント
	/// </summary>
	/// <param name="initial">初期設定イベント</param>
	protected virtual void OnControlChanged(bool initial)
	{
	}

	/// <summary>
	/// Contentを識別するID名を取得
	/// </summary>
	public virtual string Identifier
	{
		get
		{
			return GetType().Name;
		}
	}

	/// <summary>
	/// 初期化済みか
	/// </summary>
	internal bool Initialized { get; private set; }

	/// <summary>
	/// 生成時に初期化する
	/// </summary>
	protected virtual void Awake()
	{
		OnInitialize();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	internal virtual void OnInitialize()
	{
		Initialized = true;

		OnControlChanged(true);
		OnVisibleChanged(true);

		LocalControl = true;
		LocalVisible = true;
	}

	/// <summary>
	/// 開始
	/// </summary>
	protected virtual IEnumerator Start()
	{
		Debug.Log("AdditionalContent[" + Identifier + "] Start");
		yield break;
	}

	/// <summary>
	/// ContentManager に付け加えられた
	/// </summary>
	public virtual void OnAttach()
	{
		if (!Initialized)
		{
			OnInitialize();
		}
	}

	/// <summary>
	/// ContentManager から外された
	/// </summary>
	public virtual void OnDetach()
	{
	}

	/// <summary>
	/// 独自情報
	/// </summary>
	public override string ToString()
	{
		return base.ToString();
	}
}
