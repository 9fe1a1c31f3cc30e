/*
 * Reads the header and file list of a pack file and offers small helpers that turn byte arrays
 * into hex or size-based strings. LoadList checks a fixed-size header (magic, format version,
 * sizes) against constants and, for local paths, against the real file length. It then reads and
 * decodes the list block that follows and fills two dictionaries keyed by the inner path: one of
 * sizes and one of type numbers. Every failure is logged and reported as false instead of thrown.
 * The hex and checksum helpers work on whole in-memory arrays, and the one-line wrapper methods at
 * the end forward to them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// ExternalResourceの便利クラス
/// 運用上、仕様上の理由でクラス内部でC#のインクリメント系統
/// （++, --, +=1など）をつかわないこと・・・
/// なぜかTrapDebuggerCallStackStartEnd Hidden属性がつかないから
/// </summary>
public static class ExternalResourceUtility
{
    /// <summary>署名の作成時に使用する固定値</summary>
    private static readonly int signatureFixedValue = 0x40;

    /// <summary>署名の作成時に使用する固定値</summary>
    private static readonly int assetBundlePakMagic = 0x50424241;

    /// <summary>署名の作成時に使用する固定値</summary>
    private static readonly int signatureVersion = 1;

    #region LocalDB依存
    /// <summary>gametable6.dbのエンコードタイプ</summary>
    private static readonly EncryptUtility.EncryptType localDBGametableEncType = EncryptUtility.EncryptType.XorWithChangeSeed;

    /// <summary>gametable6.dbのハッシュタイプ</summary>
    private static readonly EncryptUtility.CheckType localDBGametableHashType = EncryptUtility.CheckType.Md5;

    /// <summary>gametable6.dbのエンコードタイプ</summary>
    private static readonly EncryptUtility.CompressType localDBGametableCompType = EncryptUtility.CompressType.Non;
    #endregion


    #region パックファイル依存
    //現在のシステム向けとそろえること
    //解読を行う必要が無ければ圧縮or暗号化無し
    /// <summary>パックファイルに入った画像群のエンコードタイプ</summary>
    private static readonly EncryptUtility.CompressType assetBundleImageCompType = EncryptUtility.CompressType.Non;

    /// <summary>パックファイルに入ったテキスト群の暗号化方法</summary>
    private static readonly EncryptUtility.EncryptType assetBundleTextEncType = EncryptUtility.EncryptType.Non;

    /// <summary>パックファイルに入ったテキスト群のハッシュ方法</summary>
    private static readonly EncryptUtility.CheckType assetBundleTextHashType = EncryptUtility.CheckType.Md5;

    /// <summary>パックファイルに入った画像群のエンコードタイプ</summary>
    private static readonly EncryptUtility.CompressType assetBundleOtherCompType = EncryptUtility.CompressType.Non;

    /// <summary>パックファイルに入った画像群のエンコードタイプ</summary>
    private static readonly EncryptUtility.CompressType assetBundleSoundCompType = EncryptUtility.CompressType.Non;
    #endregion

    #region ダウンロードサーバーにあるlistの種類
    /// <summary>どの種類のリストか。画像</summary>
    private static readonly int listTypeImage = 0;
    /// <summary>どの種類のリストか。テキスト</summary>
    private static readonly int listTypeText = 1;
    /// <summary>どの種類のリストか。音系</summary>
    private static readonly int listTypeSound = 2;
    /// <summary>どの種類のリストか。不明</summary>
    private static readonly int listTypeOther = 3;
    /// <summary>どの種類のリストか。補助的な資料</summary>
    private static readonly int listAssistData = 4;
    /// <summary>どの種類のリストか。ミニ情報なので、巨大化してしまう文字数を減らすための種類</summary>
    private static readonly int listMiniInfo = 5;
    /// <summary>どの種類のリストか。ミニ情報なので、巨大化してしまう文字数を減らすための種類</summary>
    private static readonly int listMiniInfo2 = 6;
    /// <summary>どの種類のリストか。新バージョン用のデータベース</summary>
    private static readonly int listDb = 7;
    #endregion

    #region 署名データの方
    /// <summary>最近のパックファイルの署名タイトル</summary>
    private static readonly int signatureNewVersionLine = 1;

    /// <summary>リストの区切り文字</summary>
    private static readonly char listSeparator = ',';
    #endregion

    /// <summary>
    /// LoadListを要求している場所あったか
    /// </summary>
    private static Dictionary<string, bool> ___loadListCalled = new Dictionary<string, bool>();

    /// <summary>
    /// パックファイルのヘッダとファイル一覧を読み込む
    /// </summary>
    /// <param name="stream"></param>
    /// <param name="path"></param>
    /// <param name="isEncrypt"></param>
    /// <param name="passGetter"></param>
    /// <param name="filesize"></param>
    /// <param name="signature"></param>
    /// <param name="listDictionary"></param>
    /// <param name="listTypeDictionary"></param>
    /// <returns></returns>
    public static bool LoadList(Stream stream, string path, bool isEncrypt, Func<string> passGetter, out long filesize, out byte[] signature, out Dictionary<string, long> listDictionary, out Dictionary<string, int> listTypeDictionary)
    {
        // The outs are set up front so that every false return leaves them defined. filesize keeps
        // the header value once it has been read, even if a later check fails.
        filesize = 0;
        signature = null;
        listDictionary = null;
        listTypeDictionary = null;

        try
        {
            #region 署名情報を取りたい
            // The header is signatureFixedValue (64) bytes. The stream must supply all of it in
            // one Read, or the pack counts as broken.
            byte[] sigBytes = new byte[signatureFixedValue];
            long pointer = 0;
            if (stream.Read(sigBytes, 0, sigBytes.Length) != sigBytes.Length)
            {
                Debug.Log("Load: パックファイルのヘッダが壊れている path=[" + path + "]");
                return false;
            }
            int magic = (int)EncryptUtility.GetValue<int>(sigBytes, ref pointer);
            if (magic != assetBundlePakMagic)
            {
                Debug.Log("Load: 不正なマジック 0x" + System.Convert.ToString(magic, 16) + " != 0x" + System.Convert.ToString(assetBundlePakMagic, 16) + " path=[" + path + "]");
                return false;
            }
            int version = (int)EncryptUtility.GetValue<int>(sigBytes, ref pointer);
            if (version != signatureVersion)
            {
                Debug.Log("Load: 不正なシステムバージョン 0x" + System.Convert.ToString(version, 16) + " != 0x" + System.Convert.ToString(signatureVersion, 16) + " path=[" + path + "]");
                return false;
            }
            // The header carries two sizes. The first is handed back as filesize; the second is
            // compared with the local file length and bounds the list size.
            filesize = (long)EncryptUtility.GetValue<long>(sigBytes, ref pointer);
            long tempFilesize = (long)EncryptUtility.GetValue<long>(sigBytes, ref pointer);
            // A path containing "://" is treated as remote, and the length check is skipped.
            if (path.Contains("://") == false)
            {
                //ローカルのファイル だったら、ファイルサイズのチェック
                FileInfo fi = new FileInfo(path);
                if (fi.Length != tempFilesize)
                {
                    Debug.Log("Load: ファイルサイズが一致しません " + fi.Length.ToString("N0") + " != " + tempFilesize.ToString("N0") + " path=[" + path + "]");
                    return false;
                }
            }
            long signaturefListSize = (long)EncryptUtility.GetValue<long>(sigBytes, ref pointer);
            // The list size must be non-negative, must fit in the file after the 64-byte header,
            // and, on a seekable stream, must fit in what is left to read. With tempFilesize 1000,
            // at most 936 bytes are allowed.
            if (signaturefListSize < 0
                || signaturefListSize > tempFilesize - sigBytes.Length
                || (stream.CanSeek == true && signaturefListSize > stream.Length - stream.Position))
            {
                Debug.Log("Load: パックファイルのリストサイズが不正 " + signaturefListSize.ToString("N0") + " path=[" + path + "]");
                return false;
            }
            //will using
            EncryptUtility.GetValue<long>(sigBytes, ref pointer);
            // The signature is a quarter of the header size, i.e. 16 bytes, copied from where the
            // header fields end.
            signature = new byte[signatureFixedValue / 4];
            Array.Copy(sigBytes, pointer, signature, 0, signature.Length);
            pointer += signature.Length;
            #endregion
            #region ファイル一覧 件数、各ファイル情報
            // The list block follows straight after the header, so the stream must still be
            // positioned there.
            byte[] buffer = new byte[signaturefListSize];
            pointer = 0;
            //リストを読み込む
            if (stream.Read(buffer, 0, buffer.Length) != buffer.Length)
            {
                Debug.Log("Load: パックファイルのリストが壊れている path=[" + path + "]");
                return false;
            }
            try
            {
                if (isEncrypt == true)
                {
                    // The passphrase callback is assigned to a static on EncryptUtility before
                    // decoding, so it stays set for later Decode calls too.
                    EncryptUtility.PassphraseFunc = passGetter;
                    buffer = EncryptUtility.Decode(buffer, localDBGametableEncType, localDBGametableHashType);
                }
                else
                {
                    // Unencrypted lists still go through Decode with the text settings (no
                    // encryption, MD5 check). A Decode exception is caught just below and reported
                    // as a broken list.
                    buffer = EncryptUtility.Decode(buffer, assetBundleTextEncType, assetBundleTextHashType);
                }
            }
            catch (Exception e)
            {
                Debug.Log("Load: パックファイルのリストが不正 path=[" + path + "] e=" + e);
                return false;
            }
            // Despite its name, this value is used as the entry count. A zero or negative count
            // returns true with empty dictionaries.
            int listBytesTotal = (int)EncryptUtility.GetValue<int>(buffer, ref pointer);
            listDictionary = new Dictionary<string, long>();
            listTypeDictionary = new Dictionary<string, int>();
            for (int iii = 0; iii < listBytesTotal; iii++)
            {
                // Each entry begins with an int that is read and discarded, followed by the size,
                // the type, the path length and the UTF-8 path bytes.
                EncryptUtility.GetValue<int>(buffer, ref pointer);
                long tempBundleFilesize = (long)EncryptUtility.GetValue<long>(buffer, ref pointer);
                int tempfileType = (int)EncryptUtility.GetValue<int>(buffer, ref pointer);
                int pathLength = (int)EncryptUtility.GetValue<int>(buffer, ref pointer);
                // The path length must fit in the bytes left after pointer, so a corrupt length is
                // rejected instead of overrunning the buffer.
                if (pathLength < 0 || pathLength > buffer.Length - pointer)
                {
                    Debug.Log("Load: パックファイルのリストのパス長が不正 " + pathLength + " path=[" + path + "]");
                    return false;
                }
                byte[] tempBytes = new byte[pathLength];
                System.Array.Copy(buffer, pointer, tempBytes, 0, pathLength);
                pointer += pathLength;
                string p = Encoding.UTF8.GetString(tempBytes);
                // A duplicate path makes Add throw; the outer catch then returns false. Any false
                // return from here on leaves the out dictionaries holding the entries added so
                // far.
                listDictionary.Add(p, tempBundleFilesize);
                listTypeDictionary.Add(p, tempfileType);
            }
            return true;
            #endregion
        }
        catch (Exception e)
        {
            // This catches everything else, including reads past the end of sigBytes or buffer and
            // the FileInfo failures.
            Debug.Log("Load: fail path=[" + path + "] e=" + e);
            return false;
        }
    }

    /// <summary>
    /// 計算とデバッグ用メソッド
    /// </summary>
    public static string BytesToHex(byte[] hash)
    {
        // Each byte becomes two lowercase hex digits, e.g. {0x0A, 0xFF} gives "0aff". An empty
        // array gives an empty string.
        string hashstr = string.Empty;
        foreach (byte dig in hash)
        {
            hashstr += string.Format("{0,0:x2}", dig);
        }
        return hashstr;
    }

    /// <summary>
    /// 先頭と末尾の16バイトを16進テキストにし
    /// ファイルサイズとまとめて、ハッシュ代わりにする
    /// </summary>
    public static string CalcHeadTail(byte[] hash)
    {
        // The array must hold at least 16 bytes, or indexing throws. For a 20-byte array the
        // result is "20", then bytes 0–15 in hex, then bytes 4–19 in hex, so head and tail overlap
        // when the array is under 32 bytes.
        int fileSize = hash.Length;
        string front = string.Empty;
        string last = string.Empty;
        for (int iii = 0; iii < 16; iii++)
        {
            front += hash[iii].ToString("x2");
            last += hash[fileSize - 16 + iii].ToString("x2");
        }
        string calc = fileSize.ToString() + front + last;
        return calc;
    }

    /// <summary>
    /// ファイルのサイズと16バイトごとの先頭バイトの足し算
    /// </summary>
    public static string CalcSum16(byte[] hash)
    {
        // Only bytes 0, 16, 32 and so on are added. For 40 bytes with values 3, 4 and 0 at those
        // indices the result is "40" + "7" = "407", with no separator. An empty array gives "00".
        int fileSize = hash.Length;
        int sum = 0;
        for (int iii = 0; iii < fileSize; iii += 16)
        {
            sum += hash[iii];
        }
        string calc = fileSize.ToString() + sum.ToString();
        return calc;
    }

    /// <summary>
    /// Each wrapper only forwards to one of the helpers above; none computes a hash itself.
    /// MakeMD5StringFromBytes, for instance, only hex-formats the bytes it receives.
    /// </summary>
    public static string Hash2String(byte[] hash) { return BytesToHex(hash); }
    public static string CalcSizeHeadTailHash(byte[] hash) { return CalcHeadTail(hash); }
    public static string CalcSizeSum16Hash(byte[] fileByse) { return CalcSum16(fileByse); }
    public static string MakeMD5StringFromBytes(byte[] hash) { return BytesToHex(hash); }
    public static string MakeSizeHeadTailStringFromBytes(byte[] fileBytes) { return CalcHeadTail(fileBytes); }
    public static string MakeSizeSum16StringFromBytes(byte[] fileBytes) { return CalcSum16(fileBytes); }
}
