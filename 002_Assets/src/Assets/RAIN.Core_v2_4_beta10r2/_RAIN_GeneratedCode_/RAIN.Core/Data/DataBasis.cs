using System;
using System.Runtime.Serialization;

/// <summary>
/// CSVにおける基本コンテナクラス
/// </summary>
[Serializable]
internal abstract class DataBasis : ICloneable, ISerializable, IDataAfterSetup
{
    /// <summary>
    /// シリアライズのかけ方を一括で変更するための変数
    /// </summary>
    protected static readonly bool SERIALIZABLE = true;

    /// <summary>
    /// インスタンス情報のテキスト化
    /// 独自のToStringメソッドを実装するとこわれるので、メソッドは固定
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        return Utility.ToDefaultString(this, SERIALIZABLE);
    }

    /// <summary>
    /// 生成済みのインスタンスとの比較
    /// </summary>
    /// <param name="right">左辺</param>
    /// <returns>比較結果</returns>
    public override bool Equals(object right)
    {
        return Utility.AllFieldsEquals(this, right, SERIALIZABLE);
    }

    /// <summary>
    /// ハッシュ値の取得
    /// </summary>
    /// <returns>ハッシュ値</returns>
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// 指定した生成元でインスタンス生成
    /// </summary>
    /// <returns>ディープコピー生成</returns>
    public object Clone()
    {
		DataBasis clone = CreateInstance();
		// The new instance's constructor runs first, then its fields are replaced by this
		// instance's.
		clone.CopyFrom( this );
        return clone;
    }
	
	/// <summary>
	/// 初期設定で再生成する
	/// </summary>
	internal void Clear()
	{
		DataBasis data = CreateInstance();
		// Fields are overwritten from a fresh default instance rather than replacing this object,
		// so references held elsewhere stay valid; AfterSetup runs again through CopyFrom.
		CopyFrom( data );
	}
	
	/// <summary>
	/// インスタンスの生成
	/// </summary>
	/// <returns></returns>
    internal DataBasis CreateInstance()
    {
		Type type = this.GetType();
		// The true argument lets a non-public parameterless constructor be used. Each subclass
		// must still have one, or this call throws. Using the runtime type makes the copy the
		// concrete subclass, not the abstract base.
		DataBasis clone = Activator.CreateInstance( type, true ) as DataBasis;
		return clone;
	}
	
    /// <summary>
    /// 指定インスタンスからコピー構築
    /// </summary>
    /// <param name="src">コピー元</param>
    internal virtual void CopyFrom( object src )
    {
		this.CopyFromNotCallAfterSetup( src );
		// Runs after every field is copied, so values derived in AfterSetup come from the copied
		// data. Overrides that add copying belong in CopyFromNotCallAfterSetup, so this still runs
		// only once.
		this.AfterSetup();
	}
	
    /// <summary>
    /// 指定インスタンスからコピー構築(ただしAfterSetupは呼ばない)
    /// </summary>
    /// <param name="src">コピー元</param>
    protected virtual void CopyFromNotCallAfterSetup( object src )
    {
		Utility.AllFieldsCopy( this, src, SERIALIZABLE );
	}

    /// <summary>
    /// CSV構築後の再計算
	/// このクラスをカスタマイズする場合は基本的にはこのメソッドを再定義して
    /// インスタンス内で構築することを推奨する
    /// </summary>
    public virtual void AfterSetup()
    {
	}

	/// <summary>
    /// 指定インスタンスからシリアライズデータ構築
    /// </summary>
    /// <param name="info">シリアライズ情報</param>
    /// <param name="context">シリアライズコンテキスト</param>
	public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
	{
		SerializeUtility.GetObjectData( this, info, context );
    }

    /// <summary>
    /// 指定インスタンスからCSVをシリアライズ化
    /// </summary>
    /// <param name="csvContainer">CsvDataContainerを返すデリゲートメソッド</param>
    /// <param name="line">行番号</param>
    /// <param name="columnDic">列番号登録先</param>
    internal void SetupFromCsv( CsvUtility.GetCsvContainerDataDelegate csvContainer, int line, System.Collections.IDictionary columnDic )
    {
		CsvUtility.SetupFromCsv( this, csvContainer, line, columnDic, SERIALIZABLE, DatabaseManager.MasterDBRegion.ToString());
    }
}
