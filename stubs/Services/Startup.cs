// Stand-in for the maker's analytics SDK entry point (Startup): keeps its links as plain
// placeholder URLs and records the rich events it is given; nothing is sent.
using System.Collections.Generic;

public class Startup : MySingleton<Startup> {
    public string rateLinkAOS = "https://example.com/rate";
    public string facebookLink = "https://example.com/facebook";
    public string youtubeLink = "https://example.com/youtube";
    public string policyLink = "https://example.com/privacy";
    public string moreGamesLinkAOS = "https://example.com/more-games";

    public readonly List<(string id, string price, string category)> richEvents = new List<(string, string, string)>();

    public void TrackRichEvent(string id, string price, string category) => richEvents.Add((id, price, category));
}
