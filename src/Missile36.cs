/*
 * Plays an animation in place of flying. The missile sits 1.5 units above its parent, plays
 * MissileAni, and each LateUpdate follows 2 units above the target's shadow while the target is
 * not dying. DamageToTarget plays its sound and applies the hit.
 */
using UnityEngine;


public class Missile36 : Missile
{
	public Animator myAnimator;
	public OneShotSoundAsset damageToTargetSoundAsset;

	public override void BattleMissileShoot(BattleUnit hero, BattleUnit target)
	{
		if (invokeFade)
			myRen.color = Color.white;

		isBattleMode = true;
		myHero = hero;
		Target = target;

		transform.localEulerAngles = Vector2.zero;
		transform.localPosition = Vector2.up * 1.5f;
		myAnimator.Play("MissileAni");

	}

	public void DamageToTarget()
	{
		damageToTargetSoundAsset.Play();
		Lastdamage = Target.GetDamage(myHero, -1, 1, 1);
	}

	void LateUpdate()
	{
		if (isBattleMode && Target.myBattleState != HeroBattleState.Deading)
		{
			transform.position = Target.myShadow.transform.position + new Vector3(0, 2);
		}
	}

}
