/*
 * Tracks one downloadable file's identity, server-side metadata and progress, and turns an
 * identifier plus version string into a download URL and local resume paths.
 * MakeURL_and_ResumeFilePath is the step that fills most fields: it builds the paths, deletes
 * older copies of the same file, parses the version into time, CRC and total size, then checks how
 * much is already on disk. Until that call, only the defaults from Init hold. IsStopped reads
 * DownloaderResult and DownloaderStatus, which outside code and FirstArchiveDLControls update.
 * Term releases the helper GameObject that a chunked download may attach.
 */
using System;
using UnityEngine;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;

/// <summary>
/// ダウンロードする容量を調べるのを管理するクラス
/// </summary>
internal sealed class DLAmountStatistics
{
    internal enum DOWNLOAD_STATUS
    {
        /// <summary>アクションがない</summary>
        DS_NO_ACTION = 0,

        /// <summary>ダウンロード中</summary>
        DS_WORKING,

        /// <summary>エラー処理確認中</summary>
        DS_CONFIRM_AFTER_ERROR,

        /// <summary>キャンセル</summary>
        DS_CANCELLED,

        /// <summary>エラー</summary>
        DS_ERROR
    }

    internal DLAmountStatistics()
    {
        // A new instance starts from the same defaults that Init restores, so a reused instance
        // and a fresh one look alike.
        Init();
    }

    /// <summary>識別子</summary>
    internal string Identifier { get; set; }

    /// <summary>バージョン</summary>
    internal string Version { get; set; }

    /// <summary>更新時間（unixTime秒単位 big-endian）</summary>
    internal uint UnixTime { get; set; }

    /// <summary>サーバーist上ファイルのCRC</summary>
    internal uint ServerCRC { get; set; }

    /// <summary>拡張子</summary>
    internal string Extent { get; set; }

    /// <summary>ダウンロードURL</summary>
    internal string DownloadURL { get; set; }

    /// <summary>再開するパス</summary>
    internal string ResumeFilePath { get; set; }

    /// <summary>再開するパス</summary>
    internal string ResumeMetaFilePath { get; set; }

    /// <summary>すでにダウンロードした量</summary>
    internal uint LoadNowAmount { get; set; }

    /// <summary>合計ダウンロード量</summary>
    internal uint LoadTotalAmount { get; set; }

    /// <summary>
    /// ダウンロード用にインスタンスを生成したゲームオブジェクト
    /// すごく大きいであろうファイルを分割してダウンロードするときに使っている
    /// チーム共通のMonobehaviourで対応するのは、まず無理だろう・・・
    /// </summary>
    internal GameObject Downloader { get; set; }

    /// <summary>ダウンロードの結果</summary>
    internal NetworkDefinition.DOWNLOAD_RESULT DownloaderResult { get; set; }

    /// <summary>ダウンロードのステータス管理</summary>
    internal DOWNLOAD_STATUS DownloaderStatus { get; set; }

    /// <summary>
    /// このクラスを初期化する
    /// 
    /// メンバ変数用メソッド
    /// </summary>
    internal void Init()
    {
        Identifier = null;
        Version = null;
        Extent = null;
        DownloadURL = null;
        ResumeFilePath = null;
        ResumeMetaFilePath = null;
        LoadNowAmount = 0;
        // The total starts at 1, not 0; MakeURL_and_ResumeFilePath later replaces it with the size
        // parsed from Version.
        LoadTotalAmount = 1;
        Downloader = null;
        DownloaderResult = NetworkDefinition.DOWNLOAD_RESULT.DR_NONE;
        DownloaderStatus = DOWNLOAD_STATUS.DS_NO_ACTION;
    }

    /// <summary>
    /// このクラスの終了処理
    /// 
    /// メンバ変数用メソッド
    /// </summary>
    internal void Term()
    {
        // The reference is cleared after Destroy, so a second Term call does nothing.
        if (Downloader != null)
        {
            MonoBehaviour.Destroy(Downloader);
            Downloader = null;
        }
    }

    /// <summary>
    /// プロセスが止まっているかどうか
    /// 
    /// メンバ変数用メソッド
    /// </summary>
    internal bool IsStopped()
    {
        // Counts as stopped when no result has been recorded yet, or when the status is cancelled
        // or error. A result such as DR_SUCCESS with status DS_WORKING or DS_NO_ACTION reads as
        // not stopped.
        if (DownloaderResult == NetworkDefinition.DOWNLOAD_RESULT.DR_NONE
            || DownloaderStatus == DOWNLOAD_STATUS.DS_CANCELLED
            || DownloaderStatus == DOWNLOAD_STATUS.DS_ERROR)
        {
            //停止している
            return true;
        }
        return false;
    }

