/*
 * Keeps key-to-string pairs in a separate plain JSON file, independent of LocalSaveManager. The
 * static constructor loads the file once on first use. Save rewrites the whole dictionary on every
 * call, while Load reads the file again and replaces the in-memory dictionary before the lookup.
 */
using UnityEngine;
using Newtonsoft.Json; 
using System.Collections.Generic;
using System.IO;
public class SaveJsonNet  {

    // 全てのセーブデータ
    public static Dictionary<string, string> SaveData; 

    /// <summary>
    /// 文字列でセーブしたおくところ
    /// </summary>
    static string SavePath;

    static SaveJsonNet()
    {
        SaveData = new Dictionary<string, string>();
        SavePath = Application.persistentDataPath + "/" + Application.companyName + "." + Application.productName + ".savedatatest.json";
        if (File.Exists(SavePath))
        {
            // The ?? guard keeps the dictionary non-null when the file contains only JSON null.
            SaveData = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(SavePath, System.Text.Encoding.GetEncoding("utf-8"))) ?? new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// セーブするんや
    /// </summary>
    /// <param name="key">キー</param>
    /// <param name="json">入れる値</param>
    public static void Save(string key, string json)
    {
        // Assigning through the indexer adds a new key or replaces an existing one.
        SaveData[key] = json;

        string saveJsonText = JsonConvert.SerializeObject(SaveData, Formatting.Indented);

        using (StreamWriter writer = new StreamWriter(SavePath, false, System.Text.Encoding.GetEncoding("utf-8")))
        {
            writer.WriteLine(saveJsonText);
        }
        Debug.Log("--------------------セーブしました。--------------------");
    }

    /// <summary>
    /// ファイルからロードするんや
    /// </summary>
    /// <param name="key"> ロードするキー</param>
    /// <returns>キーに対応する値、なければnull</returns>
    public static string Load(string key)
    {
        if (File.Exists(SavePath))
        {
            using (StreamReader reader = new StreamReader(SavePath, System.Text.Encoding.GetEncoding("utf-8")))
            {
                string s = reader.ReadToEnd();

                // This replaces the in-memory dictionary with the file contents, so it matches
                // what was last written to disk.
                SaveData = JsonConvert.DeserializeObject<Dictionary<string, string>>(s);

                Debug.Log("--------------------ロードしました。--------------------");

                if (SaveData.ContainsKey(key))
                {
                    return SaveData[key];
                }
                else
                {
                    return null;
                }

            }
        }
        else
        {
            Debug.Log("ローカルにデータファイルが存在しない");
            // A missing file is treated the same as a missing key: the method returns null.
            return null;
        }
    }
}
