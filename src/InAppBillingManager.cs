/*
 * Bridges in-app purchases to an Android Java class through AndroidJavaClass static calls, and
 * reports finished purchases to the game server and to analytics. Init registers this object's
 * name as the callback target and starts billing. BuyInappItem passes the product id across and
 * launches the Java activity from the current Unity activity. PurchaseJson handles the result
 * string.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using IgaworksUnityAOS;


public class InAppBillingManager : Singleton<InAppBillingManager>
{
    AndroidJavaObject activity;
    
    public InAppBillingManager()
    { 
    }

    public override void Release()
    {
        base.Release();
    }

    public override void Init()
    { 
        base.Init();
        // The name must be set before setCallbackObject, which receives it as the callback target.
        thisGameObject.name = "InAppBillingManager";
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	    AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");		
	    
	    activity = new AndroidJavaClass("kr.co.galnolio.archenemy.IAPAcitivity");
        activity.CallStatic("setCallbackObject", thisGameObject.name);

        activity.CallStatic("InitIAP", "YOUR_GOOGLE_PLAY_LICENSE_KEY");

        DontDestroyOnLoad(thisGameObject);
    }

    public void BuyInappItem(string item)
    {
        GoogleAnalyticsController.Instance.EventLog("InAppBilling", "Request", item, 1);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj_Activity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        activity = new AndroidJavaClass("kr.co.galnolio.archenemy.IAPAcitivity");
        activity.CallStatic("BuyItem", new object[]{item});


        // The item is set on the Java side before the activity is launched.
        activity.CallStatic("launchActivity", obj_Activity);
    }


    public void PurchaseJson(string json)
    {
        // The literal "fail" ends here; any other string is treated as purchase JSON and sent to
        // the server before it is parsed.
        if (json.Equals("fail"))
        {
            Helper.Log("Fail In App Billing");
            return;
        }

        Singleton<NetworkManager>.Instance.Send_IAP(json);

        var result = FXJson.Read(json);

        // Known product ids map to fixed values for the purchase event; any other id leaves the
        // value at 0.
        double value = 0;

        if (result["productId"].ToString().Equals("buydiamond80"))
        {
            value = 1000;
        }
        else if (result["productId"].ToString().Equals("buydiamond6500"))
        {
            value = 49500;
        }
        else if (result["productId"].ToString().Equals("buydiamond500"))
        {
            value = 4900;
        }
        else if (result["productId"].ToString().Equals("buydiamond2500"))
        {
            value = 19800;
        }
        else if (result["productId"].ToString().Equals("buydiamond14000"))
        {
            value = 99000;
        }
        else if (result["productId"].ToString().Equals("buydiamond1200"))
        {
            value = 9900;
        }

        IgaworksUnityPluginAOS.Adbrix.buy(result["productId"].ToString());

            IgaworksUnityPluginAOS.Adbrix.purchase(result["OderID"].ToString(), /*purchaseItem*/ result["productId"].ToString(), result["productId"].ToString(), value, 1,
                                                   IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, string.Empty);
    }

}
