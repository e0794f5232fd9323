/*
 * Exposes the most recently awoken instance statically and forwards event names to an auto-created
 * Flurry analytics singleton.
 */
using UnityEngine;
using KHD;

public class TrackFlurryEvent : MonoBehaviour {

	public static TrackFlurryEvent instance;
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	public void TrackEvent (string eventName)
	{
		SingletonCrossSceneAutoCreate<FlurryAnalytics>.Instance.LogEvent (eventName);
	}
}
