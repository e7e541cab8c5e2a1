/*
 * Skill that activates itself when used, launches shark projectiles from a pool 0.2 seconds apart,
 * then disables itself.
 */
using System.Collections;
using UnityEngine;

public class SharkMakeSkillPool : AbsSkillPool
{

  public SharkPoolManager sharkPoolManager;

  public override bool UseSkill(skillIcon si)
  {
    myObj.SetActive(true);

    StartCoroutine(MakeShark());

    return true;
  }

  IEnumerator MakeShark()
  {
    // The shot count is read again on every pass from the cost entry at GetBuCount() - 1.
    for (int i = 0; i < costDictionary[myPoolManager.GetBuCount() - 1].Value; i++)
    {
      SharkBoomSkillPool s = sharkPoolManager.PopObject();
      s.GoShoot();
      yield return new WaitForSeconds(0.2f);
    }
    DisableObject();
    yield break;
  }
}
