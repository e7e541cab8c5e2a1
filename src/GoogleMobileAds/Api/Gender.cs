/*
 * Gender values for the ads API; Unknown is zero, the default.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum Gender {
		// Fields
		Female = 2,
		Male = 1,
		Unknown = 0
	}
}
