/*
 * Fills a cooldown gauge each frame. When the gauge is full and the area holds heroes, it plays an
 * attack animation and sends a healing note to a random hero there. The heal value comes from the
 * gym area or the mine area.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
public class HealingPet : MonoBehaviour
{
    public bool isGymPet;
    public Area myArea;
    public Transform msTrf;
    public PetSongDotPoolManager petSongDotPoolManager;
    float timer;
    float coolDown = 5f;
    public Gage myCoolDownGage;
    public Animator myAnim;
    private IEnumerator Start()
    {
        while (true)
        {
            timer += Time.deltaTime;
            // Clamping to the cooldown lets the equality check below match exactly, for example
            // 4.99 + 0.02 becomes 5.
            if (timer >= coolDown) { timer = coolDown; }
            myCoolDownGage.SetGage(timer, coolDown);
            if (timer == coolDown)
            {
                // With no heroes the timer stays full, so the shot fires on the first frame a hero
                // is present.
                if (myArea.HaveHeroes.Count > 0)
                {
                    timer = 0;
                    ShootToHero();
                }
            }

            yield return null;
        }
    }
    void ShootToHero()
    {
        myAnim.SetTrigger("Shoot");
        if (isGymPet)
        {
            // The area's hero list holds keys into the owned-hero table. The heal value, taken
            // with argument 1, is truncated to an int.
            HeroData hd = Singleton<DataManager>.GetInstance.myHaveHeroes[myArea.HaveHeroes[UnityEngine.Random.Range(0, myArea.HaveHeroes.Count)]];
            petSongDotPoolManager.PopObject().MissileShoot(msTrf, hd.myRoomHero, (int)AreaManager.GetInstance.GYMArea.GetHealValueByPet(1));
        }
        else
        {
            HeroData hd = Singleton<DataManager>.GetInstance.myHaveHeroes[myArea.HaveHeroes[UnityEngine.Random.Range(0, myArea.HaveHeroes.Count)]];
            petSongDotPoolManager.PopObject().MissileShoot(msTrf, hd.myRoomHero, (int)AreaManager.GetInstance.mineArea.GetHealValueByPet(1));
        }
    }
}
