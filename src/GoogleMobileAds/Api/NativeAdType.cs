/*
 * Native ad types; CustomTemplate, code zero, is the only member.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum NativeAdType {
		// Fields
		CustomTemplate = 0
	}
}
