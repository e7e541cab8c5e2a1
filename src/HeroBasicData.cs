using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

/// <summary>
/// Per-unit anchor offsets and optional extras for battle display. A value of -1 in the number
/// fields means the feature is not used.
/// </summary>
[System.Serializable]
public class BattleUnitInformations
{
    //동료의 포지션 ( 왼쪽 용사의 앞(가장 앞은 방패) = heroPivot, 오른쪽 용사 = heroPivot2 )
    public Vector3 heroPivot;
    public Vector3 heroPivot2;
    //그림자 포지션.
    public Vector3 shadowPivot;
    //동료 헬스바 포지션
    public Vector3 hpGagePivot;
    //동료 헬스바 사이즈
    public Vector3 hpGageSize;
    //공격 오브젝트( 마법 구체 같은거 ) 만들 위치.
    public Vector3 missilePivot;
    //애니메이션
    public RuntimeAnimatorController myAnim;
    //미사일 타입 (스킬 오브젝트가 따로 필요할 경우 -1 외 값 대입)
    public int myMissileNum = -1;
    //보스 애니메이션 타입 (보스의 특수 모션이 필요할 경우 -1 외 값 대입)
    public int myBossNum = -1;
    //특수 어빌리티 사용할 때 필요한 넘버 (특수 어빌리티 소환가능능력이 필요할 경우 -1 외 값 대입)
    public int mySpecialNum = -1;
}



/// <summary>
/// Base definition shared by heroes and monsters: stats, growth per upgrade, visuals, ability and
/// boss settings.
/// </summary>
[CreateAssetMenu]
public class HeroBasicData : ScriptableObject
{
    //영웅 이름
    public string HeroNameKey = string.Empty;
    [AssetIcon]
    //영웅 인게임 배틀 이미지
    //전투에서 사용하는 영웅 이미지
    public Sprite icon;
    //영웅 전신 이미지
    //영웅 선택창, 강화창의 애니메이션 없는 영웅 이미지입니다.
    public Sprite faceIcon;
    //HP
    public float HP = 7f;
    //HP 증가
    //강화시 올라가는 hp값
    public float HPCr = 7f;
    //기본 공격력
    public float Attack = 7f;
    //공격력 증가
    //강화시 올라가는 공격력의 값
    public float AttackCr = 7f;
    [HideInInspector]
    public float Defense = 7f;
    //공격대기시간
    //공격속도에 관련된 변수,
    //1/공속이 실제 공격 속도입니다.
    //따라서 값이 높을 수록 느린 공격속도가 됩니다.
    public float AttackSpeed = 1.5f;

    //스킬이 있는지 없는지를 결정합니다.
    public bool isHaveSpecialAbility;
    //영웅의 애니매이션
    //영웅의 인게임 애니매이션입니다.
    public RuntimeAnimatorController myAnimController;
    //영웅의 족성
    public FightType myFightType;
    //영웅의 특수 기술
    [ShowIf("isHaveSpecialAbility")]
    public AbilityType mySpecialAbility;
    [ShowIf("isHaveSpecialAbility")]
    public Sprite passiveSprite;
    //고유번호
    public int myUniqueNumber;

    /// <summary>
    /// Both ShowIf conditions must hold for these buff fields to show in the inspector.
    /// </summary>
    [ShowIf("isHaveSpecialAbility", true)]
    [ShowIf("mySpecialAbility", AbilityType.Buff)]
    public StatType buffStatType = StatType.HP;
    [ShowIf("isHaveSpecialAbility", true)]
    [ShowIf("mySpecialAbility", AbilityType.Buff)]
    public FightType buffFightType;
    [ShowIf("isHaveSpecialAbility", true)]
    [ShowIf("mySpecialAbility", AbilityType.Buff)]
    public float buffValue = 1.1f;
    public bool isBoss = false;
    public bool isSpecial;
    public List<string> commanderTalks;

    public bool deleteThisVar = false;
    [ShowIf("isBoss", true)]
    //보스일경우 초상화.
    public Sprite bossPortrait;
    //배틀유닛 인포메이션
    public BattleUnitInformations battleUnitInformations;
    //용사들의 워프 색상.
    public Color myWarpColor = Color.white;
    //몇스타인지 알아야함
    public int PowerStarCount = 1;
    //영웅 장비하기패널 맨 아래 Array 관련(스킬넘버)
    public int mySkillNumber = 1;
    [ShowIf("isBoss", true)]
    public float bossSize = 1;

    /// <summary>
    /// Assigned from a Vector3, so the z component is dropped.
    /// </summary>
    public Vector2 dPivot = new Vector3(0.2f, 0.2f, 0f);
    public Vector2 dSlotPivot = new Vector2(6f, 25f);

    //오른쪽을 바라보고 있는가 (맞으면 true)
    public bool isSpirteRight = true;

    public int money = 500;
    public int moneyCr = 100;


    //용병에 관련된 모든 능력치의 총합을 판단해서 수치값을 리턴해줍니다.
    // HP(float형) + 공격력(float형) * 공격속도(float형) + 방어력(float형)
    public float GetTotalStat()
    {
        // Total stat is HP + Attack × AttackSpeed + Defense. With the defaults, 7 + 7 × 1.5 + 7 =
        // 24.5. In battle AttackSpeed scales the attack animation's speed
        // (BattleUnit.SetAttackSpeed), so a faster attacker scores higher here.
        return HP + Attack * AttackSpeed + Defense;
    }
}
