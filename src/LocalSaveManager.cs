/*
 * Keeps every save section in one static dictionary keyed by type name and stores it as a single
 * encrypted JSON file. Load must run first: it creates the dictionary, reads the file if present,
 * decrypts it (or uses it as plain JSON if decryption fails), and turns each entry back into the
 * type its key names. GetData creates missing sections on demand and returns the stored instance,
 * so callers edit it in place. Save serializes the whole dictionary, encrypts it with Rijndael
 * using a key and IV derived from the password, and overwrites the file.
 */
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System;
using System.Text;
using System.Security.Cryptography;

public class LocalSaveManager {

    /// <summary>
    /// Null until Load runs; GetData, Save and View dereference it, so Load must come first, and
    /// Reset returns it to null.
    /// </summary>
    static Dictionary<string, object> AllJsonData; // セーブデータを格納しておく辞書型データ

    // コンストラクタ
    private LocalSaveManager()
    {

    }

    //ファイル取出し保存用のパス
    private static readonly string SavePath = Application.persistentDataPath + "/" + Application.companyName + "." + Application.productName + ".localsavedata.json";
    // 暗号化/複合化のパスワード
    private static string encryptionPass = "ENCRYPTION_PASSWORD_PLACEHOLDER";

    // セーブファイルからロード
    public static void Load()
    {
        // A fresh dictionary is created even when no file exists, so GetData can then fill in
        // default sections.
        AllJsonData = new Dictionary<string, object>();

        // セーブデータが存在する
        if (File.Exists(SavePath))
        {

            using (StreamReader reader = new StreamReader(SavePath, Encoding.GetEncoding("utf-8")))
            {
                string s = reader.ReadToEnd();
                // 暗号化の試験
                if (DecryptString(s, encryptionPass) != null && !string.IsNullOrEmpty(DecryptString(s, encryptionPass)))
                {
                    // DecryptString returns null on any failure, such as text that is not Base64;
                    // in that case s is parsed as plain JSON. Note that it decrypts the same text
                    // up to three times.
                    s = DecryptString(s, encryptionPass);
                }

                Dictionary<string, object> localJsons = JsonConvert.DeserializeObject<Dictionary<string, object>>(s);
                foreach (var item in localJsons)
                {
                    // Keys are the Type.Name values stored by GetData; Type.GetType resolves them
                    // because the save classes here are declared outside any namespace.
                    Type T = Type.GetType(item.Key);
                    // Serializing and deserializing again turns the generic JSON object from the
                    // first pass into an instance of the named type.
                    AllJsonData[item.Key] = (JsonConvert.DeserializeObject(JsonConvert.SerializeObject(item.Value), T));
                }

                Debug.Log("--------------------ロードしました。--------------------");
            }
        }
        else
        {
            //セーブファイルはないよ(メッセージ的なものがいるかも)
            Debug.Log("--------------------ファイルが存在しませんでした--------------------");
        }
    }

    // セーブ処理
    public static void Save()
    {
        string saveJsonText = JsonConvert.SerializeObject(AllJsonData, Formatting.Indented);

        // セーブデータの暗号化
        saveJsonText = EncryptString(saveJsonText, encryptionPass);

        // The false argument overwrites the file instead of appending to it.
        using (StreamWriter writer = new StreamWriter(SavePath, false, Encoding.GetEncoding("utf-8")))
        {
            writer.WriteLine(saveJsonText);
        }

        Debug.Log("--------------------セーブが完了しました--------------------");

    }

    // 対象のセーブデータを取り出す
    public static T GetData<T>()
    {
        Type saveDataType = typeof(T);
        // Sections are keyed by the short type name, matching the keys Load restores.
        string saveDataTypeName = saveDataType.Name;

        if (!(AllJsonData.ContainsKey(saveDataTypeName)))
        {
            // 新規でセーブデータを生成してAllSaveDataに格納する
            AllJsonData.Add(saveDataTypeName, Activator.CreateInstance(saveDataType));
            Debug.Log("まだ" + saveDataTypeName + "キーはセーブデータとして生成されていなかった");
        }

        // Because the save types are classes, this returns the stored instance itself, and the
        // next Save writes any edits made to it.
        return (T)AllJsonData[saveDataTypeName];
    }


