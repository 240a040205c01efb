/*
 * Confirmation popup for finishing a combo unlock immediately with diamonds. Show binds a slot,
 * blocks combo-tree input, shows the owned cash, and starts a coroutine that recomputes the
 * required cost from the slot's remaining time once a second. It then registers with the popup
 * manager. Both buttons hand the popup back to UIPopupManager.Close. Execute, the IEscProcessor
 * entry point, runs Close, which lifts the input block, stops the coroutine and hides the object.
 */
using UnityEngine;
using System.Collections;
using ComboTreeDefine;

public class ComboTree_CompleteNow : MonoBehaviour, IEscProcessor
{
	UILabel m_Title;
	UILabel m_MessageLabel;
	UISprite m_SpriteLine;
	UISprite m_CashIcon;
	UILabel m_CashLabel;
	UILabel m_CashValue;
	UILabel m_ReqCashLabel;
	UILabel m_ReqCashValue;
	UILabel m_ExeBtnLabel;
	UILabel m_CancelBtnLabel;
	
	/// <summary>
	/// Stays set after closing; each Show overwrites it.
	/// </summary>
	public ComboTreeSlotInfo refSlotInfo = null;
	Coroutine m_coUpdate = null;
	
	void Awake()
	{
		m_Title = Helper.GetFindChildComponent<UILabel>(transform, "Label_Title");
		m_MessageLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_Message");
		m_SpriteLine = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Line");
		m_CashIcon = Helper.GetFindChildComponent<UISprite>(transform, "Sprite_Cash");
		m_CashIcon.spriteName = ItemHelper.GetMoneyIconName(ItemDefine.e_MoneyType.Diamond);
		m_CashLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_Cash");
		m_ReqCashLabel = Helper.GetFindChildComponent<UILabel>(transform, "Label_ReqCash");
		m_CashValue = Helper.GetFindChildComponent<UILabel>(transform, "Label_CashVal");
		m_ReqCashValue = Helper.GetFindChildComponent<UILabel>(transform, "Label_ReqCashVal");
		
		GameObject ExeBtn = transform.FindChild("Button_Exe").gameObject;
		m_ExeBtnLabel = Helper.GetFindChildComponent<UILabel>(ExeBtn.transform, "Label");
		
		GameObject CancelBtn = transform.FindChild("Button_Cancel").gameObject;
		m_CancelBtnLabel = Helper.GetFindChildComponent<UILabel>(CancelBtn.transform, "Label");
		
		// Hidden at the end of Awake, so the dialog starts closed with its labels already cached.
		gameObject.SetActive(false);
		
		SetUIString();
	}
	
	void SetUIString()
	{
		m_Title.text = Helper.GetUIString("Dialog_Execution");
		m_CashLabel.text = Helper.GetUIString("HardCore_Have");
		m_ReqCashLabel.text = Helper.GetUIString("HardCore_Use");
		m_ExeBtnLabel.text = Helper.GetUIString("Button_Execute");
		m_CancelBtnLabel.text = Helper.GetUIString("Button_Cancel");
		
		m_MessageLabel.text = Helper.GetAppendString(Helper.GetUIString("Open_Now"), string.Empty);
	}
	
	public void UpdateOpenNowInfo()
	{
		if(refSlotInfo == null) return;
		
		// The cost comes from the remaining time through the shared helper, so it changes as the
		// timer runs down. The #,##0 format adds group separators, so 12500 shows as 12,500 under
		// an English culture.
		int ReqCash = Helper.GetCompleteCost(refSlotInfo.fRemainTime);
		
		m_ReqCashValue.text = (ReqCash).ToString("#,##0");
	}
	
	public IEnumerator Coroutine_UpdateOpenNowInfo()
	{
		while(true)
		{
			UpdateOpenNowInfo();
			// Ticks once a second until Close stops it or the object is deactivated.
			yield return new WaitForSeconds(1.0f);
		}
	}
	
	public void Show(ComboTreeSlotInfo SlotInfo)
	{
		refSlotInfo = SlotInfo;
		gameObject.SetActive(true);
		// Combo Tree Block
		UI.ComboTree.ExeUI.InputBlock.enabled = true;
		
		// Ref Cash
		m_CashValue.text = MyAccount.Instance.Cash.ToString("#,##0");
		// The handle is kept so Close can stop this exact coroutine.
		m_coUpdate = StartCoroutine(Coroutine_UpdateOpenNowInfo());
		
		UIPopupManager.Instance.PushPopupUI(this);
	}
	
	private void Close()
	{
		UI.ComboTree.ExeUI.InputBlock.enabled = false;
		// Lets Close run even if Show never started a coroutine.
		if(m_coUpdate != null)
			StopCoroutine(m_coUpdate);
		
		gameObject.SetActive(false);
	}
	
	public void OnClickCancel()
	{
		SoundManager.Instance.UIClickSound();
		
		UIPopupManager.Instance.Close(this);
	}
	
	public void OnClickExecute()
	{
		SoundManager.Instance.UIClickSound();
		
		// Without a server connection nothing is sent, but the popup is still closed.
		if(NetworkManager.IsConnectServer)
		{
			NetworkManager.Instance.Send_UnlockComboNow(refSlotInfo.DBInfo.iIndex);
		}
		
		UIPopupManager.Instance.Close(this);
	}
	
	public void Execute()
	{
		Close();
	}
}
