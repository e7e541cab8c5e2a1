// Stand-in for the Facebook SDK for Unity: Canvas payments answer "not paid" at once (nothing is
// charged and nothing leaves the machine); the requests are kept for inspection.
using System.Collections.Generic;

namespace Facebook.Unity {
    public interface IResult {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface IPayResult : IResult {
        long ErrorCode { get; }
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB {
        public static class Canvas {
            /// <summary>Every Pay request made, by product, in order.</summary>
            public static readonly List<string> PayRequests = new List<string>();
            static Canvas() { UnityEngine.Engine.Resetting += PayRequests.Clear; }

            public static void Pay(string product, string action = "purchaseitem", int quantity = 1,
                int? quantityMin = null, int? quantityMax = null, string requestId = null,
                string pricepointId = null, string testCurrency = null,
                FacebookDelegate<IPayResult> callback = null) {
                PayRequests.Add(product);
                callback?.Invoke(new PayResult());
            }
        }
    }

    /// <summary>The one answer here: cancelled, with an error, so nothing was paid.</summary>
    sealed class PayResult : IPayResult {
        public string Error => "Payments are not available: nothing was paid.";
        public bool Cancelled => true;
        public string RawResult => "{\"error_code\":1,\"error_message\":\"not paid\"}";
        public long ErrorCode => 1;
    }
}
