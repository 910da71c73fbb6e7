// Stand-in for the maker's SDK: sign-in, achievements and leaderboards of the games service, and the store. Answers come on a later frame through CoreCmp.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HeroCraft.SDK
{
	public static class Core
	{
		internal static Components.CoreCmp component;
		internal static Queue<Action> answers = new Queue<Action>();
		/// <summary>What the game asked of the SDK, in order.</summary>
		public static readonly List<string> requests = new List<string>();

		public static bool Initialized() { return component != null; }

		internal static void Ask(string request, Action answer)
		{
			Debug.Log("SDK " + request);
			requests.Add(request);
			if (answer != null) answers.Enqueue(answer);
		}

		/// <summary>Signed out, nothing held, nothing pending, the store unpaid.</summary>
		public static void Reset()
		{
			answers.Clear();
			requests.Clear();
			Natives.logined = false;
			Natives.serviceAchievements.Clear();
			ProfileManager.paid = false;
		}
	}

	public static class Natives
	{
		internal static bool logined;
		/// <summary>What the games service holds: progress per achievement id.</summary>
		public static readonly Dictionary<int, int> serviceAchievements = new Dictionary<int, int>();

		public static bool IsLogined(ProfileManager.SocialNetworkProfiler network) { return logined; }

		public static void profileSocialNetworkLogin(ProfileManager.SocialNetworkProfiler network, bool flag1, bool flag2)
		{
			Core.Ask("Login " + network, () => {
				logined = true;
				ProfileManager.login(0, (int)network);
			});
		}

		/// <summary>The service keeps the higher progress per id and answers with all it holds.</summary>
		public static void ProfileSyncAchievements(ProfileManager.SocialNetworkProfiler network, Dictionary<int, int> achievements, bool flag1, bool flag2)
		{
			foreach (KeyValuePair<int, int> a in achievements) {
				int held;
				serviceAchievements.TryGetValue(a.Key, out held);
				serviceAchievements[a.Key] = Math.Max(held, a.Value);
			}
			Dictionary<int, int> answer = new Dictionary<int, int>(serviceAchievements);
			Core.Ask("SyncAchievements", () => ProfileManager.synchAchievements(0, answer));
		}

		public static void ShowAchievements(ProfileManager.SocialNetworkProfiler network, bool flag1, bool flag2)
		{
			Core.Ask("ShowAchievements", null);
		}

		public static void GetScores(int board, ProfileManager.SocialNetworkProfiler network, int start, int count, int flag1, int flag2, bool flag3, bool flag4)
		{
			Core.Ask("GetScores", null);
		}

		/// <summary>The place of the SKU in the store's list; its price comes to the product-info callback.</summary>
		public static int profileGetProductIndexBySKU(string sku)
		{
			int index = Array.IndexOf(ProfileManager.skus, sku);
			if (index >= 0) {
				Core.Ask("ProductInfo " + sku, () => ProfileManager.productInfo(new[] { sku }, new[] { ProfileManager.prices[index] }, 1));
			}
			return index;
		}
	}

	public static class ProfileManager
	{
		public enum SocialNetworkProfiler { TYPE_GPGS = 1 }

		/// <summary>The store's list.</summary>
		public static readonly string[] skus = { "com.herocraft.bugs.superbug" };
		public static readonly string[] prices = { "$2.99" };

		internal static bool paid;
		internal static Action<int, int> login;
		internal static Action<int, int, Dictionary<string, string>> purchase;
		internal static Action<int, Dictionary<int, int>> synchAchievements;
		internal static Action<string[], string[], int> productInfo;

		/// <summary>For a test alone: the store answers the next purchases paid.</summary>
		public static void AnswerPaid(bool answerPaid) { paid = answerPaid; }

		public static void createProfile(string name) { Core.Ask("CreateProfile " + name, null); }
		public static void registerLoginCallback(Action<int, int> callback) { login = callback; }
		public static void registerPurchaseCallback(Action<int, int, Dictionary<string, string>> callback) { purchase = callback; }
		public static void RegisterSynchAchievementsCallBack(Action<int, Dictionary<int, int>> callback) { synchAchievements = callback; }
		public static void registerProductInfoCallBack(Action<string[], string[], int> callback) { productInfo = callback; }
		public static bool isProductSupported(int index) { return index >= 0 && index < skus.Length; }

		/// <summary>Answers unpaid (state 1) unless a test set it to answer paid (0).</summary>
		public static void purchaseProduct(int index, string payload)
		{
			int state = paid ? 0 : 1;
			Core.Ask("Purchase " + skus[index], () => purchase(index, state, new Dictionary<string, string>()));
		}
	}
}

namespace HeroCraft.SDK.Components
{
	/// <summary>The SDK's component that the first scene holds; its Update hands the answers on.</summary>
	public class CoreCmp : MonoBehaviour
	{
		public static bool SDKDraw = true;

		void Awake()
		{
			Core.component = this;
			DontDestroyOnLoad(gameObject);
		}

		void Update()
		{
			for (int n = Core.answers.Count; n > 0; n--) Core.answers.Dequeue()();
		}
	}
}
