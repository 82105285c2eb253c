// Stand-in for the phone side of TELRELIN.Native (the Android/iOS plugin): the store's billing, the browser for web
// sign-ins, and the package's version name and store page. It answers the game as the plugin does, by UnitySendMessage:
// the named method of the named object gets a string. The store answers unpaid: only a test's PayNextPurchase makes a
// purchase go through; the browser records the URLs and answers only the page a test or the host's user says it
// reached (Redirect).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRELIN.Platform
{
	public static class Phone
	{
		class Purchase
		{
			public string json, signature, token;
		}

		static readonly List<Purchase> s_Held = new List<Purchase>();
		static Purchase s_NextPaid;
		static string s_NextPaidSku;
		static string[] s_Browsing;

		/// <summary>Every URL the browser was asked to open, in order.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Every MyCard payment asked for: receipt id, service id, login id.</summary>
		public static readonly List<string[]> MyCardPayments = new List<string[]>();

		/// <summary>The package's version name: "VersionName" of the settings file.</summary>
		public static string VersionName { get { return Setting("VersionName"); } }
		/// <summary>The package's page in the store: "ExecutableURL" of the settings file.</summary>
		public static string ExecutableURL { get { return Setting("ExecutableURL"); } }

		static string Setting(string name)
		{
			TextAsset settings = Resources.Load("Settings") as TextAsset;
			if (settings == null) return "";
			foreach (string line in settings.text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if (split > 0 && line.Substring(0, split).Trim() == name) return line.Substring(split + 1).Trim();
			}
			return "";
		}

		static void UnitySendMessage(string objectName, string method, string message)
		{
			GameObject go = GameObject.Find(objectName);
			if (go != null) go.SendMessage(method, message, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Answers the purchases the store holds and the game has not confirmed: receipt;signature pairs.</summary>
		public static void QueryPurchases(string objectName, string method)
		{
			List<string> parts = new List<string>();
			foreach (Purchase p in s_Held) { parts.Add(p.json); parts.Add(p.signature); }
			UnitySendMessage(objectName, method, string.Join(";", parts));
		}

		/// <summary>The store's buying page: unpaid, unless a test paid for this product; then answers as QueryPurchases.</summary>
		public static void Buy(string sku, string objectName, string method)
		{
			if (s_NextPaid != null && s_NextPaidSku == sku)
			{
				s_Held.Add(s_NextPaid);
				s_NextPaid = null;
			}
			QueryPurchases(objectName, method);
		}

		/// <summary>For tests only: the next purchase of sku is paid, with this purchase token and receipt signature.</summary>
		public static void PayNextPurchase(string sku, string token, string signature)
		{
			s_NextPaidSku = sku;
			s_NextPaid = new Purchase
			{
				json = "{\"productId\":\"" + sku + "\",\"purchaseToken\":\"" + token + "\"}",
				signature = signature,
				token = token,
			};
		}

		/// <summary>The game confirmed these purchases: the store stops holding them.</summary>
		public static void Consume(string[] tokens)
		{
			s_Held.RemoveAll(p => Array.IndexOf(tokens, p.token) >= 0);
		}

		/// <summary>MyCard's payment page: recorded, and never paid here.</summary>
		public static void MyCardBilling(string receiptId, string serviceId, string loginId)
		{
			MyCardPayments.Add(new string[] { receiptId, serviceId, loginId });
		}

		/// <summary>Opens url in the browser; the page the browser reaches that holds key is answered to method of the object.</summary>
		public static void OpenUrl(string url, string objectName, string method, string key)
		{
			OpenedUrls.Add(url);
			s_Browsing = new string[] { objectName, method, key };
		}

		/// <summary>The browser reached a page (a test's call, or the host's for its user's line); when it holds the awaited key, the game gets it.</summary>
		public static void Redirect(string received)
		{
			if (s_Browsing == null || !received.Contains(s_Browsing[2])) return;
			string[] b = s_Browsing;
			s_Browsing = null;
			UnitySendMessage(b[0], b[1], received);
		}
	}
}
