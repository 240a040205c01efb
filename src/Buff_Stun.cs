/*
 * Stuns the current enemy on Apply and unstuns it on Release. Either step is skipped if there is
 * no living enemy at that moment.
 */
using UnityEngine;

public class Buff_Stun : BaseBuff
{

	public override void Apply ()
	{
		base.Apply ();
	
		BattleObject CurEnemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
		
		if (CurEnemy != null && !CurEnemy.IsDead)
		{
			CurEnemy.SetAbnormal_Stun( true, true );
		}
	}
	
	public override void Release ()
	{
		base.Release ();
		
		BattleObject CurEnemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
		
		if (CurEnemy != null && !CurEnemy.IsDead)
		{
			CurEnemy.SetAbnormal_Stun( false, true );
		}
	}
}
