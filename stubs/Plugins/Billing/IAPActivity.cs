// Stand-in for the game's Android in-app billing plugin (its Java class IAPAcitivity) and the Unity player's
// UnityPlayer.currentActivity, which src/InAppBillingManager.cs reaches through UnityEngine.AndroidJavaClass. Billing
// is not rebuilt: no purchase completes. BuyItem + launchActivity answer the callback object's PurchaseJson("fail"), as
// the plugin reports a failed or cancelled purchase (the way the Java side's UnitySendMessage would). Only a test may
// set IAPActivity.AllowPurchasesForTest (internal, seen by Game.Tests); then the purchase answers a purchase JSON
// {"productId": <item>, "OderID": "TEST-ORDER-<n>"} instead. The licence key given to InitIAP is ignored. Registered
// under the Java classes' own names with UnityEngine.AndroidJavaObject.Register by a module initializer, which runs
// when the Plugins assembly is first used (StartScene's first line already calls the Igaworks stand-in here).
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Billing
{
	public static class IAPActivity
	{
		const string JavaClassName = "IAPAcitivity";
		const string UnityPlayerClassName = "UnityPlayer";

		/// <summary>Set only by tests: when true, a purchase completes instead of failing.</summary>
		internal static bool AllowPurchasesForTest;

		static string callbackObject;
		static string pendingItem;
		static int orderCount;

#pragma warning disable CA2255 // a library module initializer is wanted here: it registers the Java class stand-ins
		[ModuleInitializer]
		internal static void Register()
		{
			AndroidJavaObject.Register(JavaClassName, typeof(IAPActivity));
			AndroidJavaObject.Register(UnityPlayerClassName, typeof(UnityPlayerStandIn));
		}
#pragma warning restore CA2255

		public static void setCallbackObject(string gameObjectName)
		{
			callbackObject = gameObjectName;
		}

		public static void InitIAP(string licenseKey)
		{
		}

		public static void BuyItem(string productId)
		{
			pendingItem = productId;
		}

		public static void launchActivity(object activity)
		{
			string item = pendingItem;
			pendingItem = null;
			string result = "fail";
			if (AllowPurchasesForTest && item != null)
			{
				orderCount++;
				result = JsonFx.Json.JsonWriter.Serialize(new System.Collections.Generic.Dictionary<string, object>
				{
					{ "productId", item },
					{ "OderID", "TEST-ORDER-" + orderCount },
				});
			}
			else
			{
				Debug.Log("Billing stand-in: purchase of " + (item ?? "nothing") + " not completed (no billing here)");
			}
			SendToCallbackObject("PurchaseJson", result);
		}

		/// <summary>Calls methodName(message) on the components of the callback GameObject, as UnitySendMessage does.</summary>
		static void SendToCallbackObject(string methodName, string message)
		{
			GameObject target = callbackObject == null ? null : GameObject.Find(callbackObject);
			if (target == null)
			{
				Debug.LogWarning("Billing stand-in: no GameObject named " + callbackObject + " for " + methodName);
				return;
			}
			foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = behaviour.GetType().GetMethod(methodName,
					BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(string) }, null);
				if (method != null)
					method.Invoke(behaviour, new object[] { message });
			}
		}

		/// <summary>Plays the Unity player's UnityPlayer class: its currentActivity is a placeholder activity object.</summary>
		internal static class UnityPlayerStandIn
		{
			public static readonly object currentActivity = new object();
		}
	}
}
