/*
 * Receives Lootsie callbacks through its public methods and records a successful init in a static
 * flag that setAchievement checks later. Each method only prints a trace, and only when debugLevel
 * is above zero.
 */
using UnityEngine;

public class MyLootsieTester : MonoBehaviour {
	
	/// <summary>
	/// Static, so every instance shares it. Only onLootsieInitSuccess sets it, and no shown code
	/// clears it.
	/// </summary>
	public static bool bLootsieInit = false;
	private int debugLevel = 0; 
	
	// Use this for initialization
	void Start () {
		if (debugLevel>0)
			print ("\nMyLootsieTester: init\n");
	}
	
	public void onLootsieInitSuccess() {
		if (debugLevel>0)
			print ("\nLootsieUnityNativeSDKTest: onLootsieInitSuccess\n");
		// The failure and other callbacks leave the flag as it is, so setAchievement stays on its
		// not-initialized branch until this runs.
		MyLootsieTester.bLootsieInit = true;
	}
	
	public void onLootsieInitFailure() {
		if (debugLevel>0)
			print ("\nLootsieUnityNativeSDKTest: onLootsieInitFailure\n");
	}
	
	public void onLootsieBarExpanded() {
		if (debugLevel>0)
			print ("\nLootsieUnityNativeSDKTest: onLootsieBarExpanded\n");
	}
	
	public void onLootsieBarClosed() {
		if (debugLevel>0)
			print ("\nLootsieUnityNativeSDKTest: onLootsieBarClosed\n");
	}
	
	public void onLootsieFailed() {
		if (debugLevel>0)
			print ("\nLootsieUnityNativeSDKTest: onLootsieFailed\n");
	}

	public void onLootsieSuccess() {
		if (debugLevel>0)
			print ("\nLootsieUnityNativeSDKTest: onLootsieSuccess\n");
	}
	
	public void setAchievement(string name)
	{
		if (MyLootsieTester.bLootsieInit == true) 
		{
			if (debugLevel>0)
				print ("\nLootsieUnityNativeSDKTest: Achievement Reached - " + name +"\n");
		}
		else
		{
			if (debugLevel>0)
				print ("\nLootsie init false\n");
		}
	}
}
