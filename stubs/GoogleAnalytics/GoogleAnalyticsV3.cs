// Stands in for the Google Analytics V3 Unity plug-in (GoogleAnalyticsV3 component). Nothing is sent:
// LogScreen does nothing. `instance` is set by the component's Awake, so it stays
// null unless the component is added to an object, as with the plug-in.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public static GoogleAnalyticsV3 instance = null;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void LogScreen(string title)
	{
	}
}