    /// <summary>
    /// URLとファイルパスを生成する
    /// メンバ変数用メソッド
    /// </summary>
    internal void MakeURL_and_ResumeFilePath(string identifier, string version)
    {
        Identifier = identifier;
        Version = version;
        // Extent is the extension without its dot, e.g. "img/a.png" gives "png".
        Extent = Path.GetExtension(Identifier).Replace(".", string.Empty);
        DownloadURL = ExternalResourceDefinition.MakePath(Identifier, true, Version, true, false);
        // The local copy lives under the base that MakePath returns for an empty identifier and
        // version "0", joined with Identifier.
        string dlPath = Utility.PathCombine(ExternalResourceDefinition.MakePath(string.Empty, false, "0", true, false), Identifier);
        ResumeFilePath = dlPath + "." + Version;
        // Every ".<Extent>" in the resume path becomes ".meta". For Identifier "img/a.png" and
        // Version V, ResumeFilePath ends in "img/a.png.V" and ResumeMetaFilePath in
        // "img/a.meta.V".
        ResumeMetaFilePath = ResumeFilePath.Replace("." + Extent, ".meta");

        //previlious file delete
        string prefix = Path.GetDirectoryName(dlPath);
        // Despite its name, this holds the leaf name with its extension, e.g. "a.png", and the
        // next line turns it into "a.meta". These are the prefixes used to find older copies.
        string fileNameWithoutExtension = Path.GetFileName(dlPath);
        string metaFileNameWithoutExtension = Path.GetFileName(fileNameWithoutExtension.Replace("." + Extent, ".meta"));
        string resFilename = Path.GetFileName(ResumeFilePath);
        string resSimpleMetaFilename = Path.GetFileName(ResumeMetaFilePath);

        string[] filePaths = null;
        try
        {
            // A missing directory means there is nothing to clean up. Other exceptions from
            // GetFiles are not caught here.
            filePaths = Directory.GetFiles(prefix);
        }
        catch (DirectoryNotFoundException)
        {
            filePaths = null;
        }
        if (filePaths != null)
        {
            foreach (string filePath in filePaths)
            {
                string simpleFilename = Path.GetFileName(filePath);

                //そもそもファイルが有るのを確認
                //対象=resources/なに.拡張子.0
                //同じではないファイル名
                //対象=resources/なに.拡張子.version(AlphaNumericのhashとはかぎらない)
                //対象=resources/なに.拡張子.000000004320958
                //対象=resources/*.拡張子.*
                if (File.Exists(filePath) == true
                    && simpleFilename != resFilename
                    && simpleFilename != resSimpleMetaFilename
                    && (simpleFilename.StartsWith(fileNameWithoutExtension) || simpleFilename.StartsWith(metaFileNameWithoutExtension)))
                {
                    try
                    {
                        NetworkDefinition.Log("Delete old file " + simpleFilename);
                        // A file that starts with either prefix but is not the current resume or
                        // meta file is deleted. For example "a.png.OLD" and "a.meta.OLD" go, while
                        // "a.png.V" and "a.meta.V" stay. A failed delete is ignored and the loop
                        // goes on.
                        File.Delete(filePath);
                    }
                    catch (Exception)
                    {
                        //nop
                    }
                }
            }
        }

        //Versionの分解
        int gettingVersionIndex = 0;
        //4桁の年月日＋CRC32＋合計量(はじめからビッグエンディアンの比較が可能な文字列)
        UnixTime = getUintFromHexString(Version.Substring(gettingVersionIndex, 8));
        // Version is read as three fixed 8-hex-digit fields: characters 0–7 give UnixTime, 8–15
        // give ServerCRC, and 16–23 give LoadTotalAmount. A version shorter than 24 characters
        // makes Substring throw.
        gettingVersionIndex += 8;
        ServerCRC = getUintFromHexString(Version.Substring(gettingVersionIndex, 8));
        gettingVersionIndex += 8;
        LoadTotalAmount = getUintFromHexString(Version.Substring(gettingVersionIndex, 8));

        // A meta file marks the download as finished, so progress jumps to the total and the
        // result becomes success without touching the data file.
        if (File.Exists(ResumeMetaFilePath) == true)
        {
            //ダウンロード済み
            LoadNowAmount = LoadTotalAmount;
            DownloaderResult = NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS;
        }
        else
        {
            //どこまで進んでいるか
            uint completeSize = 0;
            // completeSize starts at 0 and becomes whatever CheckComplete leaves in it for the
            // partial file measured against the expected total.
            HttpRecoveryStream.CheckComplete(ResumeFilePath, LoadTotalAmount, ref completeSize);
            LoadNowAmount = completeSize;
        }
    }

    /// <summary>
    /// 
    /// 5桁目
    /// 1=1byte
    /// 2=2byte
    /// 3=3byte
    /// 4=4byte
    /// 
    /// 2=0x0123
    /// 3=0x123456
    /// ビッグエンディアンというか、比較できる文字列になっていることに後で気がついた・・・
    /// 
    /// 2016/11/18
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private static uint getUintFromHexString(string str)
    {
        // Each pair of hex digits is one byte, with the leftmost pair most significant. "0001E240"
        // yields 0x40 + 0xE2<<8 + 0x01<<16 + 0x00<<24 = 123456.
        uint result = 0;
        // An odd trailing character is ignored, and an empty string returns 0.
        int byteNum = str.Length / 2;
        for (int i = byteNum - 1; i >= 0; i--)
        {
            string s = str.Substring(i * 2, 2);
            uint temp = 0;
            bool ret = System.UInt32.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out temp);
            if (ret)
            {
                // The shift for the last pair is 0, and it grows by 8 for each pair to the left.
                // The & 0x1F keeps the shift in the 0–31 range.
                result += temp << (((byteNum - i - 1) * 8) & 0x1F);
            }
            else
            {
                // A non-hex pair aborts the whole parse, and the exception propagates out of
                // MakeURL_and_ResumeFilePath.
                throw new Exception();
            }
        }
        return result;
    }
}
