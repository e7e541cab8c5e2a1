// Stand-in for the Google Mobile Ads plugin: the request and event-argument types that the game's
// own ad interfaces name. No ad is requested or shown.
using System;

namespace GoogleMobileAds.Api {
    public class AdRequest { }

    public class CustomNativeEventArgs : EventArgs { }
}
