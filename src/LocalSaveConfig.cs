/// <summary>
/// 設定のローカルセーブデータ
/// </summary>
public class LocalSaveConfig {

    /// <summary>
    /// All three settings start switched on until a saved value replaces them.
    /// </summary>
    public bool notification = true;
    public bool bgm = true;
    public bool se = true;

}
