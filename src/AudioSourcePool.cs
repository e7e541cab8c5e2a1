using System.Collections;
using UnityEngine;

/// <summary>
/// Pooled audio source for looping effect sounds, such as a skill's loop or the defeat panel's
/// ticking, that play for a set time.
/// </summary>
public class AudioSourcePool : MonoBehaviour
{
    public AudioSourcePoolManager myPoolManager;
    public GameObject myObj;
    public AudioSource myAudioSource;

    Coroutine playCor;

    /// <summary>
    /// Loops the clip for playTime seconds of game time, then returns to the pool. The effect sound
    /// setting's mute is copied at the start.
    /// </summary>
    public void LoopPlay(AudioClip clip, float playTime)
    {
        myObj.SetActive(true);
        myAudioSource.mute = Singleton<SoundManager>.GetInstance.EffectAudioSource.mute;
        myAudioSource.clip = clip;
        myAudioSource.loop = true;
        myAudioSource.Play();
        playCor = StartCoroutine(LoopPlayC(playTime));
    }

    IEnumerator LoopPlayC(float playTime)
    {
        yield return new WaitForSeconds(playTime);
        playCor = null;
        DisableObject();
    }

    /// <summary>
    /// Stops at once. The pending timed return is cancelled, so a sound stopped early is not pushed
    /// to the pool a second time.
    /// </summary>
    public void DisableObject()
    {
        if (playCor != null)
        {
            StopCoroutine(playCor);
            playCor = null;
        }
        myAudioSource.Stop();
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
