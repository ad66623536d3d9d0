// Stand-in for the ConsoliAds ad service, which is not rebuilt: it shows no ads and records each call.
using System.Collections.Generic;

public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds();
	public List<string> calls = new List<string>();
	public void ShowInterstitial(int sceneIndex) { calls.Add("interstitial " + sceneIndex); }
	public void HideBanner() { calls.Add("hide banner"); }
}
