using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 카메라 매니저
/// </summary>
public class CameraManager : Singleton<CameraManager>
{
    Transform m_transTweenInfo;				///< Tween 정보를 갖는 부모 오브젝트 정보
	Transform m_transCameraInfo;			///< 카메라 Action 정보

	// 카메라에 관한 정보들 모아둠
	Dictionary<CameraDefine.e_CameraType, CameraInfo> m_dicCameraInfo = new Dictionary<CameraDefine.e_CameraType, CameraInfo>();
	
	CameraInfo m_ActiveInfo;				///< 활성화되고 있는 카메라 정보
    public Transform m_transCamera { get; private set; }				///< 카메라 Trasnform 정보
    Camera m_BattleCamera;					///< Battle 전용 Camera
	RadialBlur m_RadialBlur;				///< Radial BLur

	MotionBlur m_MotionBlur;				///< 모션블러
	float m_fTargetRateFov = 1.0f;			///< 상대 배율

	ContrastStretch m_ContrastStretch;	///< 대비조절

	BattleObject m_OwnerObject;				///< 캐릭터들의 모션에 따라 카메라가 움직이기 위해 모션을 확인해야하는 캐릭터 정보

	public override void Release()
	{
		base.Release();

		//---------------------------------------------
		// 메모리 해제
		//---------------------------------------------
		m_dicCameraInfo.Clear();

        if(m_BattleCamera != null)
        {
            m_BattleCamera.transform.parent = null;
        }

		if(m_transTweenInfo != null)
		{
			m_transTweenInfo.parent = null;
		}
	}

    /// <summary>
    /// 초기화
    /// </summary>
    void Awake()
    {
        base.Init();

        //---------------------------------------------
        // Camera 
        //---------------------------------------------
        m_transCamera = thisTransform.FindChild("Camera");
        if (m_transCamera == null) return;

        m_BattleCamera = m_transCamera.GetComponent<Camera>();
        if (m_BattleCamera != null)
        {
            m_RadialBlur = m_BattleCamera.GetComponent<RadialBlur>();
            if (m_RadialBlur == null)
            {
                m_RadialBlur = m_BattleCamera.gameObject.AddComponent<RadialBlur>();
            }
            m_RadialBlur.SetActive(false);


            m_MotionBlur = m_BattleCamera.GetComponent<MotionBlur>();
            if (m_MotionBlur == null)
            {
                m_MotionBlur = m_BattleCamera.gameObject.AddComponent<MotionBlur>();
            }
            m_MotionBlur.SetActive(false);

            m_ContrastStretch = m_BattleCamera.gameObject.GetComponent<ContrastStretch>();
            if (m_ContrastStretch == null)
            {
                m_ContrastStretch = m_BattleCamera.gameObject.AddComponent<ContrastStretch>();
            }
            SetContrastStretch(false);
        }

        //---------------------------------------------
        // Camera Info Data
        //---------------------------------------------
        m_transCameraInfo = thisTransform.FindChild("Camera_Info");
		// Returning here leaves m_transTweenInfo unset, so any later SetActiveCamera would fail in
		// SetTweenParent.
		if(m_transCameraInfo == null) return;

		// Every camera type from Main0 up to Count is looked up as a child named exactly like the
		// enum value; a type with no matching child is simply absent from the dictionary, and
		// later requests for it are ignored.
		for(CameraDefine.e_CameraType eType = CameraDefine.e_CameraType.Main0; eType < CameraDefine.e_CameraType.Count; ++eType)
		{
			FindCameraInfo(m_transCameraInfo, eType);
		}
		
		m_transTweenInfo =  thisTransform.FindChild("TweenInfo");
		m_OwnerObject = null;
    }

