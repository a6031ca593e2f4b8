/*
 * Base class for server requests. A derived class supplies actionId, and the constructor seeds a
 * key/value dictionary with it. For every action except "1", the constructor also adds the saved
 * user id, auth code, app version and an OS kind. Callers add fields with SetRequest, then run one
 * Post overload as a coroutine; it sends every entry as a form field, keeps the reply text in
 * responseDataJson and parses it. The four-callback overload also enforces a ten-second limit
 * through IsTimeOut, and passes the reply to the version and maintenance callbacks before the
 * typed callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

/// <summary>
/// サーバーへ通信する
/// </summary>
public abstract class APIData
{
	/// <summary>
	/// リクエストフィールド
	/// </summary>
	public string requestDataJson;
	/// <summary>
	/// レスポンス以後のクラス
	/// </summary>
	public string responseDataJson;

	/// <summary>
	/// アクションＩＤこれだけは継承先で設定する
	/// </summary>
	/// <returns></returns>
	protected abstract string actionId();

	/// <summary>
	/// Dictionary情報を入れる
	/// </summary>
	private Dictionary<string, object> dic = new Dictionary<string, object>();

	/// <summary>
	/// actionId is called from the base constructor before any derived constructor body runs, so an
	/// override must return its id without relying on state set there.
	/// </summary>
	public APIData()
	{
		dic.Add("action_id", actionId());

		// User, version and OS fields are read when the instance is built, so values saved later
		// do not reach an instance that already exists.
		if (actionId() != "1")
		{
			long userId = LocalSaveManager.GetData<LocalSaveUser>().UserId;
			dic["user_id"] = userId;
			string authCode = LocalSaveManager.GetData<LocalSaveUser>().AuthCode;
			dic["auth_code"] = authCode;
			Debug.Log("API通信用データAuth_Code：Keys:" + dic.Keys + " Values:" + dic.Values);

			// GetVersion takes the Android path only on Android.
			string VersionId = GetVersion();
			dic["version_id"] = VersionId;
			Debug.Log("バージョン：" + VersionId);

			string osKind = "-1";
			if (Application.platform == RuntimePlatform.Android)
			{
				osKind = "1";// android
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				osKind = "2";// ios
			}
			else
			{
				osKind = "-1";// pcゲーム画面
			}

			dic["os_kind"] = osKind;
			Debug.Log("API通信用データLast：Keys:" + dic.Keys + " Values:" + dic.Values);
		}
	}

	public void SetRequest(string key,object value)
	{
		Debug.Log("リクエスト追加：" + MaskSecret(key, value));
		// Assigning by key overwrites any earlier value, including the fields the constructor set,
		// so passing "auth_code" here replaces the saved one.
		dic[key] = value;
	}

	/// <summary>
	/// ログに出さない値を伏せる
	/// </summary>
	private static object MaskSecret(string key, object value)
	{
		// Only the "auth_code" key is hidden; every other value, such as a user_id of 42, is
		// logged unchanged.
		return key == "auth_code" ? (object)"***" : value;
	}

	/// <summary>
	/// コンストラクタのディフォルト引数のタグを見ている実行するAPIを取得する
	/// </summary>
	/// <typeparam name="Type"></typeparam>
	/// <param name="callback"></param>
	/// <returns></returns>
	public IEnumerator Post<Type>(UnityAction<Type> callback)
	{
		WWWForm form = new WWWForm();

		foreach (var post_arg in dic)
		{
			Debug.Log("通信用確定：Keys:" + post_arg.Key + " Values:" + MaskSecret(post_arg.Key, post_arg.Value));
			// Each value is sent as its ToString() text, so a long 42 goes as "42" and a bool true
			// as "True"; a null value throws here.
			form.AddField(post_arg.Key, post_arg.Value.ToString());
		}

		var request = UnityWebRequest.Post("https://api.example/KFSWebAPI/API/Service.php", form);
		request.downloadHandler = new DownloadHandlerBuffer();
		// On an error the message is only logged, and callback is not invoked.
		yield return request.Send();

		if (request.isError)
		{
			Debug.Log(request.error);
		}
		else
		{
			// resultをJSONtoStringで撮る
			this.responseDataJson = request.downloadHandler.text;

			Debug.Log(responseDataJson);
			// JsonUtility fills the public fields of Type by exact name, and it ignores JSON keys
			// that have no matching field.
			Type result = JsonUtility.FromJson<Type>(responseDataJson);

			callback.Invoke(result);
		}
	}


	/// <summary>
	/// コンストラクタのディフォルト引数のタグを見ている実行するAPIを取得する
	/// </summary>
	/// <typeparam name="Type"></typeparam>
	/// <param name="callback"></param>
	/// <returns></returns>
	public IEnumerator Post<Type>(UnityAction<Type> callback, UnityAction<BaseResponse> mentCallback, UnityAction<BaseResponse> versionCallback, UnityAction TimeOutCallback)
	{
		WWWForm form = new WWWForm();

		foreach (var post_arg in dic)
		{
			form.AddField(post_arg.Key, post_arg.Value.ToString());
		}

		Debug.Log("送信キー：" + string.Join(",", new List<string>(dic.Keys).ToArray()));

		var request = UnityWebRequest.Post("https://api.example/KFSWebAPI/API/Service.php", form);
		request.downloadHandler = new DownloadHandlerBuffer();
		// The send is not yielded, so the request runs while IsTimeOut polls isDone.
		request.Send();

		bool timeoutFlag = false;
		//リクエストを送ってからタイムアウト判定を行う。通常トラフィック遅延などでRequest送信に100ミリ秒くらい時間が掛かる事がある
		var coroutine = IsTimeOut(request, TimeOutCallback, () => timeoutFlag = true);
		// IsTimeOut is run as a nested coroutine, checking once per frame.
		yield return coroutine;

		// IsTimeOut has already called TimeOutCallback at this point, so the method only stops and
		// leaves the response unread.
		if (timeoutFlag)
		{
			Debug.Log("Post timeoutFlag = true");
			yield break;
		}

		if (request.isError)
		{
			Debug.Log("Post request.isError:" + request.error);
			// A request error reaches the caller through the same TimeOutCallback that a timeout
			// uses.
			TimeOutCallback.Invoke();
		}
		else
		{
			// resultをJSONtoStringで撮る
			this.responseDataJson = request.downloadHandler.text;

			Debug.Log("Post 成功:" + responseDataJson);
			// The same text is parsed twice: into Type for callback, and with Newtonsoft into
			// BaseResponse for versionCallback and then mentCallback, which both run before
			// callback.
			Type result = JsonUtility.FromJson<Type>(responseDataJson);
			BaseResponse baseResult =
				Newtonsoft.Json.JsonConvert.DeserializeObject<BaseResponse>(responseDataJson);
			versionCallback(baseResult);
			mentCallback(baseResult);
			callback.Invoke(result);
		}
	}

	/// <summary>
	/// Waits on isDone once per frame and gives up after 10 real seconds, calling both actions in
	/// turn.
	/// </summary>
	private IEnumerator IsTimeOut(UnityWebRequest sendData, UnityAction TimeOutAction, UnityAction TimeoutResultAction)
	{
		Debug.Log("IsTimeOut");
		// realtimeSinceStartup ignores Time.timeScale. If isDone first turns true at about 3.2 s,
		// the loop exits with diffTime near 3.2; if it is done at the first check, diffTime stays
		// 0.
		float startTime = Time.realtimeSinceStartup;
		float diffTime = 0;
		while (!sendData.isDone)
		{
			float endTime = Time.realtimeSinceStartup;
			diffTime = endTime - startTime;
			if (diffTime >= 10f)
			{
				TimeOutAction();
				TimeoutResultAction();
				yield break;
			}
			yield return null;
		}

		Debug.Log("IsTimeOut 成功:" + diffTime);
		yield break;
	}

	/// <summary>
	/// Every Response type extends these shared reply fields, so JsonUtility fills them together
	/// with the action's own fields.
	/// </summary>
	[System.Serializable]
	public class BaseResponse
	{
		public bool bl_result;
		public string error_cd;
		public string ment_message;
		public VersionClassAPIData update_version;
	}

	/// <summary>
	/// バージョンＩＤ (Android)・・・AndroidManifest.xmlのバージョンコードから参照
	/// </summary>
	/// <returns></returns>
	private string GetVersion()
	{
		// On Android the result is the integer versionCode as text, so 12 becomes "12"; on other
		// platforms it is Application.version.
		return Application.platform == RuntimePlatform.Android ? GetAppVersionName_Android() : Application.version;
	}

	/// <summary>
	/// アプリのバージョンを取得する (Android)
	/// </summary>
	/// <returns>バージョンコード</returns>
	private string GetAppVersionName_Android()
	{
		using (var packageInfo = GetPackageInfo())
		{
			Debug.Log(packageInfo.Get<int>("versionCode"));
			int result = packageInfo.Get<int>("versionCode");
			return result.ToString();
		}
	}

	private static AndroidJavaObject GetPackageInfo()
	{
		// Goes through JNI from UnityPlayer.currentActivity to the application context and its
		// PackageManager, then requests this package's info with GET_ACTIVITIES; only the returned
		// PackageInfo proxy survives the using blocks.
		using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		using (var context = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
		using (var activity = context.Call<AndroidJavaObject>("getApplicationContext"))
		using (var manager = activity.Call<AndroidJavaObject>("getPackageManager"))
		using (var packageInfo = new AndroidJavaClass("android.content.pm.PackageManager"))
		{
			var pkgName = activity.Call<string>("getPackageName");
			var flag = packageInfo.GetStatic<int>("GET_ACTIVITIES");
			return manager.Call<AndroidJavaObject>("getPackageInfo", new object[] { pkgName, flag });
		}
	}

}
