/*
 * Stand-in for Unity's analytics SDK (UnityEngine.Cloud.Analytics): it sends nothing and only
 * records the app id it was started with.
 */
namespace UnityEngine.Cloud.Analytics {
public static class UnityAnalytics {
	public static string appId;
	public static void StartSDK(string appId) => UnityAnalytics.appId = appId;
}
}
