/*
 * Singleton registry that exposes the scene's pool managers by role, so other code reaches a pool
 * through PoolingManager.GetInstance. It also holds an earthquake loop clip and an array of rock
 * pools.
 */
using UnityEngine;

public class PoolingManager: Singleton<PoolingManager> {

    public MissilePoolManager[] MissilePoolManagers;
    public BattleUnitPoolManager[] specialHeroPoolManagers;
    public BattleUnitPoolManager[] bossMonsterPoolManagers;
    public HeroWarpManager heroWarpPoolManager;
    
    public AnimationParticlePoolManager UpgradeParticlePoolManager;
    /// <summary>
    /// These roles share one manager type, but each field refers to its own manager.
    /// </summary>
    public AnimationParticlePoolManager BoomParticlePoolManager, HitParticlePoolManager, splashParticlePoolManager;
    public AnimationParticlePoolManager reviveParticlePoolManager;
    public AnimationParticlePoolManager shieldParticlePoolManager;
    public CoinParticlePoolManager coinParticlePoolManager;
    public DiamondParticlePoolManager diaomndParticlePoolManager;


    public DamageFontPoolManager damageFontPoolManager;
    /// <summary>
    /// The freeze, freeze-stone and ring pools use the abstract manager, so their prefabs must
    /// derive from AbsParticlePool for DoPlay and pooling to work.
    /// </summary>
    public AbsParticlePoolManager freezeParticlePoolManager;
    public AbsParticlePoolManager freezeStoneParticlePoolManager;

    public AbsParticlePoolManager ringParticlePoolManager;

    public GameObjectPoolManager stunParticlePoolManager;
    public ParticlePoolManager expParticlePoolManager;
    public DamageFontPoolManager healingFontPoolManager;
    public PetBuyAnimationPoolManager petBuyAnimationPoolManager;
    public HealDotPoolManager healDotPoolManager;
    public SheildBrightPoolManager sheildBrightPoolManager;
    public AnimationParticle2PoolManager ShieldBuffEffectPM, Shield2BuffEffectPM;
    public TempWallPoolManager tempWallPoolManager;
    public AnimationParticlePoolManager HealingEffectPM;
    public GameObjectPoolManager AttackBuffEffectPM;

    public AudioClip earthQuakeLoopClip;

    public GameObjectPoolManager[] randomRocks;
}
