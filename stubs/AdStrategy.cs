// Stands in for the ad network SDK's strategy object. There is no ad network here: nothing is shown,
// no ad takes over the start or the exit, and no video ad is ever available.
using UnityEngine;

public class AdStrategy
{
	static AdStrategy m_Instance;

	public static AdStrategy Instance
	{
		get
		{
			if (m_Instance == null)
				m_Instance = new AdStrategy();
			return m_Instance;
		}
	}

	// Video ads watched; stays 0, since none can be played.
	public int PlayCnter { get; private set; }

	// Nothing to poll without an ad network.
	public void Tick()
	{
	}

	public void ShowBannerAd()
	{
		Debug.Log("AdStrategy: show banner (no ad network)");
	}

	public void CloseBannerAd()
	{
		Debug.Log("AdStrategy: close banner");
	}

	public void ShowInterstitialAd()
	{
		Debug.Log("AdStrategy: show interstitial (no ad network)");
	}

	public void CloseInterstitialAd()
	{
		Debug.Log("AdStrategy: close interstitial");
	}

	// True when an ad takes over the game start; without a network none does.
	public bool PlayGameRecord()
	{
		return false;
	}

	// "0": no ad exit screen is shown, so the game shows its own quit tip.
	public string ExitGame()
	{
		return "0";
	}

	public void PlayVideoAd()
	{
		Debug.Log("AdStrategy: no ad available");
	}

	public void ReviveVideoAd()
	{
		Debug.Log("AdStrategy: no ad available");
	}
}
