/*
 * Confirmation dialog for opening a combo immediately with cash. ShowOpenNowDlgBox toggles the
 * object and the combo-tree input block together and stores the slot. When showing, it starts a
 * coroutine that every second prices the request at ten per rounded second of remaining time and
 * refreshes owned cash. OK sends the unlock request. Close passes through the same show method
 * with false.
 */
using UnityEngine;
using System.Collections;
using ComboTreeDefine;

public class ComboTree_OpenNow : MonoBehaviour, IEscProcessor
{
	UILabel Message;
	UILabel HaveCashLabel;
	UILabel CostLabel;
	UILabel HaveCash;
	UILabel ReqCash;
		
	public ComboTreeSlotInfo refSlotInfo = null;
	
	void Awake()
	{
		Message = Helper.GetFindChildrenComponent<UILabel>(transform, "Message");
		HaveCashLabel = Helper.GetFindChildrenComponent<UILabel>(transform, "HaveCashLabel");		
		CostLabel = Helper.GetFindChildrenComponent<UILabel>(transform, "CostLabel");
		HaveCash = Helper.GetFindChildrenComponent<UILabel>(transform, "HaveCash");
		ReqCash = Helper.GetFindChildrenComponent<UILabel>(transform, "ReqCash");
		
		SetUIString();
		gameObject.SetActive(false);		

	}
		
	void SetUIString()
	{
		UILabel CancelLabel = Helper.GetFindChildrenComponent<UILabel>(transform, "CancelLabel");		
		UILabel OkLabel = Helper.GetFindChildrenComponent<UILabel>(transform, "OkLabel");			
		CancelLabel.text = Helper.GetUIString("Ads_Cancel");
		OkLabel.text = Helper.GetUIString("Button_Ok");
		
		string openNow = Helper.GetUIString("Open_Now");
		
		Message.text = Helper.GetAppendString(openNow, Helper.GetUIString("Combo_Learn"));
		HaveCashLabel.text =  Helper.GetUIString("HardCore_Have");		
		CostLabel.text = Helper.GetUIString("HardCore_Use");
		
		// Owned cash is first set in Awake and refreshed again in UpdateOpenNowInfo.
		HaveCash.text = MyAccount.Instance.Cash.ToString("#,##0");
	}
	
	public void UpdateOpenNowInfo()
	{
		if(refSlotInfo == null) return;
		
		// Convert.ToInt32 rounds the float to the nearest integer, with ties going to the even
		// number, before multiplying. For example, 42.6 seconds left gives 43 * 10 = 430.
		int iReqCash = System.Convert.ToInt32(refSlotInfo.fRemainTime) * 10;
		
		ReqCash.text = (iReqCash).ToString("#,##0");
		HaveCash.text = MyAccount.Instance.Cash.ToString("#,##0");
		
		UIPopupManager.Instance.PushPopupUI(this);
	}
	
	public IEnumerator Coroutine_UpdateOpenNowInfo()
	{
		while(true)
		{
			UpdateOpenNowInfo();
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	public void ShowOpenNowDlgBox(ComboTreeSlotInfo SlotInfo, bool bShow = true)
	{
		// Activation comes first because the StartCoroutine call below needs an active object.
		gameObject.SetActive(bShow);
		// Combo Tree Block
		UI.ComboTree.ExeUI.InputBlock.enabled = bShow;
		
		refSlotInfo = SlotInfo;
		
		// No handle is kept. Hiding the object through Close is what ends the loop, since Unity
		// stops a behaviour's coroutines when its object is deactivated.
		if(bShow) StartCoroutine(Coroutine_UpdateOpenNowInfo());
	}
	
	public void OnClickOKOpenNow()
	{
		// * 패킷을 통해서 Combo Open Now를 날린다.
		
		if(NetworkManager.IsConnectServer)
		{
			// Only sends the request; this method does not close the dialog.
			NetworkManager.Instance.Send_UnlockComboNow(refSlotInfo.DBInfo.iIndex);
		}
	}
	
	private void Close()
	{
		// Passing false hides the dialog, releases the input block and clears refSlotInfo, so any
		// later update call returns early.
		ShowOpenNowDlgBox(null, false);
	}
	
	public void OnClickClose()
	{
		UIPopupManager.Instance.Close(this);
	}
	

	public void Execute()
	{
		Close();
	}
}
