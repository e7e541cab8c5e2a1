/*
 * Custom native template ad client: list asset names, read image bytes or text by asset key, get
 * the template ID, and report clicks and impressions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	public interface ICustomNativeTemplateClient {
		// Methods
		List<String> GetAvailableAssetNames();
		byte[] GetImageByteArray(string key);
		string GetText(string key);
		string GetTemplateId();
		void PerformClick(string assetName);
		void RecordImpression();
	}
}
