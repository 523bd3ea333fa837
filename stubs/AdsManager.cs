// Stand-in for the ad service behind GameRoot.Ads: no ads are served here, PrepareAds only logs.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public void PrepareAds()
	{
		Debug.Log("Ads > PrepareAds");
	}
}
