using UnityEngine;

/// <summary>
/// Stand-in for the Google Analytics wrapper (the analytics service is not rebuilt). Analytics are not
/// sent anywhere: each event and the user id are only written to the log.
/// </summary>
public class GoogleAnalyticsController
{
	static GoogleAnalyticsController	s_Instance	= null;

	public static GoogleAnalyticsController Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new GoogleAnalyticsController();

			return s_Instance;
		}
	}

	public void SetUserID(string UserID)
	{
		Debug.LogFormat("[GA] UserID : {0}", UserID);
	}

	public void EventLog(string Category, string Action, string Label)
	{
		Debug.LogFormat("[GA] Event : {0} / {1} / {2}", Category, Action, Label);
	}

	public void EventLog(string Category, string Action, string Label, int Value)
	{
		Debug.LogFormat("[GA] Event : {0} / {1} / {2} / {3}", Category, Action, Label, Value);
	}
}