    // TEST用 AllSaveData内を全て表示する
    public static void View()
    {
        Debug.Log("--------------------AllSaveData内を全て表示--------------------");

        foreach (KeyValuePair<string, object> keyAndValue in AllJsonData)
        {
            Debug.Log("キー : " + keyAndValue.Key + "   データ : " + keyAndValue.Value);
        }
    }


    /// <summary>
    /// セーブデータ（AllSaveData）を初期化する
    /// </summary>
    public static void Reset()
    {
        // Until Load runs again, GetData and Save throw a NullReferenceException.
        AllJsonData = null;
    }

    #region 暗号化系メソッド

    /// <summary>
    /// 文字列を暗号化する
    /// </summary>
    /// <param name="sourceString">暗号化する文字列</param>
    /// <param name="password">暗号化に使用するパスワード</param>
    /// <returns>暗号化された文字列</returns>
    public static string EncryptString(string sourceString, string password)
    {
        //RijndaelManagedオブジェクトを作成
        RijndaelManaged rijndael = new RijndaelManaged();

        //パスワードから共有キーと初期化ベクタを作成
        byte[] key, iv;
        // Both key and IV come only from the password, so DecryptString derives the same pair.
        // With RijndaelManaged's defaults (256-bit key, 128-bit block) that is 32 key bytes and 16
        // IV bytes.
        GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
        rijndael.Key = key;
        rijndael.IV = iv;

        //文字列をバイト型配列に変換する
        byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);

        //対称暗号化オブジェクトの作成
        ICryptoTransform encryptor = rijndael.CreateEncryptor();
        //バイト型配列を暗号化する
        byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
        //閉じる
        encryptor.Dispose();

        //バイト型配列を文字列に変換して返す
        return System.Convert.ToBase64String(encBytes);
    }

    /// <summary>
    /// 暗号化された文字列を復号化する
    /// </summary>
    /// <param name="sourceString">暗号化された文字列</param>
    /// <param name="password">暗号化に使用したパスワード</param>
    /// <returns>復号化された文字列</returns>
    public static string DecryptString(string sourceString, string password)
    {
        // Any failure, such as invalid Base64 or bad padding, is caught and turned into a null
        // result; Load relies on this to fall back to plain text.
        try
        {
            //RijndaelManagedオブジェクトを作成
            RijndaelManaged rijndael = new RijndaelManaged();

            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            //文字列をバイト型配列に戻す
            byte[] strBytes = System.Convert.FromBase64String(sourceString);

            //対称暗号化オブジェクトの作成
            ICryptoTransform decryptor = rijndael.CreateDecryptor();
            //バイト型配列を復号化する
            //復号化に失敗すると例外CryptographicExceptionが発生
            byte[] decBytes = decryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            //閉じる
            decryptor.Dispose();

            //バイト型配列を文字列に戻して返す
            return System.Text.Encoding.UTF8.GetString(decBytes);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// password から共有キーと初期化ベクタを生成する
    /// </summary>
    /// <param name="password">基になるパスワード</param>
    /// <param name="keySize">共有キーのサイズ（ビット）</param>
    /// <param name="iv">初期化ベクタ</param>
    /// <param name="blockSize">初期化ベクタのサイズ（ビット）</param>
    /// <param name="key">暗号化・複号化に使用する共有キー</param>
    private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
    {
        //パスワードから共有キーと初期化ベクタを作成する
        //saltを決める（必ず8バイト以上）
        byte[] salt = System.Text.Encoding.UTF8.GetBytes("saltは必ず8バイト以上");
        //Rfc2898DeriveBytesオブジェクトを作成する
        System.Security.Cryptography.Rfc2898DeriveBytes deriveBytes = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt);
        //反復処理回数を指定する デフォルトで1000回
        deriveBytes.IterationCount = 1;

        //共有キーと初期化ベクタを生成する
        key = deriveBytes.GetBytes(keySize / 8);
        // GetBytes continues the same derived stream, so the IV is the bytes that follow the key,
        // not a repeat of them.
        iv = deriveBytes.GetBytes(blockSize / 8);
    }
    #endregion 暗号化系メソッドここまで


}
