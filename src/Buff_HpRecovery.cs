/*
 * Heals the current living player by the buff value about once per second while the buff runs.
 * After each tick in battle, hardcore battle or PvP scenes, it asks the player object to check its
 * HP.
 */
using UnityEngine;
using ObjectDefine;

public class Buff_HpRecovery : BaseBuff
{
	private float fUnitTime;
	private float fUnitStartTime;

	public override void Apply ()
	{
		base.Apply ();
		
		fUnitTime = 1.0f;
		
		fUnitStartTime = Time.realtimeSinceStartup;
	}
	
	public override bool Update ()
	{
		// Base Update returns true while the buff is live, so ticks happen only before expiry, and
		// the result is passed straight back.
		bool IsEnd = base.Update ();
		
		if ( IsEnd )
		{
			float fRunTime = Time.realtimeSinceStartup - fUnitStartTime;
			
			// Checked every frame. A frame 1.02 s after the last tick heals and restarts the unit
			// clock, so the extra 0.02 s is dropped.
			if (fRunTime >= fUnitTime)
			{
				fUnitStartTime = Time.realtimeSinceStartup;

				BattleObject Player = Singleton<ObjectManager>.Instance.CurrentPlayer;
				
				if (Player != null && !Player.IsDead)
				{

					Player.thisStackInfo.SetBuffHp(BuffValue);
					
					if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle 
					    || Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore 
					    || Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp 
					    )
					{
						PlayerObject thisPlayer = Player as PlayerObject;
						if(thisPlayer != null)
						{
							thisPlayer.CheckHp(Singleton<SceneLoadingManager>.Instance.CurrentSceneType);
						}
					}
				}
			}
		}
		
		return IsEnd;
	}
}
