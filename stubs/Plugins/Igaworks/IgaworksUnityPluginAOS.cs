// Stand-in for the IGAWorks Android plugin's entry class (IgaworksUnityAOS.IgaworksUnityPluginAOS): analytics and
// live-ops are not rebuilt; every call is accepted and does nothing. (The plugin's listener interfaces are in src.)
namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public static void InitPlugin()
		{
		}

		public class Common
		{
			public static void startApplication() { }

			public static void startSession() { }

			public static void setUserId(string userId) { }

			public static void setDeferredLinkListener() { }
		}

		public class LiveOps
		{
			public static void initialize() { }

			public static void pause() { }
		}

		public class Adbrix
		{
			public enum Currency
			{
				KR_KRW,
			}

			public static void buy(string productId) { }

			public static void purchase(string orderId, string productId, string productName, double price, int quantity,
				Currency currency, string category) { }
		}
	}
}
