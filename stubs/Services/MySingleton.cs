// Stand-in for the maker's SDK singleton base: Instance finds the live T in the scene, or
// creates one on a new GameObject (kept across scene loads) when there is none.
using UnityEngine;

public class MySingleton<T> : MonoBehaviour where T : MonoBehaviour {
    static T instance;

    public static T Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null) {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
