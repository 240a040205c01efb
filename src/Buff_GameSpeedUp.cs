/*
 * Turns the game manager's buff game speed on with the buff value on Apply, and off on Release.
 */
using UnityEngine;

public class Buff_GameSpeedUp : BaseBuff
{

	public override void Apply ()
	{
		base.Apply ();

		Singleton<GameManager>.Instance.SetBuffGameSpeed(true, BuffValue);
	}
	
	public override void Release ()
	{
		base.Release ();

		Singleton<GameManager>.Instance.SetBuffGameSpeed(false, BuffValue);
	}
}
