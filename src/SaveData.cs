/*
 * Buffers each value as JSON by key until Save writes the buffer through SaveJsonNet.Save and
 * clears it; GetClass reads the buffer first, then SaveJsonNet.Load.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// キーごとにクラスを保存する（SaveJsonNetのファイルに書く）
/// </summary>
public static class SaveData {

	// Save()までの書き込み待ち
	static Dictionary<string, string> pending = new Dictionary<string, string>();

	public static void SetClass<T>(string key, T value) {
		pending[key] = JsonConvert.SerializeObject(value);
	}

	public static T GetClass<T>(string key, T defaultValue) {
		string json = pending.ContainsKey(key) ? pending[key] : SaveJsonNet.Load(key);
		T value = json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
		// Only a null result gives defaultValue: for a value type such as int, a missing key
		// returns default(T), 0, instead.
		return value == null ? defaultValue : value;
	}

	public static void Save() {
		foreach (var pair in pending) {
			SaveJsonNet.Save(pair.Key, pair.Value);
		}
		pending.Clear();
	}
}
