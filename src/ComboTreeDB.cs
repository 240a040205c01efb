using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ComboTreeDB : BaseDB
{
	SortedDictionary<int, DBDefine.ComboTreeInfo> m_dicComboTree = new SortedDictionary<int, DBDefine.ComboTreeInfo>();

	public ComboTreeDB() { }

	public override void Release() {
		base.Release();
		m_dicComboTree.Clear();
	}

	public override void Init() {
		base.Init();
		ReadSqliteDB("Combotreedb");
		if (DB == null) return;
		SQLiteQuery ResultQuery = ReadQuery("Combotreedb");
		if (ResultQuery == null) {
			Debug.LogError("Combotreedb table is null");
			return;
		}
		while (ResultQuery.Step()) {
			DBDefine.ComboTreeInfo tempInfo = new DBDefine.ComboTreeInfo();
			tempInfo.iIndex = ResultQuery.GetInteger("i_Index");
			tempInfo.iUpperCombotreeIndexes[0] = ResultQuery.GetInteger("i_UpperCombotreeIndex1");
			tempInfo.iUpperCombotreeIndexes[1] = ResultQuery.GetInteger("i_UpperCombotreeIndex2");
			tempInfo.iUpperCombotreeIndexes[2] = ResultQuery.GetInteger("i_UpperCombotreeIndex3");
			tempInfo.iComboBoxIdx = ResultQuery.GetInteger("i_ComboboxIndex");
			tempInfo.iLevelRequired = ResultQuery.GetInteger("i_LevelRequired");
			tempInfo.iGoldRequired = ResultQuery.GetInt64("i_GoldRequired");
			tempInfo.iTimeRequired = ResultQuery.GetInteger("i_TimeRequired");
			tempInfo.iPointRequired = ResultQuery.GetInteger("i_PointRequired");

			tempInfo.TreeIndex.CharacterType = (tempInfo.iIndex / 100000) % 100;
			tempInfo.TreeIndex.ConceptTab = (tempInfo.iIndex / 10000) % 10;
			tempInfo.TreeIndex.ComboTab = (tempInfo.iIndex / 100) % 100;
			tempInfo.TreeIndex.SlotPosition = (tempInfo.iIndex) % 100;

			AddInfo(tempInfo);
		}
		ResultQuery.Release();
		DB.Close();
	}
	private bool AddInfo(DBDefine.ComboTreeInfo Info) {
		if (m_dicComboTree.ContainsKey(Info.iIndex)) {
			return false;
		}
		m_dicComboTree.Add(Info.iIndex, Info);
		return true;
	}

	public DBDefine.ComboTreeInfo GetInfo(int IdxComboTree) {
		DBDefine.ComboTreeInfo Info = null;
		m_dicComboTree.TryGetValue(IdxComboTree, out Info);
		return Info;
	}

	public DBDefine.ComboTreeInfo GetInfo(int IdxChar, int IdxConcept, int IdxTab, int SlotPos) {
		int idx = IdxChar * 100000 + IdxConcept * 10000 + IdxTab * 100 + SlotPos;
		return GetInfo(idx);
	}

	public void InitComboTreeInfo(ComboTreeDefine.ComboTreeCharacter CharComboTree, int CharacterType) {
		SortedDictionary<int, DBDefine.ComboTreeInfo>.Enumerator ItemEnum = m_dicComboTree.GetEnumerator();
		while (ItemEnum.MoveNext()) {
			KeyValuePair<int, DBDefine.ComboTreeInfo> CurPair = ItemEnum.Current;
			int iIdxComboTree = CurPair.Key;
			DBDefine.ComboTreeInfo TreeInfo = CurPair.Value;
			if (TreeInfo.TreeIndex.CharacterType != CharacterType) { // 캐릭터 타입이 다르면.(같은 enum값일때만 반영)
				continue;
			}

			ComboTreeDefine.ComboTreeConceptInfo ConceptInfo = null;
			// 컨셉 정보가 없으면.
			if (!CharComboTree.dicComboTreeConcept.TryGetValue(TreeInfo.TreeIndex.ConceptTab, out ConceptInfo)) {
				ConceptInfo = new ComboTreeDefine.ComboTreeConceptInfo();
				CharComboTree.dicComboTreeConcept.Add(TreeInfo.TreeIndex.ConceptTab, ConceptInfo);
				CharComboTree.CharacterIndex = CharacterType;
			}

			ComboTreeDefine.ComboTreeTabInfo TabInfo = null;
			// 탭 정보가 없으면.
			if (!ConceptInfo.dicComboTabInfo.TryGetValue(TreeInfo.TreeIndex.ComboTab, out TabInfo)) {
				TabInfo = new ComboTreeDefine.ComboTreeTabInfo();
				TabInfo.TabIndex = TreeInfo.TreeIndex.ComboTab;
				TabInfo.bLock = false;
				TabInfo.bNew = false;
				ConceptInfo.dicComboTabInfo.Add(TreeInfo.TreeIndex.ComboTab, TabInfo);
			}

			ComboTreeDefine.ComboTreeSlotInfo SlotInfo = new ComboTreeDefine.ComboTreeSlotInfo();
			SlotInfo.DBInfo = TreeInfo;
			SlotInfo.bLock = true;
			SlotInfo.bOpen = false;
			SlotInfo.bUsable = false;
			SlotInfo.fRemainTime = 0;
			SlotInfo.State = ComboTreeDefine.eComboTreeSlotState.None;
			TabInfo.dicComboTreeSlotInfo.Add(TreeInfo.TreeIndex.SlotPosition, SlotInfo);
		}
	}
}
