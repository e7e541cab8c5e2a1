/*
 * A pooled beam fired by a BattleUnit. LaserOn arms it with no target. Each Update while on, it
 * takes the nearest enemy from BattleManager, on the side given by isHeros, within 10 units, moves
 * the beam end onto it and calls GetDamage every frame. It searches again when the target's HP
 * reaches 0 and drops the target at 10 units or more. The LineRenderer spans start to end with its
 * texture tiled by length and scrolled, and LaserOff and DisableObject hide all three beam parts.
 */
using UnityEngine;

public class LaserController : MonoBehaviour
{
    public LaserControllerPM myPoolManager;
    public GameObject myObj;
    public Transform myTrf;
    public BattleUnit myBU;

    public GameObject beamStart;
    public Transform beamStartTrf;
    public GameObject beamEnd;
    public Transform beamEndTrf;
    public GameObject beam;
    public LineRenderer line;

    bool isLaserAppear;
    bool isLaserOn;
    private float Timer;

    public bool isHeros;

    public BattleUnit targetBU;

    public float textureScrollSpeed = 8.0f;
    public float textureLengthScale = 3.0f;


    public virtual void DisableObject()
    {
        LaserOff();
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }

    void Awake()
    {
        // Two points: 0 is the beam start and 1 the beam end.
        line.positionCount = 2;
        line.sortingLayerName = "Default+1";
        line.sortingOrder = 1;
    }

    public void LaserOn(BattleUnit bu)
    {
        myBU = bu;
        targetBU = null;
        isLaserOn = true;

        // The end is collapsed onto the start so no old endpoint is drawn before a target is
        // found.
        beamEndTrf.position = beamStartTrf.position;
    }

    public void LaserOff()
    {
        isLaserOn = false;
        HideLaser();
    }

    void HideLaser()
    {
        isLaserAppear = false;
        beamStart.SetActive(false);
        beamEnd.SetActive(false);
        beam.SetActive(false);
    }

    void AppearLaser()
    {
        isLaserAppear = true;
        beamStart.SetActive(true);
        beamEnd.SetActive(true);
        beam.SetActive(true);
    }

    void Update()
    {
        if (isLaserOn)
        {
            if (targetBU == null)
            {

                SearchTarget(Singleton<BattleManager>.GetInstance.GetEnemyBattleUnitInformation(isHeros));
            }
            else
            {
                // The same 10-unit limit as SearchTarget; at exactly 10 the target is dropped, and
                // a new search runs next frame.
                if (Vector3.Distance(targetBU.HeroTrf.position, beamStartTrf.position) >= 10)
                {
                    targetBU = null;
                }
                else
                {
                    beamEndTrf.position = targetBU.HeroTrf.position;
                    // Runs every frame while locked on, with that frame's deltaTime as the last
                    // argument.
                    targetBU.GetDamage(myBU,-1,2,Time.deltaTime);

                    if (targetBU.myHeroData.nowHP <= 0)
                    {
                        SearchTarget(Singleton<BattleManager>.GetInstance.GetEnemyBattleUnitInformation(isHeros));
                    }
                }
            }

            line.SetPosition(0, beamStartTrf.position);
            line.SetPosition(1, beamEndTrf.position);

            float distance = Vector3.Distance(beamStartTrf.position, beamEndTrf.position);

            // The texture repeats once per 3 units of beam, so a 6-unit beam tiles it twice.
            line.material.mainTextureScale = new Vector2(distance / textureLengthScale, 1);

            //텍스쳐 스크롤
            line.material.mainTextureOffset -= new Vector2(Time.deltaTime * textureScrollSpeed, 0);
        }
    }

    public void SearchTarget(BattleUnitsInfo targetUnitInfo)
    {
        if (targetUnitInfo.BattleUnitList.Count > 0)
        {
            // The target is taken only if the nearest enemy is in range; otherwise the beam parts
            // are hidden.
            var tmpBU = targetUnitInfo.GetNearestUnit(beamStartTrf.position);

            if (Vector3.Distance(tmpBU.HeroTrf.position, beamStartTrf.position) < 10)
            {
                targetBU = targetUnitInfo.GetNearestUnit(beamStartTrf.position);

                if (!isLaserAppear)
                {
                    AppearLaser();
                }
            }
            else
            {
                HideLaser();
            }
        }
        else
        {
            HideLaser();

        }
    }

}
