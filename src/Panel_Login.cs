/*
 * Runs the login screen. Awake caches the start button, the login-choice panel and a reset button,
 * localizes the start label and hides all three, so nothing shows until Init runs. When the server
 * is connected, Init may first show a version dialog based on the caller's flag; otherwise, or
 * once that dialog's continue button is pressed, InitInfo reveals either the login-choice panel
 * (no saved user id) or the start button. Starting either sends a login request to the server or,
 * offline, builds a local character from fixed table indexes and loads the battle scene.
 */
using UnityEngine;

public class Panel_Login : MonoBehaviour
{
	Transform thisTransform = null;
	GameObject thisGameObject = null;

	private UIButton m_buttonStart = null;
	private UIButton m_buttonReset = null;
	private UIPanel m_panelSelect = null;

	private void Awake()
	{
		thisTransform = transform;
		thisGameObject = gameObject;

		m_buttonStart = Helper.GetFindChildrenComponent<UIButton>(thisTransform, "Button_Start");
		UILabel lbl = Helper.GetFindChildrenComponent<UILabel>(m_buttonStart.transform, "Label");
		lbl.text = Helper.GetUIString("Login_Start");

		m_panelSelect = Helper.GetFindChildComponent<UIPanel>(thisTransform, "Panel_SelectLogin");
		UIButton btn = Helper.GetFindChildComponent<UIButton>(m_panelSelect.transform, "Button_Facebook");
		btn = Helper.GetFindChildComponent<UIButton>(m_panelSelect.transform, "Button_Gps");

		m_buttonReset = Helper.GetFindChildComponent<UIButton>(thisTransform, "Button_Reset");
		m_buttonReset.gameObject.SetActive(false);

		m_buttonStart.gameObject.SetActive(false);
		m_panelSelect.gameObject.SetActive(false);
	}

	/// <summary>
	/// A flag of 1 shows a dialog whose button 0 opens the store and button 1 continues to
	/// InitInfo. A flag of 2 wires only the store handler, so this method never reaches InitInfo in
	/// that case. Any other flag, no server connection, or a null dialog falls through to InitInfo
	/// directly.
	/// </summary>
	public void Init(int CheckVersionFlag)
	{
		if (NetworkManager.IsConnectServer)
		{
			if (CheckVersionFlag == 1)
			{
				if (UI.Panel_Dialog != null)
				{
					string content = Helper.GetUIString("ClientVersion_Before");
					UI.Panel_Dialog.SetInfo(string.Empty, content, false);
					UI.Panel_Dialog.AddOnClickEvent(0, OnGoStore);
					UI.Panel_Dialog.AddOnClickEvent(1, InitInfo);
					// Returning here leaves every login control hidden until dialog button 1 calls
					// InitInfo.
					return;
				}
			}
			else if (CheckVersionFlag == 2)
			{
				if (UI.Panel_Dialog != null)
				{
					string content = Helper.GetUIString("ClientVersion_Old");
					UI.Panel_Dialog.SetInfo(string.Empty, content, true);
					UI.Panel_Dialog.AddOnClickEvent(0, OnGoStore);
					return;
				}
			}
		}

		InitInfo();
	}

