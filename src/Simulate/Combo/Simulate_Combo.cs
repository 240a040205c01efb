/*
 * Previews combos in a test scene. The inspector supplies a character prefab and a combo index,
 * and Update rebuilds the character or the combo data whenever either changes. An OnGUI Play
 * button then runs a coroutine that plays each move clip in turn. MoveActionInfo, ActionInfo and
 * ComboInfo hold the filled combo (five actions of three moves) and show ErrorMsg from the last
 * fill in the inspector. The fill and playback follow ShopScene's, but with one character, gravity
 * on and no start delay.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Simulate.Combo
{
	[Serializable]
	public class MoveActionInfo
	{
		public int MoveIndex = 0;
		public AnimationClip Clip;
		public float ClipLength;
		/// <summary>
		/// EndCount is the end time times 30, truncated. Playback divides it by 30 to get seconds
		/// and caps the result at ClipLength.
		/// </summary>
		public int EndCount = 0;
		/// <summary>
		/// At play time, a value of zero or below is replaced by 1.
		/// </summary>
		public float AniSpeed = 1f;
	}

	[Serializable]
	public class ActionInfo
	{
		public int ActionTableIndex = 0;
		/// <summary>
		/// The array starts with three null slots. The fill and the playback read each element
		/// without a null check, so every slot must hold an object before a combo is filled.
		/// </summary>
		public MoveActionInfo[] MoveUnit = new MoveActionInfo[3];
	}

	[Serializable]
	public class ComboInfo
	{
		public int ComboIndex = 0;
		public string ErrorMsg = string.Empty;
		/// <summary>
		/// Read the same way without null checks. A zero ActionTableIndex marks the end of the
		/// combo.
		/// </summary>
		public ActionInfo[] Action = new ActionInfo[5]; 
	}


	public class Simulate_Combo : MonoBehaviour
	{
		// 시뮬레이팅 하려는 캐릭터의 리소스
		[SerializeField] private GameObject m_Character = null;

		// 캐릭터 오브젝트
		private GameObject m_CreateCharacter = null;
		/// <summary>
		/// The prefab last instantiated. Update compares it with m_Character to detect a new
		/// choice.
		/// </summary>
		private GameObject m_OldCharacter = null;

		// 캐릭터의 어니매이션 컨트롤
		private AnimationController m_AniCtrl = null;

		// 현재 시뮬레이팅 하는 콤보 번호
		private int m_OldComboIndex = 0;

		// 기본 콤보 인덱스만 보여주고, 실제 콤보 데이터는 아래에서 관리
		[SerializeField]
		private bool m_IsMirror = false;	// 거울 상에서 보는 것과 같이 좌우 반전
		[SerializeField]
		private ComboInfo m_ComboInfo = null;


		private Coroutine m_Coroutine_Play = null;

		/// <summary>
		/// The mirror state last applied. It is compared only in Awake, so changing m_IsMirror
		/// later has no effect.
		/// </summary>
		private bool m_IsOldMirror = false;	// 이전 좌우반전

		//-----------------------------------------------------------------
		// 캐릭터에 대한 트랜스폼을 얻어온다.
		//-----------------------------------------------------------------
		public Transform GetCharaterTransform()
		{
			// Null until UpdateCharacter has built an instance.
			if (null == m_CreateCharacter)
			{
				return null;
			}

			return m_CreateCharacter.transform;
		}


		private void OnGUI()
		{
			// Play is ignored when there is no character or while a playback runs.
			if (GUI.Button(new Rect(20, 40, 80, 20), " Play"))
			{
				if (null == m_CreateCharacter)
				{
					return;
				}

				if (null != m_Coroutine_Play)
				{
					return;
				}

				m_Coroutine_Play = StartCoroutine(Coroutine_Action());
			}
		}

		IEnumerator Coroutine_Action()
		{
			// As the shop scene does, walks the actions up to the first zero action index and every
			// move slot, skipping move entries with no clip.
			for (int ixAct = 0; ixAct < m_ComboInfo.Action.Length; ixAct++)
			{
				ActionInfo actionInfo = m_ComboInfo.Action[ixAct];
				if (0 == actionInfo.ActionTableIndex)
				{
					break;
				}

				//구간별 재생
				for (int ixType = 0; ixType < actionInfo.MoveUnit.Length; ixType++)
				{
					MoveActionInfo moveInfo = actionInfo.MoveUnit[ixType];
					if (null != moveInfo.Clip)
					{
						// A non-positive speed is replaced by 1 in the stored entry, so the wait
						// divides by a positive value.
						if (moveInfo.AniSpeed <= 0)
						{
							moveInfo.AniSpeed = 1;
						}

						// 클립을 재생하고 클립의 길이만큼 대기한다.
						m_AniCtrl.PlayAniClip(moveInfo.Clip, moveInfo.AniSpeed);
						float ClipLength = moveInfo.ClipLength;
						if (moveInfo.EndCount > 0)
						{
							float EndLength = (float)moveInfo.EndCount / 30f;

							if (EndLength > ClipLength)
							{
								EndLength = ClipLength;
							}

							ClipLength = EndLength;
						}

						yield return new WaitForSeconds(ClipLength / moveInfo.AniSpeed);

						m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);
						yield return null;
					}
				}
			}

			// 콤보가 종료되면 Idle로 Setting
			m_AniCtrl.PlayAniClip(AnimationDefine.e_AniState.Idle, 1.0f, 0.0f);
			// Cleared last, so the Play button works again once the combo ends.
			m_Coroutine_Play = null;
		}

		//-----------------------------------------------------------------
		void Awake()
		//-----------------------------------------------------------------
		{
			// The tables are initialized before any combo lookup in UpdateComboInfo.
			Singleton<TableManager>.Instance.Init();

			// 초기화
			if (null != m_Character)
			{
				UpdateCharacter();
			}

			// 선택되어 있는 콤보 인덱스가 있으면 그에대한 테이블을 구축한다.
			if (0 != m_ComboInfo.ComboIndex)
			{
				UpdateComboInfo();
			}

			if (m_IsOldMirror != m_IsMirror && null != m_AniCtrl)
			{
				m_AniCtrl.SetMirror(m_IsMirror);
				m_IsOldMirror = m_IsMirror;
			}
		}

		//-----------------------------------------------------------------
		void Update()
		//-----------------------------------------------------------------
		{
			// 캐릭터 갱신
			if (null != m_Character && m_Character != m_OldCharacter)
			{
				UpdateCharacter();
			}

			// 콤보 인덱스가 있고, 갱신되어야 하면
			if (0 != m_ComboInfo.ComboIndex && m_ComboInfo.ComboIndex != m_OldComboIndex)
			{
				// UpdateComboInfo sets m_OldComboIndex only on success. After a table error, this
				// check therefore reruns the fill every frame until the index changes.
				UpdateComboInfo();
			}	
		}

		//-----------------------------------------------------------------
		private void UpdateCharacter()
		//-----------------------------------------------------------------
		{
			// 이전 캐릭터 삭제
			if (null != m_CreateCharacter)
			{
				Destroy(m_CreateCharacter);
				m_CreateCharacter = null;
			}

			// m_OldCharacter is recorded only when an instance was created.
			m_CreateCharacter = (GameObject)Instantiate(m_Character);
			if (null != m_CreateCharacter)
			{
				m_OldCharacter = m_Character;
				// The instance goes under a scene object named Character when one exists;
				// otherwise it keeps its instantiated placement at the root.
				GameObject objParent = GameObject.Find("Character");
				if (null != objParent)
				{
					m_CreateCharacter.transform.parent = objParent.transform;
					m_CreateCharacter.transform.localRotation = Quaternion.identity;
					m_CreateCharacter.transform.localPosition = Vector3.zero;
				}
			
						
				// rigidbody color gravity가 안되는 이슈
				// 씬 이동하면서 초기화 해주는거 같음
				Rigidbody rgbd = m_CreateCharacter.GetComponent<Rigidbody>();
				if (null == rgbd)
				{
					rgbd = m_CreateCharacter.AddComponent<Rigidbody>();
				}
				if (null != rgbd)
				{
					rgbd.isKinematic = false;
					rgbd.interpolation = RigidbodyInterpolation.None;
					rgbd.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
					// Unlike the shop preview, gravity is on here, with Z position and rotation
					// frozen.
					rgbd.useGravity = true;
				}

				// 캐릭터에 있는 어니매이터 컨트롤러는 사용하지 않음
				m_AniCtrl = m_CreateCharacter.AddComponent<AnimationController>();
				if (null != m_AniCtrl)
				{
					m_AniCtrl.Init(false);
				}
			}
		}

		//-----------------------------------------------------------------
		private void UpdateComboInfo()
		//-----------------------------------------------------------------
		{
			m_ComboInfo.ErrorMsg = string.Empty;

			// 미리보기 전에 캐릭터 부터 선택해야 한다.
			if(null == m_AniCtrl)
			{
				// Without a character there is no controller to load clips from. The index is
				// reset to 0 so that Update stops retrying.
				m_ComboInfo.ErrorMsg = "확인하고자 하는 캐릭터를 먼저 선택하십시오.";
				m_ComboInfo.ComboIndex = 0;
				return;
			}

			DBDefine.ComboBoxInfo combo = Singleton<TableManager>.Instance.GetComboBoxInfo(m_ComboInfo.ComboIndex);	
			
			// 콤보보드에 데이터가 없음
			if(null == combo)
			{
				m_ComboInfo.ErrorMsg = "콤보 테이블에 인덱스 정보가 없습니다.";
                return;
			}

			for (int ixAct = 0; ixAct < 5; ixAct++)
			{
				// The zero is written before the break, so playback stops at this entry; entries
				// after it are not touched.
				m_ComboInfo.Action[ixAct].ActionTableIndex = combo.ActionIndex[ixAct];
				if (0 == m_ComboInfo.Action[ixAct].ActionTableIndex)
				{
					break;
				}

				DBDefine.ActionInfo actionInfo = Singleton<TableManager>.Instance.GetActionInfo(m_ComboInfo.Action[ixAct].ActionTableIndex);
				// 액션보드에 데이터가 없음
				if (null == actionInfo)
				{
					m_ComboInfo.ErrorMsg = Helper.GetAppendString("{0}정보가 액션테이블에 없습니다", m_ComboInfo.Action[ixAct].ActionTableIndex.ToString());
					return;
				}

				// The previous combo's clips are cleared, so a shorter action plays none of them.
				for (int ixMove = 0; ixMove < 3; ixMove++)
				{
					m_ComboInfo.Action[ixAct].MoveUnit[ixMove].Clip = null;
				}

				for (int ixMove = 0; ixMove < 3; ixMove++)
				{
					int MoveIndex = actionInfo.ActionUnit[ixMove].iMoveIndex;
					if (0 == MoveIndex)
					{
						break;
					}

					DBDefine.MovingInfo moveInfo = Singleton<TableManager>.Instance.GetMoveInfo(MoveIndex);
					// 무브보드에 데이터가 없음
					if (null == moveInfo)
					{
						m_ComboInfo.ErrorMsg = Helper.GetAppendString("{0}정보가 Move테이블에 없습니다", MoveIndex.ToString());
						return;
					}

					m_ComboInfo.Action[ixAct].MoveUnit[ixMove].MoveIndex = MoveIndex;
					m_ComboInfo.Action[ixAct].MoveUnit[ixMove].Clip = m_AniCtrl.GetAnimationClip(moveInfo.AniClipName);

					// A clip missing from the character's controller stops the fill, with an error
					// naming the action and the clip.
					if (null == m_ComboInfo.Action[ixAct].MoveUnit[ixMove].Clip)
					{
						m_ComboInfo.ErrorMsg = Helper.GetAppendString(
							"액션테이블 [{0}]의 [{1}]애니클립은 현재 캐릭터에 설정되어 있지 않습니다",
							m_ComboInfo.Action[ixAct].ActionTableIndex.ToString(),
							moveInfo.AniClipName);
						return;
					}

					m_ComboInfo.Action[ixAct].MoveUnit[ixMove].ClipLength = m_ComboInfo.Action[ixAct].MoveUnit[ixMove].Clip.length;
					m_ComboInfo.Action[ixAct].MoveUnit[ixMove].EndCount = (int)(actionInfo.ActionUnit[ixMove].fAniEndFrameTime * 30f);
					m_ComboInfo.Action[ixAct].MoveUnit[ixMove].AniSpeed = actionInfo.ActionUnit[ixMove].fAnimSpeed;
				}
			}

			// Recorded only after the whole fill succeeds, which marks this index as done for
			// Update.
			m_OldComboIndex = m_ComboInfo.ComboIndex;
		}
	}
}
