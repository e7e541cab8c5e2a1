// Stand-in for the maker's analytics SDK event tracker (Percent.Event.PercentTracker): records
// the triggers it is given; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace Percent.Event {
    public class PercentTracker : MonoBehaviour {
        public int triggerCount;
        public readonly List<string> inAppPurchases = new List<string>();

        public void trigger() => triggerCount++;
        public void triggerInAppPurchase(string id) => inAppPurchases.Add(id);
    }
}