    /// <summary>
    /// 카메라 정보 찾기
    /// </summary>
    /// <param name="Parent"></param>
    /// <param name="Type"></param>
    /// <returns></returns>
    bool FindCameraInfo(Transform Parent, CameraDefine.e_CameraType Type)
	{
		string strCameraName = Type.ToString();
		Transform transInfo = Parent.FindChild(strCameraName);
		if(transInfo != null)
		{
			// 카메라 페이지를 찾았다면
			CameraInfo script = transInfo.GetComponent<CameraInfo>();
			if(script == null)
			{
				Debug.LogErrorFormat("{0} CameraInfo 스크립트를 찾을 수 없음", strCameraName);
				return false;
			}
			
			// 초기화
			script.Init(Type);
			AddCameraInfo(Type, script);
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Dictionary에 카메라 인포 등록
	/// </summary>
	/// <param name="Type"></param>
	/// <param name="Info"></param>
	/// <returns></returns>
	bool AddCameraInfo(CameraDefine.e_CameraType Type, CameraInfo Info)
	{
		// The first registration wins; a second CameraInfo for the same type is dropped and
		// reported as false.
		if(m_dicCameraInfo.ContainsKey(Type))
			return false;
		
		m_dicCameraInfo.Add(Type, Info);
		return true;
	}
	
	/// <summary>
	/// 해당 형식에 해당하는 카메라 인포 얻기
	/// </summary>
	/// <param name="Type"></param>
	CameraInfo GetCameraInfo(CameraDefine.e_CameraType Type)
	{
		CameraInfo Info = null;
		m_dicCameraInfo.TryGetValue(Type, out Info);
		return Info;
	}
	
	/// <summary>
	/// 활성화된 카메라 설정 
	/// </summary>
	/// <param name="Type"></param>
    bool SetActiveCamera(CameraDefine.e_CameraType Type, BattleObject TargetObject)
	{
		CameraInfo cameraInfo = GetCameraInfo(Type);
		// An unknown or unregistered type, including None from SetMirrorCamera, leaves the current
		// shot active and the owner unchanged.
		if(cameraInfo == null) return false;

		// 기존 정보 Off
		if(m_ActiveInfo != null)
		{
			m_ActiveInfo.SetActive(false);
		}

		m_ActiveInfo = cameraInfo;
		if(m_ActiveInfo != null)
		{
			m_OwnerObject = TargetObject;
			// TargetObject must be non-null here; the camera and tween root are reparented to it
			// so the shot follows the character.
			m_transCamera.parent = TargetObject.transform;
			SetTweenParent(TargetObject);
			m_ActiveInfo.SetActive(true);
			return true;
		}
		return false;
	}
	
    /// <summary>
    /// 비율 계산 Fov 값으로 설정
    /// </summary>
    /// <param name="Fov"></param>
	public void SetFov(float Fov)
	{
		if(m_BattleCamera != null)
		{
			// The distance rate scales the requested FOV, then is kept within 45..70; for example
			// 60 with rate 1.5 gives 90, clamped to 70.
			float fFov = Mathf.Clamp(Fov * m_fTargetRateFov, 45.0f, 70.0f);
			m_BattleCamera.fieldOfView = fFov;
		}
	}

    /// <summary>
    /// LateUpdate
    /// </summary>
	void LateUpdate()
	{
		// 타깃팅 오브젝트가 있을 때 만 수행
		if(m_OwnerObject != null && !m_OwnerObject.IsDead &&
		   m_OwnerObject.TargetObject != null && !m_OwnerObject.TargetObject.IsDead &&
		   m_OwnerObject.GetAIState() != AIDefine.e_AIState.BattleWait &&
		   m_OwnerObject.GetAIState() != AIDefine.e_AIState.Run &&
		   m_OwnerObject.GetAIState() != AIDefine.e_AIState.Death)
		{
			// 상대의 크기에 따라 카메라 Fov 변경
			float fDist = 0.0f;
			// This runs after animation every frame and overrides any FOV set by SetFov while the
			// owner is fighting a live target.
			if(Helper.GetTargetLenExceptRadius(m_OwnerObject, out fDist))
			{
				// Distance is normalised against 3 units, so at 3 units with rate 1 the FOV is 45;
				// at 4.2 units with rate 1 it is 63; anything that works out above 70 stays at 70.
				float fRate = m_fTargetRateFov * (fDist / 3.0f);
				float fResult = Mathf.Clamp(45.0f * fRate, 45.0f, 70.0f);
				m_BattleCamera.fieldOfView = fResult;
			}
		}
	}

    /// <summary>
    /// 거울을 보는 듯한 카메라 연출
    /// </summary>
    /// <param name="TargetObject"></param>
	public void SetMirrorCamera(BattleObject TargetObject)
	{
		if(m_ActiveInfo == null) return;
		
		CameraDefine.e_CameraType ResultType = CameraDefine.e_CameraType.None;
		if(m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Main0 ||
		   m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Main1 ||
		   m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Main2)
		{
			ResultType = CameraDefine.e_CameraType.Main0_r;
		}
		else if(m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action0 || 
			    m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action1 || 
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action2 ||
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action3 ||
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action4 ||
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action5 ||
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action6 ||
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action7 ||
				m_ActiveInfo.CameraType == CameraDefine.e_CameraType.Action8)
		{
			// Random.Range with ints excludes the upper bound, so this picks ActionMirror0 or the
			// next type only.
			int iIndex = UnityEngine.Random.Range(0, 2);
            // Relies on the mirror action types being consecutive in the enum.
            ResultType = CameraDefine.e_CameraType.ActionMirror0 + iIndex;
		}
		
		SetActiveCamera(ResultType, TargetObject);
	}
	
	/// <summary>
	/// 메인 카메라 연출
	/// </summary>
	public void SetMainCamera(BattleObject TargetObject)
	{
		if(!TargetObject.IsPlayer) return;

		// 크기 비율 설정
        float fLen = TargetObject.thisHeight * TargetObject.transform.localScale.y;
		if(TargetObject.TargetObject != null)
		{
			float fTargetLen = TargetObject.TargetObject.thisHeight * TargetObject.TargetObject.transform.localScale.y;
			// The rate only changes when the opponent is more than 0.3 taller; otherwise the
			// previous rate is kept, so it persists from an earlier shot.
			if(fTargetLen - fLen > 0.3f)
			{
				// For example, a 1.0 player facing a 2.0 opponent gives rate 2.0, which widens
				// both SetFov and the distance-based FOV.
				m_fTargetRateFov = fTargetLen / fLen;
			}
		}
		else
		{
			// Reset only when there is no opponent; a smaller opponent does not reset it.
			m_fTargetRateFov = 1.0f;
		}

		// Main 카메라 설정 : 0 - 제일 왼쪽, 1 - 가운데, 2 - 제일 오른쪽 
		int iIndex = UnityEngine.Random.Range(0, 3);	// [min ~ max]
		CameraDefine.e_CameraType ResultType = CameraDefine.e_CameraType.Main0 + iIndex;
		
		// 현재 캐릭터 Forward 방향이 반대라면, 거울보는 카메라연출로 한다.
		if(TargetObject.transform.forward.x < 0)
		{
			ResultType = CameraDefine.e_CameraType.Main0_r;
		}
		
		SetActiveCamera(ResultType, TargetObject);
	}
	
	/// <summary>
	/// 승리 카메라 연출
	/// 
	/// Num : 승리 카메라 번호
	/// </summary>
	public void SetWinCamera(BattleObject TargetObject, int Num)
	{
		if(!TargetObject.IsPlayer) return;

		m_fTargetRateFov = 1.0f;
		
		// Num is an offset from Win0 and must stay within the win shots; an out-of-range value
		// reaches another type or an unregistered one.
		CameraDefine.e_CameraType ResultType = CameraDefine.e_CameraType.Win0 + Num;
		
		SetActiveCamera(ResultType, TargetObject);
	}

	public void SetLoseCamera(BattleObject TargetObject, int nNum)
	{
		if(!TargetObject.IsPlayer) return;

		m_fTargetRateFov = 1.0f;

		CameraDefine.e_CameraType ResultType = CameraDefine.e_CameraType.Lose0 + nNum;
		SetActiveCamera(ResultType, TargetObject);
	}
	
	/// <summary>
	/// 도망 카메라 연출
	/// </summary>
	public void SetRunCamera(BattleObject TargetObject)
	{
		if(!TargetObject.IsPlayer) return;

		m_fTargetRateFov = 1.0f;
		
		// 0 ~ 1
		int iIndex = UnityEngine.Random.Range(0, 2);
		CameraDefine.e_CameraType ResultType = CameraDefine.e_CameraType.Run0 + iIndex;
		
		SetActiveCamera(ResultType, TargetObject);
	}
	
	/// <summary>
	/// 액션 카메라 연출
	/// </summary>
	public void SetActionCamera(BattleObject TargetObject, int Num)
	{
		if(!TargetObject.IsPlayer) return;

		// 상대방의 크기에 따라 카메라 연출 비율 설정
		float fLen = TargetObject.thisHeight * TargetObject.transform.localScale.y;
		// Unlike SetMainCamera, this requires the player to have a current target.
		float fTargetLen = TargetObject.TargetObject.thisHeight * TargetObject.TargetObject.transform.localScale.y;
		if(fTargetLen - fLen > 0.3f)
		{
			m_fTargetRateFov = fTargetLen / fLen;
		}
		
		CameraDefine.e_CameraType ResultType = CameraDefine.e_CameraType.Action0 + Num;
		
		// 거꾸로 보는 연출
		if(TargetObject.transform.forward.x < 0)
		{
            int iIndex = UnityEngine.Random.Range(0, 2);
            ResultType = CameraDefine.e_CameraType.ActionMirror0 + iIndex;
		}
		
		SetActiveCamera(ResultType, TargetObject);
	}
	
	/// <summary>
	/// 캐릭터 체인지 카메라 연출
	/// </summary>
	public void SetCharacterChangeCamera(BattleObject TargetObject)
	{
		if(!TargetObject.IsPlayer) return;

		// 상대방의 크기에 따라 카메라 연출 비율 설정
		float fLen = TargetObject.thisHeight * TargetObject.transform.localScale.y;
		float fTargetLen = TargetObject.TargetObject.thisHeight * TargetObject.TargetObject.transform.localScale.y;
		if(fTargetLen - fLen > 0.3f)
		{
			m_fTargetRateFov = fTargetLen / fLen;
		}
		
		SetActiveCamera(CameraDefine.e_CameraType.Change, TargetObject);
	}
	
    /// <summary>
    /// 별도의 Tween에 필요한 정보에 사용되는 부모 오브젝트 설정
    /// 
    /// * TargetObject가 null이라면 Parent를 Prefab_Camera로 설정.
    /// </summary>
    /// <param name="TargetObject"></param>
	void SetTweenParent(BattleObject TargetObject = null)
	{
		if(TargetObject != null)
		{
			m_transTweenInfo.parent = TargetObject.transform;
			m_transTweenInfo.localPosition = Vector3.zero;
			m_transTweenInfo.localRotation = Quaternion.identity;
			m_transTweenInfo.localScale = Vector3.one;
		}
		else
		{
			// NGUI Tween유지를 위한 오브젝트에 대해 부모 설정-
			m_transTweenInfo.parent = thisTransform;
		}
	}
    /// <summary>
    /// 레디얼 블러
    /// </summary>
    /// <param name="vecCenter"></param>
    /// <returns></returns>
    public IEnumerator Coroutine_RadialBlur(Vector3 vecCenter)
    {
        if (m_RadialBlur != null && GameOption.Is_Bluer_On)
        {
            // Blur is only applied during main shots; m_ActiveInfo must already be set when blur
            // is enabled.
            if (m_ActiveInfo.CameraType >= CameraDefine.e_CameraType.Main0 && m_ActiveInfo.CameraType <= CameraDefine.e_CameraType.Main2)
            {
                m_RadialBlur.SetActive(true);
                m_RadialBlur.SetCenter(vecCenter);
                // The blur stays on for 0.1 seconds of scaled game time.
                yield return new WaitForSeconds(0.1f);
                m_RadialBlur.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 속도에 따른 블러 처리 장착 마크  모션블러 on/off
    /// </summary>
    /// <param name="IsActive"></param>
	public void SetMotionBlur(bool IsActive)
	{
		if(m_MotionBlur == null) return;

		// 블러 옵션이 꺼져 있으면 켜지 않음
		if(IsActive && !GameOption.Is_Bluer_On) return;

		m_MotionBlur.SetActive(IsActive);
	}

    /// <summary>
    /// 게임 밝기 장착 마크 설정
    /// </summary>
    /// <param name="IsActive"></param>
	public void SetContrastStretch(bool IsActive)
	{
		if(m_ContrastStretch == null) return;
		m_ContrastStretch.enabled = IsActive;
	}
	
    /// <summary>
    /// 타격 시 카메라 흔듬 설정
    /// </summary>
    /// <param name="PowerType"></param>
    public void SetHitCameraShake(DBDefine.e_MovePowerType PowerType, float fTime = 0.1f)
	{
		// Low or any unlisted power type uses the default 0.1 strength.
		float fPower = 0.1f;
		switch (PowerType)
		{
		case DBDefine.e_MovePowerType.Middle: fPower = 0.3f; break;
		case DBDefine.e_MovePowerType.High: fPower = 0.5f; break;
		}
		
		Helper.RandomShakeObject(m_BattleCamera.gameObject, fPower, fTime);
	}

    /// <summary>
    /// 메인카메라로 돌아가는 연출 옵션
    /// </summary>
    public void OnFinished()
    {
        // Only battle-type scenes return to the main shot, since other scenes have no current
        // player to frame.
        if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle
         || Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp
         || Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Battle_HardCore)
        {
            SetMainCamera(Singleton<ObjectManager>.Instance.CurrentPlayer);
        }
    }
}
