// Stand-in for the analytics service (KHD): each event is logged and kept in a list.
using System.Collections.Generic;

namespace KHD
{
	public class SingletonCrossSceneAutoCreate<T> where T : class, new()
	{
		private static T instance;

		public static T Instance
		{
			get { return instance ?? (instance = new T()); }
		}
	}

	public class FlurryAnalytics : SingletonCrossSceneAutoCreate<FlurryAnalytics>
	{
		public List<string> events = new List<string>();

		public void LogEvent(string eventName)
		{
			events.Add(eventName);
			UnityEngine.Debug.Log("Analytics: " + eventName);
		}
	}
}
