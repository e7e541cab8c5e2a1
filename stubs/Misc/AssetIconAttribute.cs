// Stand-in for an editor asset-icon attribute (marks the sprite field an editor previews): attribute only.
[System.AttributeUsage(System.AttributeTargets.All)]
public class AssetIconAttribute : System.Attribute { }
