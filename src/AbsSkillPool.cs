/*
 * Base for pooled skill objects. A subclass's UseSkill starts the effect, and GetNeedSp reads the
 * cost for the manager's current count from costDictionary. DisableObject hands the object back to
 * its SkillPoolManager and hides it.
 */
using UnityEngine;

public abstract class AbsSkillPool : MonoBehaviour
{
    public SkillPoolManager myPoolManager;

    public GameObject myObj;

    public Transform myTrf;

    /// <summary>
    /// Indexed by GetBuCount() minus one, so a count of 1 reads slot 0.
    /// </summary>
    public SkillCostAndValue[] costDictionary = new SkillCostAndValue[5];

    public float CoolTime = 5;
    public ItemData mySKillItem;

    public abstract bool UseSkill(skillIcon si);

    public virtual int GetNeedSp()
    {
        // Counts outside 1 to the array length cost 0 instead of indexing out of range; with five
        // slots, counts 0 or 6 return 0.
        if (myPoolManager.GetBuCount() < 1 || myPoolManager.GetBuCount() > costDictionary.Length)
        {
            return 0;
        }

        return costDictionary[myPoolManager.GetBuCount()-1].Cost;
    }
    public virtual void DisableObject()
    {
        myPoolManager.PushObject(this);

        myObj.SetActive(false);
    }
    [Sirenix.OdinInspector.Button]

    void Caching()
    {
        // The object must sit directly under a SkillPoolManager, which it registers itself with as
        // poolObject.
        myObj = this.gameObject;
        myTrf = this.transform;
        myPoolManager = this.transform.parent.GetComponent<SkillPoolManager>();
        myPoolManager.poolObject = this;
    }
}
