using UnityEngine;

/// <summary>
/// Pooled lightning bolt that plays its "Particle" animation striking a world position.
/// </summary>
public class BigLightningParticlePool : MonoBehaviour
{
    public BigLightningParticlePoolManager myPoolManager;
    public Transform myTrf;
    public GameObject myObj;
    public Animator myAnimator;

    public void DoLight(Vector3 targetPosition)
    {
        myObj.SetActive(true);
        myTrf.position = targetPosition;
        myAnimator.Play("Particle");
    }

    /// <summary>
    /// Expected to be called when the strike animation ends; resets to Idle so the next use starts
    /// from the beginning.
    /// </summary>
    public void DisableObject()
    {
        myAnimator.Play("Idle");
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
