using UnityEngine;

/// <summary>
/// Moves a battle object along the x axis, forward or backward relative to the way it faces. Each
/// call moves one frame's worth (speed * Time.deltaTime); callers call it every frame while moving.
/// </summary>
public class MoveController : MonoBehaviour
{
	private Transform thisTransform = null;

	// 달리기 속도 (DB fRunSpeed)
	public float RunSpeed { get; set; }
	// 걷기 및 스킬 도약 속도 (DB fWalkSpeed)
	public float SkillSpeed { get; set; }

	public void Init()
	{
		thisTransform = transform;
	}

	//---------------------------------------------
	// 걷기 (앞, 뒤)
	//---------------------------------------------
	public void WalkFoward(bool IsForward, bool Mirror)
	{
		Move(IsForward, Mirror, SkillSpeed);
	}

	//---------------------------------------------
	// 달리기 (fExSpeed : 패시브 추가 속도)
	//---------------------------------------------
	public void RunFoward(bool IsForward, bool Mirror, float fExSpeed)
	{
		Move(IsForward, Mirror, RunSpeed + fExSpeed);
	}

	//---------------------------------------------
	// 스킬 사거리 맞추기 위한 이동
	//---------------------------------------------
	public void SkillFoward(bool IsForward, bool Mirror)
	{
		Move(IsForward, Mirror, SkillSpeed);
	}

	/// <summary>
	/// The direction follows the facing on x (a fighter turned to -x is the mirrored side), so
	/// forward is toward where the object looks and backward is away from it. Z stays frozen.
	/// </summary>
	void Move(bool IsForward, bool Mirror, float fSpeed)
	{
		if(thisTransform == null)
			thisTransform = transform;

		float fDir = (thisTransform.forward.x >= 0.0f) ? 1.0f : -1.0f;
		if(IsForward == false)
			fDir = -fDir;

		Vector3 Pos = thisTransform.position;
		thisTransform.position = new Vector3(Pos.x + fDir * fSpeed * Time.deltaTime, Pos.y, Pos.z);
	}
}
