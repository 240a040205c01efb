using UnityEngine;

/// <summary>
/// A stage monster. Its level (normal, middle boss, boss, scene boss) is set by BattleScene after
/// spawning and decides who attacks first and how the stage continues after a win.
/// </summary>
public class MonsterObject : BattleObject
{
	public ObjectDefine.e_MonsterLevel MonsterLevel { get; set; }

	public override void Init()
	{
		// Type and layer must be set before base.Init, which reads them.
		m_ObjectType	= ObjectDefine.e_ObjectType.Monster;
		thisLayer		= Singleton<GameManager>.Instance.LAYER_ENEMY;
		MonsterLevel	= ObjectDefine.e_MonsterLevel.Normal;

		base.Init();
	}
}
