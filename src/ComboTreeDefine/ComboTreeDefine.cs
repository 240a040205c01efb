/*
 * Holds a character's combo research tree as nested dictionaries (character to concept to tab to
 * slot position) and tracks each slot's unlock state and timed opening. UpdateState recomputes a
 * slot from its table row, the character's equipped combo boxes and its parent slots, and
 * IsUnlockable runs it over every slot of a character. Opening is timed in real seconds: StartOpen
 * or ResumeOpen start Coroutine_Opening on the MyCharacter singleton, which counts fRemainTime
 * down and marks the slot Usable, while CompleteOpen ends the opening at once. The UI.ComboTree
 * screen is refreshed from these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace ComboTreeDefine
{
	// 각 슬롯의 정보
	public class ComboTreeSlotInfo
	{
		public static int           MAX_COMBOTAB    = 5;
		/// <summary>
		/// Setting Usable or Equiped also raises bUsable, and Equiped clears bLock; other states
		/// leave the flags as they were, so bUsable stays true once it is set.
		/// </summary>
		public eComboTreeSlotState  State
		{
			get
			{
				return m_State;
			}
			set
			{
				m_State = value;
				switch( m_State )
				{
					case eComboTreeSlotState.Usable :
						bUsable = true;
						break;
					case eComboTreeSlotState.Equiped :
						bUsable = true;
						bLock = false;
						break;
				}
			}
		}
		private eComboTreeSlotState m_State;

		public bool                 bLock               = true;
		public bool                 bOpen               = false;        // 열렸는가
		public bool                 bUsable             = false;        // 사용가능한가
		public bool                 bParentUnlock       = false;        // 상위의 콤보 연구가 해금되었는가
		public bool                 bReqLevel           = false;        // 요구 레벨 충족 여부
		public ComboTreeSlotInfo    ParentCombotreeInfo = null;
		public float                fRemainTime         = 0f;
		public float                fElapsedTime        = 0f;
		public DBDefine.ComboTreeInfo  DBInfo          = null;

		private Coroutine           m_CoroutineOpening  = null;

		public ComboTreeSlotInfo()
		{
			
		}
        
		// 상태값 갱신
		public void UpdateState( ObjectDefine.BaseCharacterInfo CharInfo )
		{
			// The checks run in order: a row with no combo box is None; a Usable slot is final and
			// keeps its flags; a slot whose combo box is equipped becomes Equiped and is written
			// into the character's slot table at that index; only the remaining slots are
			// recomputed from their parents and level.
			if( DBInfo.iComboBoxIdx == 0 )
			{
				State = eComboTreeSlotState.None;
				return;
			}
			if( State == eComboTreeSlotState.Usable )
			{
				return;
			}

			int ixSlot = CharInfo.GetSlotIndex( DBInfo.iComboBoxIdx );
			if( ixSlot != -1 )
			{
				State = eComboTreeSlotState.Equiped;
				CharInfo.refComboTreeSlot[ixSlot] = this;
				return;
			}
            
			bLock           = true;
			bParentUnlock   = false;
			bReqLevel       = false;

			// A zero first parent index marks a root slot with no prerequisite.
			if( DBInfo.iUpperCombotreeIndexes[0] == 0 )
			{
				bParentUnlock = true;
			}
			else
			{
				for( int i = 0; i < 3; ++i )
				{
					if( DBInfo.iUpperCombotreeIndexes[i] == 0 )
					{
						break;
					}

					// Only the last two digits give the parent's slot position, looked up in this
					// slot's own concept and tab: a parent index of 1203 names slot position 3.
					int ixSlotPosition        = DBInfo.iUpperCombotreeIndexes[i] % 100;
					ParentCombotreeInfo       = CharInfo.CharComboTree.GetComboSlotInfo( DBInfo.TreeIndex.ConceptTab, DBInfo.TreeIndex.ComboTab, ixSlotPosition );
					// A missing parent ends the update with the flags just reset and the state
					// unchanged.
					if( ParentCombotreeInfo == null )
					{
						// 데이터 로딩 오류. 
						return;
					}
					// Every listed parent must be usable: the first one that is not stops the loop
					// with bParentUnlock false, and a zero entry ends the list early.
					if( ParentCombotreeInfo.bUsable )
					{
						// 상위 콤보가 연구 완료되었으므로 해금가능. 이 슬롯에서 더이상 상위 콤보노드를 검색할 필요 없다.
						bParentUnlock = true;
					}
					else
					{
						//상위 콤보가 해금되지 않았으므로 다른 콤보는 볼 필요도 없이 해금할 수 없다.
						bParentUnlock = false;
						break;
					}
				}
			}
            
			// Meeting both the parent and level requirements promotes only None or Locked to
			// Unlockable, so an Opening slot keeps its state; falling short on either sets Locked.
			if( bParentUnlock && CharInfo.Level >= DBInfo.iLevelRequired )
			{
				bReqLevel = true;
				if( State == eComboTreeSlotState.None || State == eComboTreeSlotState.Locked )
				{
					State = eComboTreeSlotState.Unlockable;
				}
			}
			else
			{
				State = eComboTreeSlotState.Locked;
			}
		}
        
		/// <summary>
		/// Scans the current character's five combo-box slots and returns the first index holding
		/// this slot's combo box. It returns -1 and false when there is no current character or no
		/// match.
		/// </summary>
		public bool IsEquipedCombo( out int ixSlot )
		{
			ObjectDefine.BaseCharacterInfo CurCharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
			if( CurCharInfo != null )
			{
				// 현재 캐릭터의 콤보박스를 검사해서, 이 Info의 콤보가 장착되어있는지 확인하여 선택된 슬롯을 찾는다.
				for( int i = 0, iMax = 5; i < iMax; ++i )
				{
					if( CurCharInfo.SlotComboIndex[i] == DBInfo.iComboBoxIdx )
					{
						ixSlot = i;
						return true;
					}
				}
			}
			ixSlot = -1;
			return false;
		}

		public void StartOpen()
		{
			State           = eComboTreeSlotState.Opening;
			// iTimeRequired is in minutes, so 30 gives 1800 seconds. fElapsedTime holds the
			// real-time sample the coroutine subtracts from on its next pass.
			fRemainTime     = (DBInfo.iTimeRequired * 60);
			fElapsedTime    = Time.realtimeSinceStartup;
			UI.ComboTree.UpdateComboTreeSlot( DBInfo.TreeIndex.SlotPosition );
			m_CoroutineOpening  = Singleton<MyCharacter>.Instance.StartCoroutine( Coroutine_Opening() );
		}
		public void ResumeOpen()
		{
			if( State != eComboTreeSlotState.Opening ) return;
			// Resampling here means time that passed before the resume is not subtracted. A slot
			// with exactly zero seconds left skips the countdown and becomes Usable without
			// showing the result popup.
			fElapsedTime        = Time.realtimeSinceStartup;
			bool bOpend         = fRemainTime == 0f;
			m_CoroutineOpening  = Singleton<MyCharacter>.Instance.StartCoroutine( Coroutine_Opening( bOpend ) );
		}
		public void CompleteOpen()
		{
			fRemainTime     = 0f;
			fElapsedTime    = 0f;
			// Sets Usable here because stopping the coroutine skips that coroutine's own
			// completion step and result popup.
			State           = eComboTreeSlotState.Usable;

			UI.ComboTree.ResetOpeningSlot( DBInfo.TreeIndex.SlotPosition );
			Singleton<MyCharacter>.Instance.StopCoroutine( m_CoroutineOpening );
		}

		public IEnumerator Coroutine_Opening( bool bOpend = false )
		{
			// Each pass subtracts the real seconds since the last sample, then waits one real-time
			// second, so with 1800 s left the loop runs about 1800 times. fRemainTime can end
			// below zero on the last pass.
			while( fRemainTime > 0f )
			{
				fRemainTime -= ( Time.realtimeSinceStartup - fElapsedTime );
				fElapsedTime = Time.realtimeSinceStartup;

				// The opening slot is redrawn only while the combo tree UI is shown for this
				// slot's character type and concept tab.
				if( UI.ComboTree.IsShow() )
				{
					bool bCheckCurCharUI = DBInfo.TreeIndex.CharacterType == Singleton<MyCharacter>.Instance.CurrentCharInfo.GetChracterType();
					if( bCheckCurCharUI && DBInfo.TreeIndex.ConceptTab == UI.ComboTree.SelectedConceptIndex )
					{
						UI.ComboTree.UpdateOpeningSlot( DBInfo.TreeIndex.SlotPosition );
					}
				}
				yield return new WaitForSecondsRealtime( 1f );
			}
			// complete opening
			State = eComboTreeSlotState.Usable;
			bool bCheckCurChar = DBInfo.TreeIndex.CharacterType == Singleton<MyCharacter>.Instance.CurrentCharInfo.GetChracterType();
			// bOpend is true only when ResumeOpen found zero time left; it suppresses the result
			// popup and the combo alert.
			if( !bOpend && UI.ComboTree != null && bCheckCurChar )
			{
				UI.ComboTree.UpdateCharacterComboTreeSlots( DBInfo.TreeIndex.SlotPosition );
				UI.ComboTree.ResultUI.Show();
				UI.Menu.SetAlertCombo( true );
			}
		}

		public float GetCurrentTimeRate()
		{
			if( State != eComboTreeSlotState.Opening )
			{
				return 0f;
			}
			float fTimeRequiredSec  = ( DBInfo.iTimeRequired * 60 );
			// Returns the fraction of time still remaining, counting down from 1 to 0: 900 of 1800
			// seconds gives 0.5. Any state other than Opening reports 0.
			float fCurrentRate      = fRemainTime / fTimeRequiredSec;
			return fCurrentRate;
		}

		// static methods
		public static ComboTreeSlotInfo CurrentCharacterComboTreeSlotInfo( int ixComboTree )
		{
			// Finds the table row by combo tree index and returns the current character's slot
			// keyed by the row's concept tab, combo tab and slot position, or null when the row is
			// missing.
			DBDefine.ComboTreeInfo TreeInfo = Singleton<TableManager>.Instance.GetComboTreeInfo( ixComboTree );
			if( TreeInfo == null )
			{
				return null;
			}
			ObjectDefine.BaseCharacterInfo TargetCharInfo = Singleton<MyCharacter>.Instance.CurrentCharInfo;
			ComboTreeSlotInfo SlotInfo                    = TargetCharInfo.CharComboTree.GetComboSlotInfo( TreeInfo.TreeIndex.ConceptTab, TreeInfo.TreeIndex.ComboTab, TreeInfo.TreeIndex.SlotPosition );
			return SlotInfo;
		}
		public static ComboTreeSlotInfo GetComboTreeSlotInfo( ObjectDefine.BaseCharacterInfo CharInfo, int ixComboTree )
		{
			// Same lookup as the method above, but for the given character instead of the current
			// one.
			DBDefine.ComboTreeInfo TreeInfo = Singleton<TableManager>.Instance.GetComboTreeInfo( ixComboTree );
			if( TreeInfo == null )
			{
				return null;
			}
			return CharInfo.CharComboTree.GetComboSlotInfo( TreeInfo.TreeIndex.ConceptTab, TreeInfo.TreeIndex.ComboTab, TreeInfo.TreeIndex.SlotPosition );
		}
	}
	
	// 하나의 탭을 구성하는 콤보트리 정보
	public class ComboTreeTabInfo
	{
		public int                                     TabIndex;
		public bool                                    bLock  = true;
		public bool                                    bNew   = false;
		/// <summary>
		/// Keyed by slot position; the lookup below returns null for a missing key.
		/// </summary>
		public Dictionary<int, ComboTreeSlotInfo>      dicComboTreeSlotInfo = new Dictionary<int, ComboTreeSlotInfo>();

		public ComboTreeTabInfo() {}

		public ComboTreeSlotInfo  GetComboSlotInfo( int SlotPos )
		{
			ComboTreeSlotInfo slotInfo = null;
			dicComboTreeSlotInfo.TryGetValue( SlotPos, out slotInfo );
			return slotInfo;
		}
	}

	// 하나의 콤보 컨셉을 구성하는 탭 정보
	public class ComboTreeConceptInfo
	{
		public int                                     ConceptIndex;
		/// <summary>
		/// Keyed by tab index; a missing tab gives null.
		/// </summary>
		public Dictionary<int, ComboTreeTabInfo>       dicComboTabInfo = new Dictionary<int, ComboTreeTabInfo>();

		public ComboTreeConceptInfo() {}

		public ComboTreeSlotInfo  GetComboSlotInfo( int IdxTab, int SlotPos )
		{
			ComboTreeTabInfo TabInf = null;
			dicComboTabInfo.TryGetValue( IdxTab, out TabInf );
			if( TabInf != null )
			{
				return TabInf.GetComboSlotInfo( SlotPos );
			}
			return null;
		}
	}

	// 캐릭터에 포함되는 모든 콤보트리 정보
	public class ComboTreeCharacter
	{
		public int                                    CharacterIndex;
		/// <summary>
		/// Keyed by concept index; the three-key lookup returns null if the concept, tab or slot is
		/// missing.
		/// </summary>
		public Dictionary<int, ComboTreeConceptInfo>  dicComboTreeConcept = new Dictionary<int, ComboTreeConceptInfo>();

		public ComboTreeCharacter() {}

		public ComboTreeSlotInfo GetComboSlotInfo( int IdxConcept, int IdxTab, int SlotPos )
		{
			ComboTreeConceptInfo ConceptInfo = null;
			dicComboTreeConcept.TryGetValue( IdxConcept, out ConceptInfo );
			if( ConceptInfo != null )
			{
				return ConceptInfo.GetComboSlotInfo( IdxTab, SlotPos );
			}
			return null;
		}

		public ComboTreeSlotInfo GetComboSlotInfo( int IdxConcept, int SlotPos )
		{
			// This overload always reads tab 1 of the concept.
			int iDefaultTab = 1;

			ComboTreeConceptInfo ConceptInfo = null;
			dicComboTreeConcept.TryGetValue( IdxConcept, out ConceptInfo );
			if( ConceptInfo != null )
			{
				return ConceptInfo.GetComboSlotInfo( iDefaultTab, SlotPos );
			}
			return null;
		}

		public bool IsUnlockable( bool bCheckAll = false )
		{
			// CharacterIndex counts from 1, so CharacterIndex 1 reads character info 0.
			ObjectDefine.BaseCharacterInfo CharInfo = Singleton<MyCharacter>.Instance.GetInfo( CharacterIndex - 1 );
			bool bRet = false;
			foreach( var KVP_C in dicComboTreeConcept )
			{
				ComboTreeConceptInfo ConceptInfo = KVP_C.Value;
				foreach( var KVP_T in ConceptInfo.dicComboTabInfo )
				{
					ComboTreeTabInfo TabInfo = KVP_T.Value;
					int SlotCount = TabInfo.dicComboTreeSlotInfo.Count;
					foreach( var KVP_S in TabInfo.dicComboTreeSlotInfo )
					{
						ComboTreeSlotInfo SlotInfo = KVP_S.Value;

						// UpdateState runs on every slot visited, so this search also refreshes
						// slot states. Without bCheckAll the search stops at the first Unlockable
						// slot and later slots keep their old state; with bCheckAll every slot is
						// refreshed and the result is the same true or false.
						SlotInfo.UpdateState( CharInfo );
						if( SlotInfo.State == eComboTreeSlotState.Unlockable )
						{
							bRet = true;
							if( bCheckAll == false )
								return true;
						}
					} // foreach( var KVP_S in TabInfo.dicComboTreeSlotInfo )
				} // foreach( var KVP_T in ConceptInfo.dicComboTabInfo )
			} // foreach( var KVP_C in dicComboTreeConcept )
			return bRet;
		}
	}
}
