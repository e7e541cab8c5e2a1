// Stand-in for the maker's cross-promotion SDK (Percent.CrossPromotion): shows no ad and no
// privacy window, and records what it was asked.
using System.Collections.Generic;
using UnityEngine;

namespace Percent {
    public static class CrossPromotion {
        public static readonly List<(string call, bool arg)> Requests = new List<(string, bool)>();

        static CrossPromotion() { Engine.Resetting += Requests.Clear; }

        public static void showAds(bool show) => Requests.Add((nameof(showAds), show));
        public static void showPrivacyWindow(bool show) => Requests.Add((nameof(showPrivacyWindow), show));
    }
}
