/*
 * A meteor skill that flies an image from up and left of the monsters to their moving center. It
 * then bursts and deals each monster a fraction of its own full HP. The skill ends early when no
 * monsters remain.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteoSkillPool : AbsSkillPool
{
    public Oddments meteo;
    public AnimationParticlePoolManager boomParticlePM;

    public AudioClip meteoLoopClip;
    public OneShotSoundAsset meteoBoomSoundAsset;


    BattleUnitsInfo tmpBattleInfo;
    public override bool UseSkill(skillIcon si)
    {
        myObj.SetActive(true);

        StartCoroutine(MeteoSkill());

        return true;
    }

    IEnumerator MeteoSkill()
    {
        tmpBattleInfo = Singleton<BattleManager>.GetInstance.MonsterBattleUnits;

        if (Singleton<BattleManager>.GetInstance.MonsterBattleUnits.BattleUnitList.Count == 0)
        {
            DisableObject();
            yield break;
        }

        meteo.myObj.SetActive(true);
        // Starts 20 units left of and 20 units above the monsters' center.
        meteo.myTrf.position = tmpBattleInfo.GetCenterPosition() + new Vector3(-1, 1) * 20.0f;

        float totalPercentage = costDictionary[myPoolManager.GetBuCount() - 1].Value;
        // Without the skill item there is a 1.3 s delay before the flight. Owning the item skips
        // it.
        if (!(Singleton<DataManager>.GetInstance.CheckBattleItemHave(mySKillItem)))
        {
            yield return new WaitForSeconds(1.3f);
        }
        // The 0.7 s loop matches the flight duration passed to MeteoMove.
        Singleton<SoundManager>.GetInstance.audioSourcePoolManager.PopObject().LoopPlay(meteoLoopClip, 0.7f);
        #region 메테오 이미지 날아가기
        yield return StartCoroutine(MeteoMove(meteo.myTrf.position, 0.7f));
        #endregion
        meteo.myObj.SetActive(false);

        meteoBoomSoundAsset.Play();
        boomParticlePM.PopObject().ActiveObject(meteo.myAnim.transform);

        // Monsters are re-read after the flight, because the list may have changed while the
        // meteor moved.
        tmpBattleInfo = Singleton<BattleManager>.GetInstance.MonsterBattleUnits;

        // Damage is applied over a copy, so the loop stays stable even if the list changes as
        // damage lands.
        BattleUnit[] tmpArray = tmpBattleInfo.BattleUnitList.ToArray();

        for (int i = 0; i < tmpArray.Length; i++)
        {
            // For example, a monster with 500 full HP and a value of 0.3 takes 150.
            tmpArray[i].GetDamage(tmpArray[i].myHeroData.GetFullHp() * totalPercentage);
        }
        DisableObject();
    }

    /// <summary>
    /// Moves the meteor from StartPosition toward the monsters' center, which is recomputed every
    /// frame, so the target follows moving monsters. It stops early if none are left.
    /// </summary>
    IEnumerator MeteoMove(Vector3 StartPosition, float dur)
    {
        float Timer = 0;
        float t = 0;

        while (true)
        {
            if (Singleton<BattleManager>.GetInstance.MonsterBattleUnits.BattleUnitList.Count == 0)
            {
                yield break;
            }

            Timer += Time.deltaTime;
            t = Timer / dur;

            // On the last step t is clamped to 1, so the meteor ends exactly on the center.
            if (t >= 1.0f)
            {
                t = 1.0f;

                meteo.myTrf.position = Vector3.Lerp(StartPosition, Singleton<BattleManager>.GetInstance.MonsterBattleUnits.GetCenterPosition(), t);
                yield break;
            }
            meteo.myTrf.position = Vector3.Lerp(StartPosition, Singleton<BattleManager>.GetInstance.MonsterBattleUnits.GetCenterPosition(), t);
            yield return null;
        }
    }
}
