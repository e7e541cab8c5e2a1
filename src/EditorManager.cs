/*
 * Holds inspector references to the area and battle managers, to sample pool managers for room
 * heroes, battle heroes, rangers, missiles and particles, and to the transforms that group those
 * pools.
 */
using UnityEngine;

public class EditorManager : MonoBehaviour
{
    public AreaManager areaManager;
    public BattleManager battleManager;
    public RoomHeroPoolManager roomHeroPoolManagerSample;
    public BattleUnitPoolManager battleHeroPoolManagerSample;
    public RoomHeroPoolManager roomHeroRangerPoolManagerSample;
    public BattleUnitPoolManager battleHeroRangerPoolManagerSample;
    public Transform roomHeroPoolManagersTrf;
    public Transform battleHeroPoolManagersTrf;
    public Transform battleMonsterPoolManagersTrf;
    public MissilePoolManager MissilePoolManagerSample;
    public ParticlePoolManager ParticlePoolManagerSample;
    public Transform MissilePoolManagerTrf;
    public Transform ParticlePoolManagerTrf;
}
