using UnityEngine;


/**
 * <summary>
 * Represents the MoPub SDK version.
 * </summary>
 **/
public class MoPubSDKVersion : MopubVersion
{
#pragma warning disable 0109 // warning CS0109: The member new hides an inherited member
    /// <summary>
    /// Hides the base constant; Number returns this value.
    /// </summary>
    new const string _number = "5.4.1";
#pragma warning restore 0109
    public override string Number
    {
        get { return _number; }
    }
}
