/*
 * An earthquake skill that stuns all monsters, shakes the camera and loops a sound for a duration
 * scaled by the number of units, while rocks fly up across the view. The skill icon shows as
 * playing until the shake tween completes, and then the skill object disables itself.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EarthQuakeSkillPool : AbsSkillPool
{
    public GameObjectPoolManager[] randomRocks;
    private skillIcon tmpSkillIcon;
    private Coroutine rockMakeCor;

    public AudioClip earthQuakeLoopClip;

    /// <summary>
    /// Keeps the icon so DoEarthQuake can clear its playing state when the quake finishes.
    /// </summary>
    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);
        tmpSkillIcon = si;
        tmpSkillIcon.SetPlaying();
        StartCoroutine(DoEarthQuake());
        return true;
    }

    public void Debug()
    {
        StartCoroutine(DoEarthQuake());
    }

    IEnumerator DoEarthQuake()
    {
        rockMakeCor = StartCoroutine(RockMake());

        // Duration is read from the cost table at the unit count minus one. Owning the skill item
        // scales it, for example 2 s with buffValue 0.5 gives 3 s.
        float StunTime = costDictionary[myPoolManager.GetBuCount() - 1].Value;
        if (Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem))
        {
            StunTime *= 1 + mySKillItem.buffValue;
        }

        Singleton<BattleManager>.GetInstance.MonsterBattleUnits.AllStun(StunTime);

        var tmpTween = Camera.main.transform.DOShakePosition(StunTime, 0.5f, 60, 90.0f, false, true);

        // The loop sound lasts about two thirds of the stun, for example 2 s of a 3 s stun.
        Singleton<SoundManager>.GetInstance.audioSourcePoolManager.PopObject().LoopPlay(earthQuakeLoopClip, StunTime * 0.66f);

        yield return new WaitForSeconds(StunTime);

        // Rock spawning stops when the stun ends, and the icon clears only after the camera shake
        // finishes.
        StopCoroutine(rockMakeCor);
        yield return tmpTween.WaitForCompletion();

        tmpSkillIcon.SetNotPlaying();
        DisableObject();
    }

    IEnumerator RockMake()
    {
        while (true)
        {
            // Each spawn picks a random rock pool and starts 13 units below the camera, within ±13
            // horizontally and 10 in z. It rises 26 units over 0.5 to 1 s and returns itself to
            // its pool when the tween completes.
            int r = UnityEngine.Random.Range(0, randomRocks.Length);

            GameObjectPool tmpObj = randomRocks[r].PopObject();
            tmpObj.myObj.SetActive(true);
            tmpObj.myTrf.position = Singleton<GlobalUIManager>.GetInstance.mainCamTrf.position + new Vector3(UnityEngine.Random.Range(-13.0f, 13.0f), -13.0f, 10.0f);
            tmpObj.myTrf.DOMoveY(26.0f, UnityEngine.Random.Range(0.5f, 1.0f)).SetRelative().SetEase(Ease.Linear).OnComplete(tmpObj.DisableObject);

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.05f, 0.1f));
        }
    }
}
