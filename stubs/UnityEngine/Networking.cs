// Stand-in for Unity's web requests (UnityWebRequest, WWWForm, DownloadHandlerBuffer, WWW), JsonUtility and the
// AndroidJavaClass/AndroidJavaObject bridge.
// Web requests are real HTTP, sent when the request is sent (done from the next frame on). EngineHost.Redirects
// maps an address that the scripts name to another (the server stand-in on 127.0.0.1). WWW also reads file URLs and paths.
// JsonUtility follows Unity's rules through Newtonsoft.Json: public and [SerializeField] fields only, nested serializable
// objects, lists and arrays never null, missing strings "".
// AndroidJavaClass("a.b.C") dispatches by reflection to the C# stand-in class a.b.C (stubs/Android); an unknown Java class
// throws, as on a phone without the plugin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Turns Unity's network, JSON and Java-bridge calls into blocking .NET work. Both request
	/// types meet in one static Fetch over a shared HttpClient. JsonUtility fills null strings,
	/// lists and nested objects both before writing and after reading.
	/// </summary>
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public byte[] data => new FormUrlEncodedContent(fields).ReadAsByteArrayAsync().Result;
		public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		public string url { get; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		/// <summary>
		/// Always true because the constructor finishes the download before returning, whereas in
		/// Unity a WWW downloads in the background and isDone stays false until the data arrives.
		/// </summary>
		public bool isDone => true;
		public float progress => 1f;
		/// <summary>
		/// Gives a blank 1x1 texture whatever was downloaded, unlike Unity, which decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture => new Texture2D(1, 1);
		public override bool keepWaiting => false;
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://") || !url.Contains("://"))
				{
					var path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
					bytes = File.ReadAllBytes(path);
				}
				else
				{
					var r = Networking.UnityWebRequest.Fetch(url, postData == null ? null : new ByteArrayContent(postData), 30);
					bytes = r.body; error = r.error;
				}
			}
			catch (Exception e) { error = e.Message; }
		}
		public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
		public void Dispose() { }
	}

	public static class JsonUtility
	{
		class UnityRules : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t) =>
				Engine.SerializedFieldsOf(t).Cast<MemberInfo>().ToList();
			protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization ms)
			{
				var p = base.CreateProperty(m, ms);
				p.Readable = p.Writable = true;
				return p;
			}
		}
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityRules(),
			NullValueHandling = NullValueHandling.Include,
			Error = (s, e) => e.ErrorContext.Handled = true,
		};
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			var o = JsonConvert.DeserializeObject(json, type, settings);
			Fill(o, 0);
			return o;
		}
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null) return "";
			Fill(obj, 0);
			return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		static void Fill(object o, int depth)
		{
			if (o == null || depth > 10) return;
			foreach (var f in Engine.SerializedFieldsOf(o.GetType()))
			{
				var v = f.GetValue(o);
				var ft = f.FieldType;
				if (v == null)
				{
					if (ft == typeof(string)) v = "";
					else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
					else if (Nested(ft)) v = Activator.CreateInstance(ft);
					if (v != null) f.SetValue(o, v);
				}
				if (v == null) continue;
				if (Nested(ft)) Fill(v, depth + 1);
				else if (v is IList list) foreach (var x in list) if (x != null && Nested(x.GetType())) Fill(x, depth + 1);
			}
		}
		static bool Nested(Type t) => t.IsClass && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null && !t.IsGenericType && t.Assembly != typeof(object).Assembly;
	}

	public class AndroidJavaException : Exception { public AndroidJavaException(string message) : base(message) { } }

	public class AndroidJavaObject : IDisposable
	{
		internal object target;
		internal Type type;
		protected AndroidJavaObject() { }
		internal AndroidJavaObject(object target) { this.target = target; type = target.GetType(); }
		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			target = Activator.CreateInstance(type, Unwrap(args));
		}
		internal static Type FindClass(string className)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = a.GetType(className.Replace('$', '+'));
				if (t != null) return t;
			}
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
		static object[] Unwrap(object[] args) => (args ?? new object[0]).Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
		static object Wrap(object r, Type want)
		{
			if (want == typeof(AndroidJavaObject)) return r == null ? null : new AndroidJavaObject(r);
			if (r == null || want.IsInstanceOfType(r)) return r;
			return Convert.ChangeType(r, want);
		}
		object Invoke(object self, string name, object[] args)
		{
			var a = Unwrap(args);
			var flags = BindingFlags.Public | (self == null ? BindingFlags.Static : BindingFlags.Instance);
			var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == a.Length)
				?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + name);
			try { return m.Invoke(self, a); }
			catch (TargetInvocationException e) { throw e.InnerException; }
		}
		object Read(object self, string name)
		{
			var flags = BindingFlags.Public | (self == null ? BindingFlags.Static : BindingFlags.Instance);
			var f = type.GetField(name, flags);
			if (f != null) return f.GetValue(self);
			var p = type.GetProperty(name, flags) ?? throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name);
			return p.GetValue(self);
		}
		public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
		public T Call<T>(string methodName, params object[] args) => (T)Wrap(Invoke(target, methodName, args), typeof(T));
		public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) => (T)Wrap(Invoke(null, methodName, args), typeof(T));
		public T Get<T>(string fieldName) => (T)Wrap(Read(target, fieldName), typeof(T));
		public T GetStatic<T>(string fieldName) => (T)Wrap(Read(null, fieldName), typeof(T));
		public void Set<T>(string fieldName, T value) { type.GetField(fieldName)?.SetValue(target, value); }
		public void SetStatic<T>(string fieldName, T value) { type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static)?.SetValue(null, value); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { type = FindClass(className); }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler : IDisposable
	{
		internal byte[] body = new byte[0];
		public byte[] data => body;
		public string text => Encoding.UTF8.GetString(body);
		public bool isDone { get; internal set; }
		public void Dispose() { }
	}
	public class DownloadHandlerBuffer : DownloadHandler { }
	public class UploadHandler : IDisposable { internal byte[] body; public void Dispose() { } }
	public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { body = data; } public string contentType; }

	public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest { get; internal set; } }

	public class UnityWebRequest : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public int timeout { get; set; }
		public long responseCode { get; private set; }
		public string error { get; private set; }
		int sentFrame = -1;
		/// <summary>As on a phone, a request is never done in the frame it was sent in.</summary>
		public bool isDone => sentFrame >= 0 && Engine.frame > sentFrame;
		public bool isNetworkError => error != null && responseCode == 0;
		[Obsolete] public bool isError => isNetworkError;
		readonly Dictionary<string, string> headers = new Dictionary<string, string>();
		internal HttpContent content;

		public UnityWebRequest() { }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
		public static UnityWebRequest Post(string uri, WWWForm form) =>
			new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), content = new FormUrlEncodedContent(form.fields) };
		public static UnityWebRequest Post(string uri, Dictionary<string, string> form) =>
			new UnityWebRequest(uri, "POST") { downloadHandler = new DownloadHandlerBuffer(), content = new FormUrlEncodedContent(form) };

		internal static (byte[] body, long code, string error) Fetch(string url, HttpContent content, int timeoutSeconds, Dictionary<string, string> headers = null)
		{
			foreach (var r in EngineHost.Redirects) if (url.StartsWith(r.Key)) { url = r.Value + url.Substring(r.Key.Length); break; }
			try
			{
				// The verb is POST whenever there is a body and GET otherwise, because the
				// request's method property never reaches Fetch, while Unity sends the method that
				// was set.
				var msg = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url) { Content = content };
				if (headers != null) foreach (var h in headers) msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
				// A timeout of 0 or less becomes 30 seconds here, while in Unity a timeout of 0
				// means no timeout.
				using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeoutSeconds > 0 ? timeoutSeconds : 30)))
				using (var resp = client.SendAsync(msg, cts.Token).GetAwaiter().GetResult())
				{
					var body = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					return (body, (long)resp.StatusCode, resp.IsSuccessStatusCode ? null : "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase);
				}
			}
			catch (OperationCanceledException) { return (new byte[0], 0, "Request timeout"); }
			catch (Exception e) { return (new byte[0], 0, e is HttpRequestException h ? "Cannot connect to destination host" : e.Message); }
		}

		/// <summary>
		/// Sends the request and waits for the reply before returning, where Unity returns at once
		/// and downloads in the background. As a result, downloadHandler.isDone is true
		/// immediately, though isDone waits a frame.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var body = content ?? (uploadHandler?.body != null ? new ByteArrayContent(uploadHandler.body) : null);
			var r = Fetch(url, body, timeout, headers);
			responseCode = r.code; error = r.error;
			if (downloadHandler != null) { downloadHandler.body = r.body; downloadHandler.isDone = true; }
			sentFrame = Engine.frame;
			return new UnityWebRequestAsyncOperation { webRequest = this };
		}
		[Obsolete] public AsyncOperation Send() => SendWebRequest();
		public void Dispose() { }
	}
}
