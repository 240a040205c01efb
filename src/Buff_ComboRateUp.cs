/*
 * Shows the combo rate buff with its value in the battle UI on Apply, and clears it with zero on
 * Release, when that UI exists.
 */
using UnityEngine;

public class Buff_ComboRateUp : BaseBuff
{
	
	public override void Apply ()
	{
		base.Apply ();

		if(UI.Battle != null)
		{
			UI.Battle.SetIsComboRateBuff(true, BuffValue);
		}
	}
	
	public override void Release ()
	{
		base.Release ();

		if(UI.Battle != null)
		{
			UI.Battle.SetIsComboRateBuff(false, 0.0f);
		}
	}
}
