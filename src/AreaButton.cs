using UnityEngine;

/// <summary>
/// Empty component, apparently used only as a marker or placeholder.
/// </summary>
public class AreaButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
