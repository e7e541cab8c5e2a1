/*
 * Ad loader client: LoadAd takes an AdRequest, and outcomes are reported through the
 * failed-to-load and custom native template loaded events.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface IAdLoaderClient {
		// Events
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
		
		// Methods
		void LoadAd(GoogleMobileAds.Api.AdRequest request);
	}
}
