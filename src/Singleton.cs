/*
 * Generic base that finds the first scene object of type t on first access, caches it in a static
 * field separate for each t, and keeps it alive across scene loads.
 */
using UnityEngine;

public class Singleton<t> : MonoBehaviour where t : MonoBehaviour {
    protected static t instance;
    private static bool appIsClosing;

    public static t GetInstance {
        get {
            if (instance == null) {
                // If nothing is found, null is returned without caching, so the next access
                // searches again.
                instance = FindObjectOfType(typeof(t)) as t;
                if (instance == null) {
                    Debug.Log("Nothing!!");
                    return null;
                }
            }
            return instance;
        }
    }

    public void Awake() {
        DontDestroyOnLoad(this);
        // A copy that sees more than one instance of its type destroys its whole GameObject, not
        // only this component.
        if (FindObjectsOfType(GetType()).Length > 1) {
            Destroy(gameObject);
        }
    }

    protected virtual void OnApplicationQuit() {
        appIsClosing = true;
    }
}
