using UnityEngine;

/// <summary>
/// Another user's fighter, the opponent in a PvP duel. It fights on the enemy side.
/// </summary>
public class OtherPlayerObject : BattleObject
{
	public override void Init()
	{
		// Type and layer must be set before base.Init, which reads them.
		m_ObjectType	= ObjectDefine.e_ObjectType.OtherPlayer;
		thisLayer		= Singleton<GameManager>.Instance.LAYER_ENEMY;

		base.Init();
	}
}
