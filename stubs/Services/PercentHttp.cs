// Stand-in for the maker's analytics SDK HTTP client (Percent.Http) and its settings: builds the
// request URLs as the SDK does, from placeholder endpoints, and records them; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Percent {
    public static class Config {
        public const string GAME_ID = "example-game";
    }

    public static class UUIDLoader {
        /// <summary>The device id; a fixed placeholder here (a test may set another).</summary>
        public static string uuid = "00000000-0000-0000-0000-000000000000";
    }
}

namespace Percent.Http {
    public static class PercentHttpConfig {
        public const string SERVER = "https://log.example.invalid";
        public const string GET_REQ_LOG = "/log";
        public const string REQ_RESOURCE_REFERRER = "referrer";
    }

    public class HttpsClient : MonoBehaviour {
        /// <summary>Every URL that a client was asked to GET, in order; none is fetched.</summary>
        public static readonly List<string> SentRequests = new List<string>();

        static HttpsClient() { Engine.Resetting += SentRequests.Clear; }

        /// <summary>The full URL of an endpoint path on the SDK's server.</summary>
        public static string resolve(string path) => PercentHttpConfig.SERVER + path;

        /// <summary>Appends one path segment.</summary>
        public static void addResource(ref string url, string res) => url = url.TrimEnd('/') + "/" + Uri.EscapeDataString(res ?? "");

        protected void sendGETRequest(string url, bool doTest) => SentRequests.Add(url);
    }

    /// <summary>A URL with query parameters, in the order added: url?k=v&amp;k2=v2.</summary>
    public class Parameter {
        readonly string url;
        readonly List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();

        public Parameter(string url) { this.url = url; }

        public void addParamater(string key, string value) => items.Add(new KeyValuePair<string, string>(key, value));

        public string getUrl() => items.Count == 0 ? url
            : url + "?" + string.Join("&", items.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
    }
}
