using UnityEngine;

/// <summary>
/// The user's own fighter. Sets its object type and layer before the BattleObject initialisation
/// and shows the low-HP warning on the battle UI.
/// </summary>
public class PlayerObject : BattleObject
{
	// 체력 경고 비율 (최대 체력 대비)
	const float HP_WARNING_RATE = 0.3f;

	public override void Init()
	{
		// Type and layer must be set before base.Init, which reads them.
		m_ObjectType	= ObjectDefine.e_ObjectType.Player;
		thisLayer		= Singleton<GameManager>.Instance.LAYER_PLAYER;

		base.Init();
	}

	//---------------------------------------------
	// 체력 체크 (체력 경고 표시)
	//---------------------------------------------
	public void CheckHp(GameDefine.e_SceneType SceneType)
	{
		if(thisStackInfo == null || UI.Battle == null)
			return;

		// Outside the normal battle a player's damage goes to NonBattleHp, so that pool is checked.
		long CurHp = (SceneType == GameDefine.e_SceneType.Battle) ? thisStackInfo.Hp : thisStackInfo.NonBattleHp;
		long MaxHp = thisStackInfo.MaxHp;

		bool IsWarning = (IsDead == false && MaxHp > 0 && CurHp <= (long)(MaxHp * HP_WARNING_RATE));
		UI.Battle.SetHpWarning(IsWarning);
	}
}
