/*
 * Loads and holds one keyed table of TData records for the singleton manager TManager. Each record
 * is stored under a string idnt. Records come from CSV text, through LocalSetup, BatchSetup or
 * Setup, which all go into setupInternal, or from a saved binary file, through Load or LoadOld.
 * The table is saved with Save or SaveOld. Every load path builds a local dictionary first and
 * swaps it into Dictionary only when the whole load succeeds, then calls the AfterSetup hook. The
 * static accessors Get, TryGet, ContainsId, AllData and Count all read the singleton instance's
 * current Dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

/// <summary>
/// <see cref="TManager"/>の<see cref="TData"/> は1対1であるべき
/// (1対多になると<see cref="AfterSetup"/>が多重に呼ばれる)
/// </summary>
/// <typeparam name="TManager"></typeparam>
/// <typeparam name="TData"></typeparam>
internal abstract partial class Database<TManager, TData> : SingletonMonoBehaviour<TManager>, IDataAfterSetup , IDatabase
    where TData:DatabaseData
    where TManager: Database<TManager, TData>
{
    /// <summary>
    /// Header marker. Both save formats write it first, and both load paths stop with false if it
    /// differs.
    /// </summary>
    static protected readonly string SAVE_MAGIC = "Database";
    /// <summary>
    /// Save-format version. It is written after the magic (and, in the codegen format, after the
    /// client version) and compared exactly on load, so changing it makes every existing save fail
    /// to load.
    /// </summary>
    static protected readonly int DATABASE_SYSTEM_VERSION = 1;
    /// <summary>
    /// Set once for each closed generic type from typeof(TManager).Name. It is passed to the base
    /// constructor and starts every log and error message from this class.
    /// </summary>
    static internal readonly string managerName = TManagerType.Name;

    /// <summary>
    /// The shorter constructors chain into this one, so every manager ends with an empty table and
    /// version 0 after construction.
    /// </summary>
    protected Database(string databaseName, int managerVersion, string autoIdnt, bool autoComment)
        : base(false, managerName)
    {
        DatabaseName = databaseName;
        this.managerVersion = managerVersion;
        this.autoIdnt = autoIdnt;
        this.autoComment = autoComment;
        // Gives Dictionary a non-null value, so the static accessors can be used before any setup
        // has run.
        this.Clear();
    }

    /// <summary>
    /// autoComment defaults to true, so column 0 of each CSV row is read as a row mark unless a
    /// subclass passes false.
    /// </summary>
    protected Database(string databaseName, int managerVersion, string autoIdnt)
        :this(databaseName, managerVersion, autoIdnt, true)
    {
    }

    /// <summary>
    /// The idnt member name comes from DatabaseDefinition.DefaultAutoIdnt unless a subclass
    /// supplies one; a null name switches setupInternal to sequential numbering.
    /// </summary>
    protected Database(string databaseName, int managerVersion)
        : this(databaseName, managerVersion, DatabaseDefinition.DefaultAutoIdnt)
    {
    }

    /// <summary>
    /// 管理しているデータベースの名前
    /// </summary>
    public string DatabaseName { get; protected set; }

    /// <summary>
    /// マネージャーのバージョン
    /// </summary>
    public int managerVersion { get; protected set; }

    /// <summary>
    /// 自動で登録する時の Idnt
    /// null ならないので 0, 1, 2... が入る
    /// </summary>
    public string autoIdnt { get; protected set; }

    /// <summary>
    /// コメント行の処理をするか
    /// </summary>
    public bool autoComment { get; protected set; }

    /// <summary>
    /// 管理しているデータベースのバージョン
    /// </summary>
    public int DatabaseVersion { get; protected set; }

    /// <summary>
    /// 登録されているデータ
    /// </summary>
    protected Dictionary<string, TData> Dictionary { get; set; }

    static internal Type TManagerType
    {
        get
        {
            return typeof(TManager);
        }
    }

    /// <summary>
    /// The record type that setupInternal creates by reflection and searches for the member named
    /// by autoIdnt.
    /// </summary>
    static internal Type TDataType
    {
        get
        {
            return typeof(TData);
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    override protected void OnInitialize()
    {
        // Creation is refused unless Initializer has already finished and this concrete type is
        // listed in DatabaseDefinition.AllManagerTypes.
        if(Initializer.IsInitialized == false)
        {
            throw new Exception(managerName + " wrong generate");
        }
        else if(Array.IndexOf(DatabaseDefinition.AllManagerTypes, this.GetType()) < 0)
        {
            throw new Exception(managerName + " is not found in AllManager");
        }
        // Clears through the singleton Instance rather than this, so the registered instance
        // starts from an empty table and version 0.
        SingletonMonoBehaviour<TManager>.Instance.Clear();
    }

    /// <summary>
    /// [外部からこれをよんでみる]
    /// </summary>
    public void Clear()
    {
        // Swaps in a new dictionary instead of emptying the old one. Key or value collections
        // obtained earlier from AllIdnt or AllData keep pointing at the old contents.
        this.Dictionary = new Dictionary<string, TData>();
        DatabaseVersion = 0;
    }

    /// <summary>
    /// 登録フェイズの解析方法を（細かく/いいかげんに）するか
    /// </summary>
    /// <returns></returns>
    public bool IsNeedDetailedAnalysis()
    {
        // The per-manager choice between the CsvUtility parser (detailed) and
        // EasyAnalyzeTextUtility (lenient) that setupInternal uses.
        return DatabaseDefinition.IsNeedDetailedAnalysis(TManagerType);
    }

    /// <summary>
    /// ローカルから登録する
    /// </summary>
    /// <returns></returns>
    [Obfuscation(Exclude = true)]
    public virtual System.Collections.IEnumerator LocalSetup()
    {
        // Stays false unless setupInternal reports success. The finally block raises a fatal error
        // in every other case, including when an exception leaves the try block.
        bool success = false;
        string path = null;
        try
        {
            string text = string.Empty;
            // Local data always gets DatabaseDefinition.LocalVersion as its DatabaseVersion,
            // whatever the text contains.
            int version = DatabaseDefinition.LocalVersion;
            bool isNeedDetailedAnalysis = DatabaseDefinition.IsNeedDetailedAnalysis(TManagerType);
            bool isNeedProcessAlignedText = false;
            path = string.Format(DatabaseDefinition.LocalPathFormat, DatabaseName);
            // There are three sources. Resources.Load is used when configured, a WWW request is
            // used only for ExternalResourceVersionDatabase, and ExternalResourceManager is used
            // for everything else.
            if(DatabaseDefinition.IsLoadFromResources)
            {
                var asset = Resources.Load(path) as TextAsset;
                // A missing resource makes asset null, and the exception that follows ends the
                // coroutine through the finally block as a failure.
                text = asset.text;
            }
            else if(this.GetType() == typeof(ExternalResourceVersionDatabase))
            {
                // The version database does not use LocalPathFormat. Its path is RootPath, then
                // the platform folder, then VersionFileName.
                path = ExternalResourceDefinition.RootPath;
                path = Utility.PathCombine(path, ExternalResourceDefinition.GetPlatformFolder());
                path = Utility.PathCombine(path, ExternalResourceDefinition.VersionFileName);
                if(path.Contains("://") == false)
                {
                    path = "file://" + path;
                }
                using (var www = new WWW(path))
                {
                    // Suspends the coroutine until the request finishes. A non-null error becomes
                    // an exception, which the finally block reports as a setup failure.
                    yield return www;
                    if(www.error != null)
                    {
                        throw new System.Exception("LocalSetup: ファイルが開けません path=[" + path + "] error=" + www.error);
                    }
                    // Removes a UTF byte-order mark so that it cannot end up in the first cell.
                    text = Utility.EraseUtfBom(www.text);
                    www.Dispose();
                }
            }
            else
            {
                string root = Path.GetDirectoryName(path);
                bool isInternal = false;
                // Runs the loader as a nested coroutine and waits for it. The callback fills text
                // with the loaded asset's text; if the callback never runs, text stays empty and
                // setupInternal parses nothing.
                yield return StartCoroutine(ExternalResourceManager.FunctionalLoadForInitialize<TextAsset>(
                    path,
                    path + ".csv",
                    root,
                    DatabaseName,
                    null,
                    (asset) => {
                        text = asset.text;
                    },
                    isInternal,
                    true
                ));
            }
            // The local path always turns off aligned-text processing and takes the detailed or
            // lenient parser from the manager type.
            success = setupInternal(text, version, isNeedDetailedAnalysis, isNeedProcessAlignedText);
        }
        finally
        {
            if(success == true)
            {
                // NOP
            }
            else
            {
                // 失敗
                int databaseType = DatabaseManager.GetDatabaseType(this.GetType());
                // The "1/" prefix marks a LocalSetup failure. BatchSetup uses "2/" and
                // setupInternal's row errors use "3/", each followed by the database type number.
                string productionErrorInfo = "1/" + databaseType;
                FatalError.Raise(
                    ErrorCode.Database_Setup,
                    productionErrorInfo,
                    managerName + " local-setup data fail path=" + path
                );
            }
        }
    }

    /// <summary>
    /// 登録する
    /// </summary>
    /// <param name="version"></param>
    /// <returns></returns>
    [Obfuscation(Exclude = true)]
    public virtual void BatchSetup(string path, int version)
    {
        bool success = false;
        try
        {
            // Reads the whole file as UTF-8. A read exception skips Setup, and the finally block
            // reports the failure.
            var text = File.ReadAllText(path, Encoding.UTF8);
            // BatchSetup accepts any version number here, unlike LocalSetup, which always uses
            // LocalVersion.
            success = Setup(text, version);
        }
        finally
        {
            if(success == true)
            {
                // NOP
            }
            else
            {
                // 失敗
                int databaseType = DatabaseManager.GetDatabaseType(this.GetType());
                string productionErrorInfo = "2/" + databaseType;
                FatalError.Raise(
                    ErrorCode.Database_Setup,
                    productionErrorInfo,
                    managerName + " local-setup data fail path=" + path
                );
            }
        }
    }

    /// <summary>
    /// 登録する
    /// </summary>
    /// <param name="text"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    public bool Setup(string text, int version)
    {
        bool isNeedDetailedAnalysis = DatabaseDefinition.IsNeedDetailedAnalysis(TManagerType);
        bool isNeedProcessAlignedText = false;
        // Setup reports failure only through its return value; it raises no fatal error itself.
        return setupInternal(text, version, isNeedDetailedAnalysis, isNeedProcessAlignedText);
    }

    /// <summary>
    /// 登録とデバッグ用の色々
    /// </summary>
    /// <returns></returns>
    bool setupInternal(string text, int version, bool isNeedDetailedAnalysis, bool isNeedProcessAlignedText)
    {
        bool result = false;
        int countError = 0;
        // CsvUtility.IsCached is a shared static value. Its previous value is saved here and
        // restored in the finally block, whether parsing succeeds or fails.
        bool beforeIsCached = CsvUtility.IsCached;
        int i = -1;
        try
        {
            CsvUtility.IsCached = true;
            // Sets CsvUtility.CommentTokens from DatabaseDefinition.CsvCommentTokens; this value
            // is not restored afterwards.
            CsvUtility.CommentTokens = DatabaseDefinition.CsvCommentTokens;

            // 解析（これが実は一番重たい）
            int lineCount = 0;
            CsvUtility.GetCsvContainerDataDelegate funcLine = null; // string.Empty を返せば行終端になる
            GetCsvContainerColSizeDelegate funcColSize = null;
            List<List<string>> csvContainer = null;
            // Both branches produce the same row list and the same two accessors, so the loop
            // below does not depend on which parser was used.
            if(isNeedDetailedAnalysis == true)
            {
                csvContainer = CsvUtility.AnalyzeListListString(text);
                lineCount = csvContainer.Count;
                // Returns string.Empty for any column past the end of a short row. Blank cells and
                // missing cells therefore look the same to the row-mark checks.
                funcLine = (aLine,column) =>
                {
                    var line = csvContainer[aLine];
                    if(line.Count <= column)
                    {
                        return string.Empty;
                    }
                    return line[column];
                };
                funcColSize = (aLine) =>
                {
                    return csvContainer[aLine].Count;
                };
            }
            else
            {
                // Only the lenient parser needs the byte-order mark removed here, with a comma as
                // the separator.
                var filteredText = Utility.EraseUtfBom(text);
                csvContainer = EasyAnalyzeTextUtility.Analyze(filteredText, ',', null, true, false, isNeedProcessAlignedText);
                lineCount = csvContainer.Count;
                funcLine = (aLine,column) =>
                {
                    var line = csvContainer[aLine];
                    if(line.Count <= column)
                    {
                        return string.Empty;
                    }
                    return line[column];
                };
                funcColSize = (aLine) =>
                {
                    return csvContainer[aLine].Count;
                };
            }
            
            // 生成したいDatabaseの数を最大値にしておく
            Dictionary<string, TData> local = new Dictionary<string, TData>(lineCount);

            // 自動採番用idnt（ Databaseに<see cref="autoIdnt"/>が定義されていない場合インクリメントしていく）
            int autoIdntOfBase = 0;

            // Checked once, so that AfterSetup is called on each record only when TData implements
            // IDataAfterSetup.
            bool hasIDataAfterSetup = typeof(IDataAfterSetup).IsAssignableFrom(TDataType);

            // Stays null until the first label row; after that, any later label row is handled as
            // an unknown mark.
            System.Collections.IDictionary dicIdnt = null;
            // Rows before DatabaseDefinition.DataStartLine are never read. The index i is kept
            // outside the loop so that the outer catch can report the row that failed.
            for(i=DatabaseDefinition.DataStartLine ;i<lineCount ;i++)
            {
                // コメントの処理
                if(autoComment)
                {
                    // With autoComment on, column 0 decides what each row is. The first label row
                    // builds the column map, data rows go on, comment rows are skipped, and any
                    // other row is skipped too.
                    string commentToken = funcLine(i, 0);
                    if(commentToken == DatabaseDefinition.LabelToken && dicIdnt == null)
                    {
                        // 列にﾗﾍﾞﾙが書かれている
                        int colSize = funcColSize(i);
                        dicIdnt = CsvUtility.MakeColumnDic(funcLine, i, colSize);
                        // NOP (次の行からデータ
                        continue;
                    }
                    else if(commentToken == DatabaseDefinition.DataToken)
                    {
                        // NOP
                    }
                    else if(commentToken == DatabaseDefinition.CommentToken)
                    {
                        // Comment rows are skipped without a warning.
                        continue;
                    }
                    else
                    {
                        // マスターの字下げも考慮して空行でないかCheckする
                        // 空ではない場合は警告だけ吐いておく
                        int colSize = funcColSize(i);
                        // Rows with an unknown mark are always skipped. A warning is logged only
                        // if the row has some non-empty cell, so blank or indented rows pass
                        // quietly.
                        bool isEmpty = CsvUtility.IsEmptyLine(funcLine, i, colSize);
                        if(isEmpty == false)
                        {
                            Debug.LogWarning(managerName + "#Setup wrong comment mark=[" + commentToken + "] line=" + i);
                        }
                        continue;
                    }
                }

                // データ生成
                string idnt = string.Empty;
                TData data = null;
                try
                {
                    // Passing true lets Activator call a non-public parameterless constructor of
                    // TData.
                    data = (TData)Activator.CreateInstance(TDataType, true);
                    // The whole row is passed, including the column-0 mark.
                    data.Deserialize(csvContainer[i]);
                    if(hasIDataAfterSetup == true)
                    {
                        data.AfterSetup();
                    }
                    if(autoIdnt == null)
                    {
                        idnt = null;
                    }
                    else
                    {
                        BindingFlags flag = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.GetField;
                        // Reads the property or field named by autoIdnt from the new record,
                        // public or not, and uses its ToString as the key. If the member is null,
                        // the resulting exception is counted as a row error.
                        idnt = TDataType.InvokeMember(autoIdnt, flag, null, data, null).ToString();
                    }
                }
                catch(Exception e)
                {
                    // A failure while building a record only counts an error and skips the row.
                    // All rows are still parsed, so every bad row is logged before the run fails.
                    Debug.LogWarning(managerName + "#Setup make data fail line=" + i + "\n" + "e=" + e);
                    countError++;
                    continue;
                }
                
                // idnt
                if(autoIdnt == null)
                {
                    // 自動採番用
                    if(string.IsNullOrEmpty(idnt) == false)
                    {
                        throw new Exception("not empty idnt=[" + idnt + "]");
                    }
                    idnt = autoIdntOfBase.ToString();
                    autoIdntOfBase++;
                }
                else
                {
                    // 定義ありデータ用
                    // エラーはとりあえず全部出しておこうか
                    if(string.IsNullOrEmpty(idnt))
                    {
                        // An empty key or a duplicate key throws. The outer catch then stops the
                        // whole setup with line i, and the current table is left unchanged.
                        throw new Exception("empty idnt");
                    }
                    else if(data == null)
                    {
                        throw new Exception("empty data");
                    }
                }

                // ﾃｰﾌﾞﾙに登録
                if(local.ContainsKey(idnt))
                {
                    // 無いことを（事前に）わかっておいてから登録せよ
                    throw new Exception("exist idnt=[" + idnt + "] data=" + data);
                }
                else
                {
                    // A key is added only if no earlier row in this run used it.
                    local.Add(idnt, data);
                }
            }

            // If any row failed, a fatal error is raised with "3/" and the error count, and
            // neither the table nor DatabaseVersion is replaced.
            if(countError > 0)
            {
                int databaseType = DatabaseManager.GetDatabaseType(this.GetType());
                string productionErrorInfo = "3/" + databaseType;
                FatalError.Raise(
                    ErrorCode.Database_Setup,
                    productionErrorInfo,
                    managerName + " make error count=" + countError
                );
            }
            else
            {
                // 登録情報の置き換え
                this.Dictionary = local;
                // The table and its version are replaced together and only on full success, so
                // readers never see a partly loaded table.
                this.DatabaseVersion = version;

                // チェック
                this.AfterSetup();

                // The log records which parser ran and whether aligned text was processed.
                Debug.Log(managerName + "#Setup success version=" + version + " count=" + local.Count + " analyze="
                    + (isNeedDetailedAnalysis == true ? "CsvUtility" : "EasyAnalyzeTextUtility")
                    + (isNeedProcessAlignedText == true ? "(aligned)" : ""));
                result = true;
            }

        }
        catch(Exception e) {
            
            // Any exception in parsing or registration ends up here. It is logged with the current
            // row index and makes setupInternal return false without raising a fatal error.
            Debug.LogWarning(managerName + "#Setup fail line=" + i + " e=" + e);

        }
        finally
        {
            // Restored even when parsing throws, so a failed setup does not leave caching on.
            CsvUtility.IsCached = beforeIsCached;
        }
        if(result == true)
        {
            // The dump is written after the cache flag has been restored, and only after a
            // successful setup.
            if(DatabaseDefinition.IsDumpLog)
            {
                this.DumpLog();
            }
        }
        return result;
    }

    /// <summary>
    /// すべてやり終えたときに実行される
    /// </summary>
    [Obfuscation(Exclude = true)]
    public virtual void AfterSetup()
    {
    }

    /// <summary>
    /// Additional process after all databases were loaded.
    /// </summary>
    [Obfuscation(Exclude = true)]
    public virtual void ProcessAfterAllDatabasesCreated()
    {
        // Reads AllData from the singleton instance, so it goes through that instance's current
        // records whichever object it is called on.
        foreach (var item in Database<TManager, TData>.AllData) {
            item.ProcessAfterAllDatabasesCreated();
        }
    }
    
    /// <summary>
    /// ログの吐き出し
    /// 基本的に<see cref="Setup(string, int)"/>で<see cref="DatabaseDefinition.IsDumpLog"/>=true で自動的に呼ばれる
    /// どちらかというと低レベルなAPIとして自己責任利用
    /// </summary>
    public void DumpLog()
    {
        // Writes the manager, its version, DatabaseVersion, the count and each key with its record
        // between START and END markers, then flushes.
        DumpLog log = new DumpLog();
        log.Append("===== START =========================");
        // Every value is read from the singleton Instance, not from this.
        log.Append("Manager = " + SingletonMonoBehaviour<TManager>.Instance);
        log.Append("ManagerVersion = " + SingletonMonoBehaviour<TManager>.Instance.managerVersion);
        log.Append("MastartVersion = " + SingletonMonoBehaviour<TManager>.Instance.DatabaseVersion);
        log.Append("Count = " + Count);
        var dic = SingletonMonoBehaviour<TManager>.Instance.Dictionary;
        foreach(var kvp in dic)
        {
            log.Append("[" + kvp.Key + "] = " + kvp.Value);
        }
        log.Append("====== END ========================");
        log.Flush();
    }

    /// <summary>
    /// データベース削除
    /// 違うバージョンのデータベースの残骸をなんとかするには消すしかない
    /// </summary>
    public void Delete()
    {
        // Deletes only the codegen file. Its name is SaveFileNameFormat with ".db" replaced by
        // "_codegen_enc.db", so a name such as X.db becomes X_codegen_enc.db. Files written by
        // SaveOld keep the plain name and are not deleted.
        string folderPath = DatabaseDefinition.GetSaveFolderPath();
        string fileName = string.Format(DatabaseDefinition.SaveFileNameFormat, DatabaseName);
        fileName = fileName.Replace(".db", "_codegen_enc.db");
        SaveUtility.Delete(folderPath, fileName);
    }
    
    /// <summary>
    /// セーブ
    /// </summary>
    public bool Save()
    {
        bool result = false;
        try
        {
            // Saves in the codegen format, always encrypted, to the default location.
            result = this.SaveWithCodeGenerator(true);
        }
        finally
        {
            if(result == false)
            {
                // On a false result, and also when an exception is escaping, the codegen file is
                // deleted so that no half-written file stays for a later Load.
                this.Delete();
            }
        }
        return result;
    }
    
    /// <summary>
    /// セーブ
    /// </summary>
    public bool SaveOld()
    {
        // The folder is created if it is missing. A failure here is only logged, and the save
        // still tries to write.
        string path = DatabaseDefinition.GetSaveFolderPath();

        try
        {
            if(!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }
        catch(Exception e)
        {
            Debug.LogWarning("HttpDownloader create folder fail folderPath=[" + path + "] e=" + e);
        }
        
        string fileName = string.Format(DatabaseDefinition.SaveFileNameFormat, DatabaseName);

        // The app code callback is a shared static value, so every save or load sets it again
        // right before calling SaveUtility.
        SaveUtility.OverrideAppCodeCallback = KeyManager.GetAppCode;
        bool result = SaveUtility.Save(
            path,
            fileName,
            true,
            DatabaseDefinition.SaveEncryptKey,
            DatabaseDefinition.SaveEncryptIV,
            DatabaseDefinition.SaveOption,
            (stream) =>
            {
                // The legacy format uses BinaryFormatter. It writes the magic, then the system,
                // manager and database versions and the count, all as strings, then a key and a
                // record for each entry.
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, SAVE_MAGIC);
                formatter.Serialize(stream, DATABASE_SYSTEM_VERSION.ToString());
                formatter.Serialize(stream, managerVersion.ToString());
                formatter.Serialize(stream, DatabaseVersion.ToString());
                bool beforeIsCached = SerializeUtility.IsCached;
                try
                {
                    SerializeUtility.IsCached = true;
                    // Records are serialized with SerializeUtility caching turned on; the previous
                    // setting is restored in the finally block.
                    formatter.Serialize(stream, Dictionary.Count.ToString());                    
                    foreach(KeyValuePair<string, TData> kvp in Dictionary)
                    {
                        formatter.Serialize(stream, kvp.Key);
                        formatter.Serialize(stream, kvp.Value);
                    }
                }
                finally
                {
                    SerializeUtility.IsCached = beforeIsCached;
                }
                Debug.Log(managerName + "#Save success version=" + DatabaseVersion + " count=" + Dictionary.Count);
                return true;
            }
        );
        if (result == false)
        {
            Debug.LogWarning(managerName + " save fail");
        }
        return result;
    }

    /// <summary>
    /// ロード
    /// </summary>
    public bool Load()
    {
        bool result = false;
        try
        {
            result = this.LoadWithCodeGenerator(true);
        }
        finally
        {
            if(result == false)
            {
                this.Delete();
            }
        }
        return result;
    }

    /// <summary>
    /// ロード
    /// </summary>
    public bool LoadOld()
    {
        // LoadOld reads the plain file name, not the codegen name.
        string path = DatabaseDefinition.GetSaveFolderPath();
        string fileName = string.Format(DatabaseDefinition.SaveFileNameFormat, DatabaseName);

        SaveUtility.OverrideAppCodeCallback = KeyManager.GetAppCode;
        bool result = SaveUtility.Load(
            path,
            fileName,
            true,
            DatabaseDefinition.SaveEncryptKey,
            DatabaseDefinition.SaveEncryptIV,
            (stream) =>
            {
                IFormatter formatter = new BinaryFormatter();

                // Reads the header in the order SaveOld wrote it. A wrong magic, system version or
                // manager version returns false before the table is touched.
                string magic = (string)formatter.Deserialize(stream);
                if(magic != SAVE_MAGIC)
                {
                    Debug.LogWarning(managerName + " load wrong magic  load=[" + magic + "] now=[" + SAVE_MAGIC + "]");
                    return false;
                }

                int systemVersion = int.Parse((string)formatter.Deserialize(stream));
                if(systemVersion != DATABASE_SYSTEM_VERSION)
                {
                    Debug.LogWarning(managerName + " load wrong manager-base-version load=" + systemVersion + " now=" + DATABASE_SYSTEM_VERSION);
                    return false;
                }

                systemVersion = int.Parse((string)formatter.Deserialize(stream));
                if(systemVersion != managerVersion)
                {
                    Debug.LogWarning(managerName + " load wrong manager-version load=" + systemVersion + " now=" + managerVersion);
                    return false;
                }

                // The stored database version is not checked; it is adopted as DatabaseVersion
                // once all records have been read.
                int mastartVersion = int.Parse((string)formatter.Deserialize(stream));

                Dictionary<string, TData> local = null;
                bool beforeIsCached = SerializeUtility.IsCached;
                try
                {
                    SerializeUtility.IsCached = true;
                    local = new Dictionary<string, TData>();
                    // The count is parsed as a long. Each entry is read as a key string, then a
                    // record cast to TData; a failed cast throws out of the callback.
                    long count = long.Parse((string)formatter.Deserialize(stream));
                    for(long i=0 ;i<count ;i++)
                    {
                        string idnt = (string)formatter.Deserialize(stream);
                        var item = formatter.Deserialize(stream);
                        var data = (TData)item;
                        local.Add(idnt, data);
                    }
                }
                finally
                {
                    SerializeUtility.IsCached = beforeIsCached;
                }
                // The swap happens only after every entry has been read, so an exception partway
                // leaves the old table in place.
                this.Dictionary = local;
                this.DatabaseVersion = mastartVersion;

                // チェック
                this.AfterSetup();
                Debug.Log(managerName + "#Load success version=" + mastartVersion + " count=" + local.Count);
                return true;
            }
        );
        if(result == true)
        {
            if(DatabaseDefinition.IsDumpLog)
            {
                this.DumpLog();
            }
        }
        if(result == false)
        {
	        Debug.LogWarning(managerName + " load fail");
        }
        return result;
    }

    /// <summary>
    /// セーブ
    /// </summary>
    public bool SaveWithCodeGenerator(bool isNeedEncrypt = true, string filePath = null)
    {
        // An explicit filePath overrides both the folder and the file name; otherwise the default
        // save folder and the codegen name are used.
        string folderPath;
        if (filePath != null)
        {
            folderPath = Path.GetDirectoryName(filePath);
        }
        else
        {
            folderPath = DatabaseDefinition.GetSaveFolderPath();
        }
        string codeGenFileName;
        if (filePath != null)
        {
            codeGenFileName = Path.GetFileName(filePath);
        }
        else
        {
            codeGenFileName = string.Format(DatabaseDefinition.SaveFileNameFormat, DatabaseName).Replace(".db", "_codegen_enc.db");
        }

        SaveUtility.OverrideAppCodeCallback = KeyManager.GetAppCode;
        bool result = SaveUtility.Save(
            folderPath,
            codeGenFileName,
            isNeedEncrypt,
            DatabaseDefinition.SaveEncryptKey,
            DatabaseDefinition.SaveEncryptIV,
            DatabaseDefinition.SaveOption,
            (stream) =>
            {
                // SaveUtility supplies the stream, and Serialize writes the whole table into it;
                // its return value becomes the save result.
                return Serialize(stream);
            }
        );
        if (result == false)
        {
            Debug.LogWarning(managerName + " save fail");
        }
        return result;
    }

    public bool Serialize(Stream stream)
    {
        // The writer is not disposed, which leaves the stream open for SaveUtility, because
        // disposing a BinaryWriter would close the stream.
        var writer = new BinaryWriter(stream);
        writer.Write(SAVE_MAGIC);
        // The codegen header writes the client version second. Deserialize rejects the file once
        // the client version changes.
        writer.Write(NetworkDefinition.ClientVersion);
        writer.Write(DATABASE_SYSTEM_VERSION);
        writer.Write(managerVersion);
        writer.Write(DatabaseVersion);

        try {
            // Header writes are outside the catch, so an exception there goes to the caller
            // instead of returning false.
            writer.Write(Dictionary.Count);

            try {

                foreach (KeyValuePair<string, TData> kvp in Dictionary) 
                {
                    writer.Write(kvp.Key);
                    if (kvp.Value != null) 
                    {
                        var kvpValue = kvp.Value;
                        // Each record writes itself through its own Serialize method; the false
                        // argument is passed unchanged. Create must read records back in the same
                        // layout.
                        kvpValue.Serialize(writer, false);
                    } 
                    else
                    {
                        Debug.LogWarning("ぬるぽ");
                    }
                }

            } catch (Exception ex) {
                // An exception while writing a key or a record is logged and makes Serialize
                // return false. Save then deletes the file.
                Debug.LogWarning(" e=" + ex);
                return false;
            }
        }
        finally 
        {
            writer = null;
        }

        Debug.Log(managerName + "#Serialize(CodeGen) success version=" + DatabaseVersion + " count=" + Dictionary.Count);
        return true;
    }

    /// <summary>
    /// ロード
    /// </summary>
    public bool LoadWithCodeGenerator(bool isNeedDecrypt = true, string filePath = null)
    {
        string folderPath;
        if (filePath != null)
        {
            folderPath = Path.GetDirectoryName(filePath);
        }
        else
        {
            folderPath = DatabaseDefinition.GetSaveFolderPath();
        }
        string codeGenFileName;
        if (filePath != null)
        {
            codeGenFileName = Path.GetFileName(filePath);
        }
        else
        {
            codeGenFileName = string.Format(DatabaseDefinition.SaveFileNameFormat, DatabaseName).Replace(".db", "_codegen_enc.db");
        }

        // Uses the same folder, name and key choices as SaveWithCodeGenerator, so the file written
        // by one save is the file read by the matching load.
        SaveUtility.OverrideAppCodeCallback = KeyManager.GetAppCode;
        bool result = SaveUtility.Load(
            folderPath,
            codeGenFileName,
            isNeedDecrypt,
            DatabaseDefinition.SaveEncryptKey,
            DatabaseDefinition.SaveEncryptIV,
            (stream) =>
            {
                // The load result is Deserialize's result. A false here makes Load delete the
                // file.
                return Deserialize(stream);
            }
        );
        if(result == true)
        {
            if(DatabaseDefinition.IsDumpLog)
            {
                this.DumpLog();
            }
        }
        if (result == false)
        {
            Debug.LogWarning(managerName + " load fail");
        }
        return result;
    }

    public bool Deserialize(Stream stream)
    {
        // Reads the header in the same order Serialize wrote it: magic, client version, system
        // version, manager version, database version.
        BinaryReader reader = new BinaryReader(stream);

        // 1 マジック
        string magic = reader.ReadString();
        // Any header mismatch returns false before the table is touched. Through Load, the stale
        // file is then deleted.
        if(magic != SAVE_MAGIC)
        {
            Debug.LogWarning(managerName + " load wrong magic  load=[" + magic + "] now=[" + SAVE_MAGIC + "]");
            return false;
        }

        // 2 クライアントバージョン
        magic = reader.ReadString();
        // Compares the saved client version string with the current one exactly; any difference
        // rejects the whole file.
        if(magic != NetworkDefinition.ClientVersion)
        {
            Debug.LogWarning(managerName + " load wrong client-version load=[" + magic + "] now=[" + NetworkDefinition.ClientVersion + "]");
            return false;
        }

        // 3 セーブシステムバージョン
        int systemVersion = reader.ReadInt32();
        if(systemVersion != DATABASE_SYSTEM_VERSION)
        {
            Debug.LogWarning(managerName + " load wrong manager-base-version load=" + systemVersion + " now=" + DATABASE_SYSTEM_VERSION);
            return false;
        }

        // 4 マネージャーのバージョン
        systemVersion = reader.ReadInt32();
        // A change in a subclass's managerVersion rejects every file saved with the old value.
        if(systemVersion != managerVersion)
        {
            Debug.LogWarning(managerName + " load wrong manager-version load=" + systemVersion + " now=" + managerVersion);
            return false;
        }

        // 5 マスターデータのバージョン
        int mastartVersion = reader.ReadInt32();

        // データ
        Dictionary<string, TData> local = null;
        try
        {
            // A negative count makes the Dictionary constructor throw. That happens outside the
            // inner catch, so the exception goes to the caller instead of returning false.
            int count = reader.ReadInt32();

            // The stored count is used as the initial capacity.
            local = new Dictionary<string, TData>(count);
            try
            {
                bool hasIDataAfterSetup = typeof(IDataAfterSetup).IsAssignableFrom(typeof(TData));

                for(long i=0 ;i<count ;i++)
                {
                    string idnt = reader.ReadString();

                    // The virtual Create reads one record. Subclasses override it to read back
                    // what their records wrote in Serialize.
                    TData data = (TData)Create(reader);
                    if(hasIDataAfterSetup == true)
                    {
                        // Records get their own AfterSetup here as in setupInternal, but only when
                        // TData implements IDataAfterSetup.
                        data.AfterSetup();
                    }
                    local.Add(idnt, data);
                }
            }
            catch(Exception ex)
            {
                Debug.LogWarning(" e=" + ex);
                // A failure while reading, or a duplicate key from local.Add, returns false and
                // leaves the current table as it was.
                return false;
            }
        }
        finally
        {
            reader = null;
        }

        // Swapped only after every record has been read, then the manager's AfterSetup hook runs
        // on the new contents.
        this.Dictionary = local;
        this.DatabaseVersion = mastartVersion;

        // つなぎ
        this.AfterSetup();

        Debug.Log(managerName + "#Deserialize(CodeGen) success version=" + DatabaseVersion + " count=" + Dictionary.Count);
        return true;
    }

    /// <summary>
    /// データのデシリアイズ用のCreate
    /// </summary>
    /// <param name="reader"></param>
    /// <returns></returns>
    internal virtual DatabaseData Create(BinaryReader reader)
    {
        // The base version reads nothing and returns null.
        return null;
    }

    /// <summary>
    /// Gives the number of parsed cells in one CSV row; setupInternal uses it to size label and
    /// blank-row checks.
    /// </summary>
    delegate int GetCsvContainerColSizeDelegate(int line);

    /// <summary>
    /// データの処理（基本的にスプレッドシートからの更新が多いので大外にデリゲート作成できるようにしておいた）
    /// </summary>
    /// <param name="newData"></param>
    protected delegate void SetupFromCsvDelegate(TData newData);

    /// <summary>
    /// 登録されたすべてのキーを返す
    /// </summary>
    static internal Dictionary<string, TData>.KeyCollection AllIdnt
    {
        get
        {
            // GetInstance is called before Instance is read; every static accessor below follows
            // the same pattern.
            SingletonMonoBehaviour<TManager>.GetInstance();
            Dictionary<string, TData> local = SingletonMonoBehaviour<TManager>.Instance.Dictionary;
            // Returns a live view of the dictionary that is current at this moment. After a later
            // Clear, Setup or Load replaces Dictionary, the view still shows the old table.
            return local.Keys;
        }
    }

    /// <summary>
    /// 登録されたすべてのものを返す
    /// </summary>
    static internal Dictionary<string, TData>.ValueCollection AllData
    {
        get
        {
            SingletonMonoBehaviour<TManager>.GetInstance();
            Dictionary<string, TData> local = SingletonMonoBehaviour<TManager>.Instance.Dictionary;
            return local.Values;
        }
    }

    /// <summary>
    /// 登録されたすべてのものをArrayとして返す
    /// </summary>
    static internal TData[] AllDataToArray
    {
        get
        {
            SingletonMonoBehaviour<TManager>.GetInstance();
            Dictionary<string, TData> local = SingletonMonoBehaviour<TManager>.Instance.Dictionary;
            // Unlike AllData, this copies the records into a new array, so the result does not
            // change with later reloads.
            TData[] result = new TData[local.Values.Count];
            local.Values.CopyTo(result, 0);
            return result;
        }
    }

    /// <summary>
    /// データ数
    /// </summary>
    static internal long Count
    {
        get
        {
            SingletonMonoBehaviour<TManager>.GetInstance();
            // Widened to long from the dictionary's int count.
            return SingletonMonoBehaviour<TManager>.Instance.Dictionary.Count;
        }
    }

    /// <summary>
    /// 登録されているかObject版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    public bool ContainsId(object idnt)
    {
	    // Goes through ToString, so the int 5, the long 5 and the string "5" all check the same
	    // key.
	    return Database<TManager, TData>.ContainsId(idnt.ToString());
    }

    /// <summary>
    /// 登録されているかString型版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal bool ContainsId(string idnt)
    {
        SingletonMonoBehaviour<TManager>.GetInstance();
        var manager = SingletonMonoBehaviour<TManager>.Instance;
        // Keys are compared as exact strings: "05" and "5" are different keys.
        return manager.Dictionary.ContainsKey(idnt);
    }

    /// <summary>
    /// 登録されているかint型版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal bool ContainsId(int idnt)
    {
        return Database<TManager, TData>.ContainsId(idnt.ToString());
    }

    /// <summary>
    /// 登録されているかlong型版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal bool ContainsId(long idnt)
    {
        return Database<TManager, TData>.ContainsId(idnt.ToString());
    }

    /// <summary>
    /// 取得 string idnt版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal TData Get(string idnt)
    {
        SingletonMonoBehaviour<TManager>.GetInstance();
        var manager = SingletonMonoBehaviour<TManager>.Instance;
        TData result;
        // A missing key raises a fatal error instead of returning a flag. Use TryGet when a
        // missing key is expected.
        if(manager.Dictionary.TryGetValue(idnt, out result) == false)
        {
            // DATABASE_NOTFOUND
            int productionStartValue = GameManager.StartProcessValue;
            // The database type is looked up from the manager type for the error details.
            int databaseType = DatabaseManager.GetDatabaseType(typeof(TManager));

            long productionServerTime = 0;
            try
            {
                // A numeric idnt is put into the error info as a number; a non-numeric one leaves
                // 0. For example, "42" gives ".../42" and "abc" gives ".../0".
                productionServerTime = Convert.ToInt64(idnt);
            }
            catch
            {
                // 失敗したらデフォルトのままにしておく
            }
            string productionMessageServerInfo = string.Empty + productionStartValue + "/" + databaseType + "/" + productionServerTime;
            FatalError.Raise(
                ErrorCode.Database_Get,
                productionMessageServerInfo,
                "nothing data. database=" + managerName + " idnt=[" + idnt + "]"
            );
        }
        // When the key is missing, TryGetValue has set result to null, and that is what is
        // returned if FatalError.Raise gives control back.
        return result;
    }

    /// <summary>
    /// 取得 int idnt版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal TData Get(int idnt)
    {
        return Database<TManager, TData>.Get(idnt.ToString());
    }

    /// <summary>
    /// 取得 long idnt版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal TData Get(long idnt)
    {
        return Database<TManager, TData>.Get(idnt.ToString());
    }

    /// <summary>
    /// 安全に取得 string idnt版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal bool TryGet(string idnt, out TData data)
    {
        SingletonMonoBehaviour<TManager>.GetInstance();
        var manager = SingletonMonoBehaviour<TManager>.Instance;
        if(manager.Dictionary.TryGetValue(idnt, out data) == false)
        {
            // A miss only logs a warning and returns false, with data set to null by TryGetValue.
            Debug.LogWarning("nothing data. database=" + managerName + " idnt=[" + idnt + "]");
            return false;
        }
        return true;
    }

    /// <summary>
    /// 安全に取得 int idnt版
    /// </summary>
    /// <param name="idnt"></param>
    /// <returns></returns>
    static internal bool TryGet(int idnt, out TData data)
    {
        // Converts the int with ToString, so it finds the same entries as the string key "5" for
        // 5.
        return Database<TManager, TData>.TryGet(idnt.ToString(), out data);
    }
}
