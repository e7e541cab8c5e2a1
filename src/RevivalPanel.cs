/*
 * Heals owned heroes, mostly behind a rewarded video. The popup methods ask through
 * GlobalUIManager.SetPopUpPanel, with adSprite on the accept button. The accepted actions load and
 * show a video whose callback does the healing. DoHeallAll revives and refills every hero, and
 * HealAllHero only refills. HealAllflightHero refills the flight area with no video.
 */
using UnityEngine;

public class RevivalPanel : MonoBehaviour
{
    public Sprite adSprite;
    public GameObject FireParticle;

    /// <summary>
    /// Heroes still in the dictionary only get their data revived and refilled. Placed heroes also
    /// get a particle, a gauge update and the dead view cleared. If a placed hero had 0 HP, its
    /// area action is restarted in place.
    /// </summary>
    public void DoHeallAll()
    {
        for (int i = 0, max = Singleton<DataManager>.GetInstance.myHaveHeroes.Count; i < max; i++)
        {
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myState == HeroRoomState.InDictionary)
            {
                if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].isDead)
                {
                    Singleton<DataManager>.GetInstance.myHaveHeroes[i].SetNotDead();
                }
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].SetHpFull();
            }
            else
            {
                Singleton<PoolingManager>.GetInstance.reviveParticlePoolManager.PopObject().ActiveObject(Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.HeroTrf);
                // Read before SetHpFull, since afterwards it is always full.
                float hpBeforeRefill = Singleton<DataManager>.GetInstance.myHaveHeroes[i].nowHP;
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].SetHpFull();
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.SetHPGage();
                if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].isDead)
                {
                    Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.SetDeadOff();
                }
                if (hpBeforeRefill == 0)
                {
                    Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.StartAreaActionInPlace();
                }
            }
        }
    }
    public void DoReviveAll()
    {

        // The closure runs later, when the video reports its reward, not during this call.
        MySingleton<MopubCommunicator>.Instance.loadVideo();
        // On reward every hero is healed and revived, with sound and a 60-second room burn.
        MySingleton<MopubCommunicator>.Instance.showVideo(new MopubCallback(()=>
        {
            DoHeallAll();
            Singleton<SoundManager>.GetInstance.healSound.Play();
            GlobalUIManager.GetInstance.boss.RoomBurningOn(60);
        }));


        // Game time is stopped once the video has been requested.
        Time.timeScale = 0;
    }

    public void HealAllByYoutube()
    {
        // The fire particle is shown while the popup is open, and either answer hides it; only
        // accepting leads to the video.
        GlobalUIManager.GetInstance.SetPopUpPanel(Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUpButton.HealAllHeroQuestion"), () =>
          {
              DoReviveAll();
              FireParticle.SetActive(false);
          }, adSprite, () =>
          {
              FireParticle.SetActive(false);
          });
        FireParticle.SetActive(true);
    }

    public float AddBurningTime = 60;

    public void HealAllByAd()
    {
        // No cancel action is passed, so declining only closes the popup.
        GlobalUIManager.GetInstance.SetPopUpPanel(Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUpButton.HealAllHeroQuestion2"), HealAllHero, adSprite, null);
    }
    /// <summary>
    /// Unlike DoHeallAll, this clears no dead flag and restarts no area action; it only refills HP
    /// and gauges after the video.
    /// </summary>
    public void HealAllHero()
    {
        
        MySingleton<MopubCommunicator>.Instance.loadVideo();
        MySingleton<MopubCommunicator>.Instance.showVideo(new MopubCallback(()=>
        {
        var max = Singleton<DataManager>.GetInstance.myHaveHeroes.Count;
        Singleton<SoundManager>.GetInstance.healSound.Play();
        // Every owned hero is refilled; only a hero placed in a room gets the particle and gauge.
        for (int i = 0; i < max; i++)
        {
            Singleton<DataManager>.GetInstance.myHaveHeroes[i].SetHpFull();
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[i].myState != HeroRoomState.InDictionary)
            {
                Singleton<PoolingManager>.GetInstance.reviveParticlePoolManager.PopObject().ActiveObject(Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.HeroTrf);
                Singleton<DataManager>.GetInstance.myHaveHeroes[i].myRoomHero.SetHPGage();
            }
        }
        }));


    }
    public void HealAllflightHero()
    {
        // The flight area holds slot numbers into myHaveHeroes.
        for (int count = AreaManager.GetInstance.flightArea.HaveHeroes.Count, i = 0; i < count; i++)
        {
            int slot = AreaManager.GetInstance.flightArea.HaveHeroes[i];
            Singleton<DataManager>.GetInstance.myHaveHeroes[slot].SetHpFull();
            if (Singleton<DataManager>.GetInstance.myHaveHeroes[slot].myState != HeroRoomState.InDictionary)
            {
                Singleton<PoolingManager>.GetInstance.reviveParticlePoolManager.PopObject().ActiveObject(Singleton<DataManager>.GetInstance.myHaveHeroes[slot].myRoomHero.HeroTrf);
                Singleton<DataManager>.GetInstance.myHaveHeroes[slot].myRoomHero.SetHPGage();
            }
        }
    }
    public void ChangeStatByAD(System.Action onAccept)
    {
        // Only asks; the caller's onAccept decides what accepting does, and no video is started
        // here.
        GlobalUIManager.GetInstance.SetPopUpPanel(Singleton<LocaleManager>.GetInstance.GetValue("UI.PopUpButton.BattleStatChange"), onAccept, adSprite, null);
    }
}
