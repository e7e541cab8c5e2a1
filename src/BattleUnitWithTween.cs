/*
 * Ties a DOTween animation to the base unit's states: it plays on SetIdle and SetWalk and pauses
 * on SetCC and SetAttack.
 */
using UnityEngine;
using DG.Tweening;

public  class BattleUnitWithTween : BattleUnit {

    public DOTweenAnimation dOTweenAnimation;


    public Vector3 originHeroPivot;

    public override void SetCC()
    {
        base.SetCC();
        dOTweenAnimation.DOPause();
    }

    public override void SetIdle(bool obstalceOn=true)
    {
        base.SetIdle(obstalceOn);
        dOTweenAnimation.DOPlay();
    }

    public override void SetWalk()
    {
        base.SetWalk();
        dOTweenAnimation.DOPlay();
    }

    public override void SetAttack()
    {
        base.SetAttack();
        dOTweenAnimation.DOPause();
    }

}
