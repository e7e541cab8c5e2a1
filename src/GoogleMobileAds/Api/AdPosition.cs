/*
 * Ad anchor positions whose explicit codes do not follow declaration order.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition {
		// Fields
		Bottom = 1,
		BottomLeft = 4,
		BottomRight = 5,
		Center = 6,
		Top = 0,
		TopLeft = 2,
		TopRight = 3
	}
}
