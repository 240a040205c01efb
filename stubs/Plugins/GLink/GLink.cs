// Stand-in for the Naver Cafe SDK's GLink (global namespace): the community pages are not rebuilt; opening one only
// prints which page was asked for.
using UnityEngine;

public class GLink
{
	static readonly GLink instance = new GLink();

	public static GLink sharedInstance()
	{
		return instance;
	}

	public void setWidgetStartPosition(bool isLeft, int heightPercentage)
	{
	}

	public void executeHome()
	{
		Debug.Log("GLink stand-in: community home page opened (not shown)");
	}

	public void executeNotice()
	{
		Debug.Log("GLink stand-in: community notice page opened (not shown)");
	}
}
