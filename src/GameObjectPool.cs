/*
 * A pooled generic object that returns itself to its GameObjectPoolManager and hides, either at
 * once or after a delay.
 */
using UnityEngine;

public class GameObjectPool : MonoBehaviour
{
    public GameObjectPoolManager myPoolManager;

    public Transform myTrf;

    public GameObject myObj;
    
    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }

    public void InvokeDisableObject(float time)
    {
        // Invoke finds the method by name, so renaming DisableObject would break this call.
        Invoke("DisableObject", time);
    }
}
