/*
 * Ads client setup: initialize with an app ID, set muting and volume, and set iOS background
 * pausing.
 */
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IMobileAdsClient {
		// Methods
		void Initialize(string appId);
		void SetApplicationMuted(bool muted);
		void SetApplicationVolume(float volume);
		void SetiOSAppPauseOnBackground(bool pause);
	}
}
