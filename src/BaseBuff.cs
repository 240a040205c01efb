/*
 * Holds one buff's kind, value and duration. Init stamps the start time only for timed buffs.
 * Update reports whether the buff is still live and calls Release once it expires.
 */
using UnityEngine;

public class BaseBuff
{
	public float RemainTime { get; private set; }
	public DBDefine.e_BuffKind Kind { get; private set; }
	public float BuffValue { get; private set; }
	
	protected bool m_IsTimeBuff;
	private float m_fStartTime;

	public void Init (DBDefine.e_BuffKind Type, float Value, float fRemain, bool IsTimeBuff)
	{
		Kind = Type;
		BuffValue = Value;
		m_IsTimeBuff = IsTimeBuff;

		if (m_IsTimeBuff)
		{
			m_fStartTime = Time.realtimeSinceStartup;
			RemainTime = fRemain;
		}
	}
	
	public virtual void Apply ()
	{

	}
	
	public virtual void Release ()
	{

	}
	
	public virtual bool Update ()
	{
		if (!m_IsTimeBuff)
		{
			return true;
		}
		
		// Example: RemainTime 10 with 10.5 seconds elapsed gives -0.5, so the buff ends and
		// Release runs. Untimed buffs always return true.
		float fRunTime = Time.realtimeSinceStartup - m_fStartTime;
		
		bool IsEnd = RemainTime - fRunTime <= 0;
		
		if (IsEnd)
		{
			Release();
		}

		return !IsEnd;
	}
}
