/*
 * Asset that lets units share one OneShotSound and play it.
 */
using UnityEngine;

[CreateAssetMenu]
public class OneShotSoundAsset : ScriptableObject
{
    public OneShotSound oneShotSound;
    public void Play()
    {
        oneShotSound.Play();
    }
}
