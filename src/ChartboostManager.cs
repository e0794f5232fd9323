/// <summary>
/// Interstitials show until the remove-ads purchase turns them off.
/// </summary>
public static class ChartboostManager
{
	public static bool WillInterstitialsShow()
	{
		return !NCStoreHandler.bAdsRemoved;
	}

	public static void TurnOffInterstitials()
	{
		NCStoreHandler.bAdsRemoved = true;
	}
}
