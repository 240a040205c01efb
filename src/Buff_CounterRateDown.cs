/*
 * Counter rate down buff whose Apply and Release only call the empty base hooks.
 */
using UnityEngine;

public class Buff_CounterRateDown : BaseBuff
{
	
	public override void Apply ()
	{
		base.Apply ();
	}
	
	public override void Release ()
	{
		base.Release ();
	}
}
