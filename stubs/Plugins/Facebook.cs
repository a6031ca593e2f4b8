// Stand-in for the Facebook SDK for Unity (third-party SDK, not served by any registry): sign-in/share service answering through the callbacks; Canvas.Pay answers unpaid.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		bool Cancelled { get; }
		string Error { get; }
	}
	public interface IShareResult : IResult { string PostId { get; } }
	public interface IPayResult : IResult { }

	class Result : IShareResult, IPayResult
	{
		public bool Cancelled { get; set; }
		public string Error { get; set; }
		public string PostId { get; set; }
	}

	public static class FB
	{
		/// <summary>The stand-in's own setting (not SDK API): how the share dialog answers. A test may set it to cancel or to fail.</summary>
		public static bool ShareCancels;
		public static string ShareError;
		static int posts;

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			EngineHost.After(1, () => onInitComplete?.Invoke());
		}

		/// <summary>Logs the app launch with the service; nothing is kept here.</summary>
		public static void ActivateApp() { }

		/// <summary>No sign-in session is kept by the stand-in, so there is nothing to end.</summary>
		public static void LogOut() { }

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Share(callback);
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Share(callback);
		}

		static void Share(FacebookDelegate<IShareResult> callback)
		{
			var r = new Result { Cancelled = ShareCancels, Error = IsInitialized ? ShareError : "FB.Init() has not been called" };
			if (!r.Cancelled && string.IsNullOrEmpty(r.Error)) r.PostId = (++posts).ToString();
			EngineHost.After(2, () => callback?.Invoke(r));
		}

		public static class Canvas
		{
			/// <summary>The stand-in's own setting (not SDK API): only a test's own call may let the next payment go through; otherwise Pay answers unpaid.</summary>
			public static bool NextPayPaid;

			public static void Pay(string product, string action = "purchaseitem", FacebookDelegate<IPayResult> callback = null)
			{
				bool paid = NextPayPaid;
				NextPayPaid = false;
				var r = new Result { Error = paid ? null : "The payment was not completed." };
				EngineHost.After(2, () => callback?.Invoke(r));
			}
		}
	}
}

namespace Facebook.Unity.Example
{
	/// <summary>Base of the SDK's sample menus. No immediate-mode GUI runs here: nothing is drawn, typed or pressed.</summary>
	public abstract class MenuBase : MonoBehaviour
	{
		protected abstract void GetGui();
		protected bool Button(string label) => false;
		protected void LabelAndTextField(string label, ref string text) { }
		protected void HandleResult(IResult result)
		{
			Debug.Log(result == null ? "Null Response" : result.Cancelled ? "Cancelled Response" : !string.IsNullOrEmpty(result.Error) ? "Error Response: " + result.Error : "Success Response");
		}
	}
}

namespace Facebook.MiniJSON
{
	/// <summary>JSON to and from plain objects (Dictionary&lt;string, object&gt;, List&lt;object&gt;, long, double, string, bool), parsed by Newtonsoft.Json.</summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { return Plain(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })); }
			catch (JsonReaderException) { return null; }
		}

		public static string Serialize(object obj) => JsonConvert.SerializeObject(obj);

		static object Plain(JToken t)
		{
			if (t is JObject o)
			{
				var d = new Dictionary<string, object>();
				foreach (var p in o) d[p.Key] = Plain(p.Value);
				return d;
			}
			if (t is JArray a)
			{
				var l = new List<object>();
				foreach (var x in a) l.Add(Plain(x));
				return l;
			}
			return ((JValue)t).Value;
		}
	}
}
