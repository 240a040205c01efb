using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 콤보트리 - 스페셜 콤보창 담당
/// </summary>
public class Panel_ComboSpecial : MonoBehaviour
{
    /// <summary>
    /// Special combo list in the combo tree, drawn as pooled slots under a grid.
    /// </summary>
    static int MaxSpecialType;

    UIGrid m_SpecialComboGrid;
    GameObject  m_prefabUI;
    UILabel[] m_TypeLabel = new UILabel[4];

	void Awake()
	{
       m_SpecialComboGrid = Helper.GetFindChildrenComponent<UIGrid>(this.transform, "SlotAreaGrid");

       for(int i = 0; i < 4; ++i)
       {
           // Labels are found as TypeLabel0 to TypeLabel3 and indexed by e_ShopSpType, so those
           // enum values must lie in 0 to 3.
           m_TypeLabel[i] = Helper.GetFindChildComponent<UILabel>(this.transform, Helper.GetAppendString("TypeLabel{0}", i));
       }

       // 공중콤보
       m_TypeLabel[(int)ShopDefine.e_ShopSpType.AirialCombo].text
                    = Helper.GetUIString("SpecialTab_AirialCombo");
       // 추격콤보
       m_TypeLabel[(int)ShopDefine.e_ShopSpType.ChaseCombo].text
                    = Helper.GetUIString("SpecialTab_ChaseCombo");
       // 지상콤보
       m_TypeLabel[(int)ShopDefine.e_ShopSpType.GroundCombo].text
                    = Helper.GetUIString("SpecialTab_GroundCombo");
       m_TypeLabel[(int)ShopDefine.e_ShopSpType.Emotion].text
                    = Helper.GetUIString("SpecialTab_Emotion");
       
       m_prefabUI = this.transform.FindChild("SpecialComboSlot").gameObject; 
       InitShopItemUIPool();

       // Hidden after setup; the panel is configured in Awake and shown later.
       this.gameObject.SetActive(false);
	}
   private void InitShopItemUIPool()
   {
       // Pre-creates 12 slot instances in the GUI pool.
       Singleton<ObjectPoolManager>.Instance.CreatePool(ObjectDefine.e_ObjectPoolType.GUI, m_prefabUI, 12);
   }

   private void Start()
   {
      
   }

   private void ClearItem()
   {
       Transform GridTransform = m_SpecialComboGrid.transform;
       List<Transform> listObjTransform = new List<Transform>();

       // Grid 아래에 SlotItem 을 분리시킨다. (SlotItem.Transfrom, Slot)
       // Grid 는 하얀선만나타내는 체크 Obj 이고 실제로는 사용안함
       // SlotAreaItem 은 보이는 Item 의 영역
       for (int i = 0; i < GridTransform.childCount; ++i)
       {
           // Children are copied first because recycling can reparent them and shift indexes
           // during the loop.
           listObjTransform.Add(GridTransform.GetChild(i));
       }

       foreach(Transform t in listObjTransform)
       {
           Singleton<ObjectPoolManager>.Instance.Recycle(ObjectDefine.e_ObjectPoolType.GUI, t.gameObject);
       }
       // Detaches whatever is left so the grid is empty before respawning.
       GridTransform.DetachChildren();
       listObjTransform.Clear();
   }

   // 상점 아이템 갱신
    public void UpdateShopItem(int iPlayerSlot)
    {
       ClearItem();
       int spType = (int)ShopDefine.e_ShopType.ST_SPECIAL;
    
       List<DBDefine.ShopItemInfo> listItems;

       Singleton<TableManager>.Instance.GetShopItemInfo(spType, 1, out listItems);

       if (listItems != null)
       {
           // 리스트를 최대 갯수만큼 돌려준다
           for (int i = 0; i < listItems.Count; ++i)
           {
               // iUseType is one-based, so slot 0 matches items with use type 1.
               if (listItems[i].iUseType != (iPlayerSlot+1))
               {
                   continue;
               }

               GameObject clone = Singleton<ObjectPoolManager>.Instance.Spawn(ObjectDefine.e_ObjectPoolType.GUI,
                                                                   m_prefabUI, m_SpecialComboGrid.transform,
                                                                   Vector3.zero, Quaternion.identity);
               if (clone != null)
               {
                   Debug.LogFormat("SpecialComboInfo:{0}", i);
                   clone.transform.localScale = Vector3.one;

                   ComboTree_SpecialSlot slot = clone.GetComponent<ComboTree_SpecialSlot>();
                   slot.gameObject.SetActive(true);

                   slot.SetShopItem(listItems[i]);
               }
           }
        }
    
        // 수동으로 그리드 재정렬
        m_SpecialComboGrid.repositionNow = true;
    }

   // Slot Equip 버튼 
   // 콤보트리 에서 Special 버튼이 사용가능한지 체크하고, ui 에 바꿔준다.
   // 콤보 아이템 활성화 버튼 누르면 호출 된다.
   public void EquipSpecialSlot(ComboTree_SpecialSlot Slot)
   {
       // Updates the pressed slot first; the loop below then toggles any slot sharing ixSlot that
       // is still InUse.
       Slot.UpdateComboState();     // 에어콤보 InUse 설정시 한개의 InUse SlotItem을 찾는다

       ComboTree_SpecialSlot tempSlot = null;

       // 일단 모든 슬롯 아이템을 돌면서 InUse 중인 SlotItem 을 찾는다
       Transform GridTransform = m_SpecialComboGrid.transform;
       for (int i = 0; i < GridTransform.childCount; ++i)
       {
           Transform child = GridTransform.GetChild(i);
           tempSlot = child.GetComponent<ComboTree_SpecialSlot>();
           // The pressed slot itself may match here; UpdateComboState recomputes its state from the
           // equipped index, so it stays InUse.
           if (tempSlot != null 
               && (tempSlot.ixSlot == Slot.ixSlot)
               && (tempSlot.ExComboState == ShopDefine.e_ExComboState.InUse))
           {
               // InUse 중인 아이템을 찾았다..
               tempSlot.UpdateComboState(); // 그 Slot을 UnEquip 설정해준다
           }
       }
   }
}
