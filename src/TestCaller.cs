/*
 * On start it shows cross-promotion ads, and showGDPRWindow opens the privacy window.
 */
using Percent;
using UnityEngine;

public class TestCaller : MonoBehaviour
{
	private void Start()
	{
		CrossPromotion.showAds(true);
	}

	public void showGDPRWindow()
	{
		CrossPromotion.showPrivacyWindow(false);
	}
}