	/// <summary>
	/// An empty saved user id means there is no account yet, so the sign-in choice panel is shown;
	/// any stored id shows the start button instead. Awake hid both of these, so this is the step
	/// that reveals one of them.
	/// </summary>
	private void InitInfo()
	{
		if (MyPlayerPrefs.LoadUserId() == string.Empty)
		{
			m_panelSelect.gameObject.SetActive(true);
		}
		else
		{
			m_buttonStart.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Picks one of two store links depending on GameManager.IsOneStore; Init wires it to dialog
	/// button 0.
	/// </summary>
	public void OnGoStore()
	{
		if (!GameManager.IsOneStore)
			Application.OpenURL("market://details?id=kr.co.galnolio.archenemy");
		else
			Application.OpenURL("http://onesto.re/00718616");
	}

	public void OnLoginButtonClick()
	{
		Singleton<SoundManager>.Instance.UIClickSound();

		// Disabling the start button first stops repeated clicks from sending more requests.
		// Nothing in this class turns it back on.
		m_buttonStart.isEnabled = false;
		if (NetworkManager.IsConnectServer)
		{
			Singleton<UIManager>.Instance.SetIsConnect(true);
			Singleton<NetworkManager>.Instance.Send_Login();
		}
		else
		{
			// 캐릭터 생성
			Singleton<MyCharacter>.Instance.AddCharIndex("LocalClientCharacter");
			Singleton<MyCharacter>.Instance.SetCurrentCharSlot(0);
			// 재화 설정
			Singleton<MyAccount>.Instance.SetGold(0, 2);
			Singleton<MyAccount>.Instance.SetCash(0, 2);

			// Offline path: the level-1 character with zero experience and points is filled in
			// locally. It uses the same UID string that was passed to AddCharIndex above.
			ObjectDefine.BaseCharacterInfo myCharInfo = new ObjectDefine.BaseCharacterInfo();
			myCharInfo.CharacterUID = "LocalClientCharacter";
			myCharInfo.TableIdx = 110010100;
			myCharInfo.Level = 1;
			myCharInfo.CurrentLevelExp = 0;
			myCharInfo.TotalExp = 0;
			myCharInfo.RemainPoint = 0;
			// Visits every combo slot from Slot0 up to NumSlotType, gives each one a fixed combo
			// table index and registers it with the account. A slot type past Slot4 would keep its
			// default index but would still be registered.
			for (GameDefine.e_ComboBoxSlotType i = GameDefine.e_ComboBoxSlotType.Slot0; i < GameDefine.e_ComboBoxSlotType.NumSlotType; ++i)
			{
				switch (i)
				{
					case GameDefine.e_ComboBoxSlotType.Slot0:
						myCharInfo.SlotComboIndex[(int)i] = 210106001;
						break;
					case GameDefine.e_ComboBoxSlotType.Slot1:
						myCharInfo.SlotComboIndex[(int)i] = 210106002;
						break;
					case GameDefine.e_ComboBoxSlotType.Slot2:
						myCharInfo.SlotComboIndex[(int)i] = 210106003;
						break;
					case GameDefine.e_ComboBoxSlotType.Slot3:
						myCharInfo.SlotComboIndex[(int)i] = 210106004;
						break;
					case GameDefine.e_ComboBoxSlotType.Slot4:
						myCharInfo.SlotComboIndex[(int)i] = 210106005;
						break;
				}
				Singleton<MyAccount>.Instance.SetComboSlotInfo(i, 90f, 0);
			}
			myCharInfo.UpdateRequireLvUpExp();
			Singleton<MyAccount>.Instance.BattleNormalInfo.SetCurLevel(1);

			Singleton<MyCharacter>.Instance.AddInfo(myCharInfo, -1);

			// 로컬 유저 장비 생성
			int nWeaponIndex = 600100000;
			// The weapon UID is built from its table index through the {0} format, giving
			// "weapon600100000".
			string strUId = Helper.GetAppendString("weapon{0}", nWeaponIndex);

			DBDefine.CommonItemInfo itemInfo1 = Singleton<TableManager>.Instance.GetItemInfo(nWeaponIndex);
			// If the item table has no entry for this index, the character starts with no weapon,
			// but the scene still loads.
			if (itemInfo1 != null)
			{
				int i = 0;
				// The weapon goes into EquipItem slot 0. It is cast to EquipWeapon below, so
				// CreateEquip has to return that type for this kind and type; otherwise weapon is
				// null and the stat assignments throw.
				myCharInfo.EquipItem[i] = ItemDefine.ItemCreator.CreateEquip(itemInfo1.iKind, itemInfo1.iType);

				myCharInfo.EquipItem[i].OwnPlayer = 0;

				myCharInfo.EquipItem[i].strUID = strUId;
				myCharInfo.EquipItem[i].TableIndex = nWeaponIndex;
				myCharInfo.EquipItem[i].Level = 1;
				myCharInfo.EquipItem[i].Grade = 1;
				myCharInfo.EquipItem[i].bLock = false;
				myCharInfo.EquipItem[i].bPVPLock = false;

				ItemDefine.EquipWeapon weapon = myCharInfo.EquipItem[i] as ItemDefine.EquipWeapon;
				// The fixed stat ranges are set before CalcStat so that the calculation uses them.
				weapon.StrRange = 50;
				weapon.DexRange = 51;
				weapon.DurRange = 52;
				weapon.LucRange = 53;

				weapon.CalcStat();
			}

			// Runs only after the character and its weapon are fully set up, just before the
			// battle scene is loaded.
			Singleton<MyCharacter>.Instance.SetCurrentCharInfo();

			Singleton<SceneLoadingManager>.Instance.LoadScene(GameDefine.e_SceneType.Battle);
		}
	}

	/// <summary>
	/// Clears MyPlayerPrefs and shows a message written directly in the code rather than looked up
	/// by UI string key. The panel's own controls are not refreshed.
	/// </summary>
	public void OnClick_Reset()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		MyPlayerPrefs.DeleteAll();
		UI.Panel_Dialog.SetInfo(string.Empty, "계정 정보가 초기화 되었습니다", true);
	}

	/// <summary>
	/// Sets the connecting state and then starts Facebook init with true, and OnClick_GooglePlay
	/// does the same for Google. The options panel makes the same calls with false.
	/// </summary>
	public void OnClick_Facebook()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		Singleton<UIManager>.Instance.SetIsConnect(true);
		Singleton<GameManager>.Instance.InitFacebook(true);
	}

	public void OnClick_GooglePlay()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		Singleton<UIManager>.Instance.SetIsConnect(true);
		Singleton<GameManager>.Instance.InitGooglePlayServies(true);
	}

	/// <summary>
	/// Plays the click sound here and again inside OnLoginButtonClick, then follows the same path
	/// as the start button.
	/// </summary>
	public void OnClcik_Guest()
	{
		Singleton<SoundManager>.Instance.UIClickSound();
		OnLoginButtonClick();
	}
}
