using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using JacobGames.SuperInvoke;

/// <summary>
/// Effect sound that ignores repeat requests within leastGap seconds, so many hits in one frame
/// play the clip once.
/// </summary>
[Serializable]
public class OneShotSound
{
    bool isPlaying;
    public AudioClip clip;
    public float leastGap = 0.05f;

    public void Play()
    {
        if(!isPlaying)
        {
            SuperInvoke.Run(()=>
            {
                OffIsPlaying();
            },leastGap);
            // The flag is set before playback, and the delayed reset clears it leastGap seconds
            // later (0.05 s by default).
            isPlaying = true;
            Singleton<SoundManager>.GetInstance.EffectAudioSource.PlayOneShot(clip);
        }
    }

    public void OffIsPlaying()
    {
        isPlaying = false;
    }
}

/// <summary>
/// Owns the music and effect audio sources and keeps their mute state in saved on/off settings.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public BoolSaver bgmOnOffSaver;
    public BoolSaver effectOnOffSaver;
    public AudioSourcePoolManager audioSourcePoolManager;

    public AudioSource EffectAudioSource;
    public AudioSource BGMAudioSource;

    public AudioClip RoomBGMClip;
    public AudioClip BattleBGMClip;
    public AudioClip BossBGMClip;
    public AudioClip TutoBGMClip;
    public AudioClip ClearBGMClip;
    public AudioClip WorldMapClip;



    // ##  TIER 0  ##
    public OneShotSound osMeeleAttack; // 근접 타격
    public OneShotSound healSound; // 힐
    public OneShotSound buffSound; // 버프
    public OneShotSound BoomSound; // 일반 물리/마법 폭발
    public OneShotSound monsterCoinSound; // 코인 날아가는 소리 (몬스터상자)
    public OneShotSound stegeMonsterRetireSound; // 스테이지 몬스터 소환
    public OneShotSound stageHeroRetireSound; // 스테이지 히어로 소환
    public OneShotSound bossBoomSound; // 보스의 패턴 혹은 소환 - 보스의 출현을 알림
    public OneShotSound BeIceSound; // 얼어붙은 소리 
    public OneShotSound BeStoneSound; // 석화
    public OneShotSound warpSound; // 워프소리
    public OneShotSound PetSound;
    public OneShotSound BattlePetSound;
    public OneShotSound sandBagHitSound;
    public OneShotSound mineSound;
    public OneShotSound malpoongSound;
    
    // ##  TIER 0  ##


    // - UI 사운드 -

    // ##  TIER 1  ##
    public OneShotSound displaySwapSound; // 하단 스와이프 전환 소리
    public OneShotSound btnClick; // 버튼 클릭
    public OneShotSound btnClickError; // 버튼 클릭이 안 됐을 때
    // ##  TIER 1  ##


    // - UI 사운드 -

    // ##  TIER 2  ##
    public OneShotSound uiPopUpOpen; // UI 끌어내리기 - 작은 팝업창 열 때
    public OneShotSound uiPopUpClose; // UI 끌어올리기 - 작은 팝업창 닫힐 때
    public OneShotSound uiUpgrade; // UI 업그레이드(주사위 한정)

    public OneShotSound[] tikSounds; // UI의 상호작용(탭 누르는 소리 등)
    public OneShotSound tikBoomSound; // UI 폭발 애니메이션
    public OneShotSound equipSound; 
    
    public OneShotSound GetSound; // 비룡 부화
    public OneShotSound jewelSound; // 보석으로 구매할 때(이건 1티어 같은데 중요도 때문에 여기에 넣겠습니다.)
    public OneShotSound getCoinsSound; // 코인 나올 때
    public OneShotSound coinInputSound; // 골드창 텍스트 변경될 때


    // ##  TIER 2  ##



    public OneShotSound tempSound;
    public OneShotSound comaTalkSound;
    public OneShotSound fightSound;

    private void Start()
    {
        LoadSoundSetting();
    }
    /// <summary>
    /// Applies the saved settings at startup; writing them back again does not change their values.
    /// </summary>
    private void LoadSoundSetting()
    {
        BgmOnSet(bgmOnOffSaver.GetValue());
        EffectOnSet(effectOnOffSaver.GetValue());
    }


    /// <summary>
    /// Saves the setting first, then mutes or unmutes the music source.
    /// </summary>
    public void BgmOnSet(bool isOn)
    {
        bgmOnOffSaver.SetValue(isOn);
        if (isOn)
            BGMAudioSource.mute = false;
        else
            BGMAudioSource.mute = true;
    }

    public void EffectOnSet(bool isOn)
    {
        effectOnOffSaver.SetValue(isOn);
        if (isOn)
            EffectAudioSource.mute = false;
        else
            EffectAudioSource.mute = true;
    }

    /// <summary>
    /// Always restarts playback and resets volume to 1; the clip is swapped only when it differs
    /// from the current one.
    /// </summary>
    public void BGMChange(AudioClip targetClip)
    {
        BGMAudioSource.volume = 1;
        if (BGMAudioSource.clip != targetClip)
        {
            BGMAudioSource.clip = targetClip;
         
        }
        BGMAudioSource.Play();
    }
}
