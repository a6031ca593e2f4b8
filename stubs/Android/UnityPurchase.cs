// Stand-in for the purchase plugin's Java class UnityPurchase, under the Java name the scripts give (Android, not rebuilt): a billing stand-in; the store takes no payment, so a purchase fails, unless a test's own call sets TestPays.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using com.unity3d.player;

namespace jp.co.sysator.purchasetestunity
{
	public class UnityPurchase
	{
		// Answers go by UnitySendMessage, a few frames later, to the object carrying PurchaseManager.
		const string Receiver = "SceneObjects/Managers/SceneManager";

		public static readonly UnityPurchase mContext = new UnityPurchase();

		/// <summary>Test-only switch, set by no start, setting or environment variable. While false a purchase answers FailedPurchaseProduct.</summary>
		public static bool TestPays;

		/// <summary>Purchase data (JSON) of items bought and not consumed yet; CheckAlreadyPurchasedItemAPI reports the first. A test may add one with Own.</summary>
		public static readonly List<string> Owned = new List<string>();

		static void Answer(string method, string msg = "") { EngineHost.After(2, () => UnityPlayer.UnitySendMessage(Receiver, method, msg)); }

		/// <summary>Makes an owned, unconsumed purchase of productId and returns its purchase data.</summary>
		public static string Own(string productId, string payload = "")
		{
			var data = JsonConvert.SerializeObject(new
			{
				orderId = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20),
				packageName = Application.identifier,
				productId,
				purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				purchaseState = 0,
				developerPayload = payload,
				purchaseToken = Guid.NewGuid().ToString("N"),
			});
			Owned.Add(data);
			return data;
		}

		public void CheckAlreadyPurchasedItemAPI()
		{
			if (Owned.Count > 0) Answer("UnconsumedCompleteCheckProduct", Owned[0]);
			else Answer("ConsumedCompleteCheckProduct");
		}

		// Every product id asked is offered, answered in the same comma-separated form.
		public void GetProductInfoAPI(string productIds) { Answer("GetProductInfo", productIds); }

		public void PurchaseProductAPI(string productId)
		{
			if (!TestPays) { Answer("FailedPurchaseProduct"); return; }
			EngineHost.After(2, () =>
			{
				var payload = Guid.NewGuid().ToString("N");
				var data = Own(productId, payload);
				// The plugin keeps the developer payload in the player's preferences, where PurchaseBase reads it.
				PlayerPrefs.SetString("TEMP_PAYLOAD_SAVE", payload);
				PlayerPrefs.Save();
				// No store key exists here: the signature is a digest of the purchase data.
				var signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(data)));
				UnityPlayer.UnitySendMessage(Receiver, "SavePurchaseData", data);
				UnityPlayer.UnitySendMessage(Receiver, "SaveDataSignature", signature);
				UnityPlayer.UnitySendMessage(Receiver, "SavePurchaseToken", (string)JObject.Parse(data)["purchaseToken"]);
				UnityPlayer.UnitySendMessage(Receiver, "SucceededPurchaseProduct", data);
			});
		}

		public void ConsumeProductAPI(string purchaseToken)
		{
			Owned.RemoveAll(d => (string)JObject.Parse(d)["purchaseToken"] == purchaseToken);
			Answer("SucceededConsumeProduct", purchaseToken);
		}
	}
}
