// Stand-in for the MoPub SDK's version holder: the game's subclass overrides Number.
public class MopubVersion {
    public virtual string Number => "0";
}
