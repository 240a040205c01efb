/*
 * Drives a two-slot character preview scene. Coroutine_LoadResource reads the lobby table, pools
 * each character with its weapons attached, and registers it through AddContainer by player type
 * and set index. ChangeCharacter steps a slot's set within those bounds, and SpawnObject with
 * SetBaseInfo replaces the shown character. Coroutine_SceneStart plays an intro idle while Update
 * is blocked, then shows the panels and places the labels. After that, Update lets a touch select
 * a slot, switch its animation loop and rotate it by dragging.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DBDefine;

public class CharacterScene : Singleton<CharacterScene>
{
	/// <summary>
	/// Sizes every per-slot array, so a player type cast to int must be 0 or 1 to index them.
	/// SetPreViewButton treats Lexi as slot 0 and Sherin as slot 1.
	/// </summary>
	static int MaxCharPos = 2;

	InputController m_InputController = null;
	
	/// <summary>
	/// Per player type, the pooled character object for each set type. Only AddContainer fills it,
	/// and the first entry for a set wins.
	/// </summary>
	Dictionary<ObjectDefine.e_PlayerType, Dictionary<ObjectDefine.e_ObjectSetType, GameObject>> m_dicContainer = new Dictionary<ObjectDefine.e_PlayerType, Dictionary<ObjectDefine.e_ObjectSetType, GameObject>>();
	/// <summary>
	/// Database record paired with each entry of m_dicContainer. SetBaseInfo reads it when the
	/// player has no own character info for the slot.
	/// </summary>
	Dictionary<ObjectDefine.e_PlayerType, Dictionary<ObjectDefine.e_ObjectSetType, DBDefine.CharacterInfo>> m_dicDBInfo = new Dictionary<ObjectDefine.e_PlayerType, Dictionary<ObjectDefine.e_ObjectSetType, DBDefine.CharacterInfo>>();
	
	Transform[] m_Pos = new Transform[MaxCharPos];
	/// <summary>
	/// Character currently shown in each slot. It is null until SpawnObject first succeeds, and
	/// most methods below dereference it without a check.
	/// </summary>
	BattleObject[] m_CurrentPlayer = new BattleObject[MaxCharPos];
	/// <summary>
	/// Set currently chosen per slot, which ChangeCharacter keeps between Default and m_MaxSetType.
	/// </summary>
	ObjectDefine.e_ObjectSetType[] m_currentSetType = new ObjectDefine.e_ObjectSetType[MaxCharPos];
	/// <summary>
	/// Raised by AddContainer to the player's last loaded set; while it is Default, ChangeCharacter
	/// clamps every step back to Default and the preview arrows are both off.
	/// </summary>
	ObjectDefine.e_ObjectSetType[] m_MaxSetType = new ObjectDefine.e_ObjectSetType[MaxCharPos];
	
	/// <summary>
	/// Longest LobbyIdle clip length seen so far; it is only raised, never reset.
	/// </summary>
	float m_fLobbyIdleMaxTime = 0;
	/// <summary>
	/// While true, Update ignores input, so the intro animation cannot be interrupted by a touch.
	/// </summary>
	bool m_IsLobbyIdle = false;
	/// <summary>
	/// Slot that last received a touch. It stays selected after the touch ends, so later drags keep
	/// rotating it.
	/// </summary>
	bool[] m_IsSelect = new bool[MaxCharPos];
	
	void OnDestroy()
	{
		Release();
	}

	/// <summary>
	/// Empties the inner maps before the outer ones. The GameObjects themselves are neither
	/// recycled nor destroyed here.
	/// </summary>
	public override void Release()
	{
		base.Release();

		foreach (Dictionary<ObjectDefine.e_ObjectSetType, GameObject> iter in m_dicContainer.Values)
		{
			iter.Clear();
		}
		m_dicContainer.Clear();

		foreach (Dictionary<ObjectDefine.e_ObjectSetType, DBDefine.CharacterInfo> iter in m_dicDBInfo.Values)
		{
			iter.Clear();
		}
		m_dicDBInfo.Clear();
	}

	void Awake()
	{
		base.Init();
		// Background music plays only when the table gives a non-empty name.
		string str = Singleton<TableManager>.Instance.GetSceneBgm("Character");
		if(str != string.Empty)
			Singleton<SoundManager>.Instance.PlayBgm(str);
        
        for (int i = 0; i < MaxCharPos; i++)
        {
			// Slot anchors are child transforms found by formatting the slot index into
			// CharPos{0}. ChangePlayer later parents the characters under them.
			m_Pos[i] = thisTransform.FindChild(Helper.GetAppendString("CharPos{0}", i));
        }

		for (int i = 0; i < MaxCharPos; i++)
		{
			// Starting at Default leaves both preview arrows off until AddContainer registers a
			// higher set.
			m_MaxSetType[i] = ObjectDefine.e_ObjectSetType.Default;
		}
		
		m_InputController = new InputController();
	}

	/// <summary>
	/// For each set index of each lobby entry, the table gives a code name and the database gives
	/// the matching records. Each record then has its character and weapon prefabs pooled before
	/// AddContainer stores it under the player type and set index.
	/// </summary>
	public IEnumerator Coroutine_LoadResource()
	{
		foreach (TableDefine.CharacterSetTable data in Singleton<TableManager>.Instance.dicLobyList)
		{
			int loopCount = data.Count;
			// Lexi gets one more set index than the table count, so a Count of 2 tries indices 0,
			// 1 and 2.
			if (data.PlayerType == ObjectDefine.e_PlayerType.Lexi)
				loopCount++;
			for(int i = 0; i < loopCount; ++i)
			{
				string strCodeName = Singleton<TableManager>.Instance.GetCharacterSet(data.Index, i);
				// An empty code name also skips the yield below, so only indices that get loaded
				// cost a frame.
				if(string.IsNullOrEmpty(strCodeName))
					continue;

				List<DBDefine.CharacterInfo> resultList = null;
				
				Singleton<DBManager>.Instance.FindCharacterList(strCodeName, "CharCodename", out resultList);
				
				if(resultList != null && resultList.Count > 0)
				{
					foreach(DBDefine.CharacterInfo iter in resultList)
					{
						Singleton<ObjectPoolManager>.Instance.CreatePrefab(ObjectDefine.e_ObjectPoolType.Character, iter.CharCodename);
						Singleton<ObjectPoolManager>.Instance.CreatePrefab(ObjectDefine.e_ObjectPoolType.Weapon, iter.PrimaryWeapon);
						Singleton<ObjectPoolManager>.Instance.CreatePrefab(ObjectDefine.e_ObjectPoolType.Weapon, iter.SecondaryWeapon);

						GameObject charObj = Singleton<ObjectPoolManager>.Instance.GetPrefab(ObjectDefine.e_ObjectPoolType.Character, iter.CharCodename);
						
						GameObject mainWeapon = Singleton<ObjectPoolManager>.Instance.GetPrefab(ObjectDefine.e_ObjectPoolType.Weapon, iter.PrimaryWeapon);
						ObjectDefine.ObjectSocketInfo socketInfo = new ObjectDefine.ObjectSocketInfo();
						
						// Sockets are resolved on the pooled character object, so the weapon
						// instances below become its children and keep the prefab names.
						socketInfo.Init(charObj);
						GameObject instMain = MonoBehaviour.Instantiate(mainWeapon, socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_R).position, socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_R).rotation) as GameObject;
						instMain.transform.parent = socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_R);
						instMain.name = mainWeapon.name;
						
						GameObject subWeapon = Singleton<ObjectPoolManager>.Instance.GetPrefab(ObjectDefine.e_ObjectPoolType.Weapon, iter.SecondaryWeapon);
						// A hero with one weapon has no left prefab.
						if (subWeapon != null)
						{
							GameObject instSub = MonoBehaviour.Instantiate(subWeapon, socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_L).position, socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_L).rotation) as GameObject;
							instSub.transform.parent = socketInfo.GetSocket(ObjectDefine.e_SocketType.Weapon_L);
							instSub.name = subWeapon.name;
						}
						
						// The set index i is cast straight to e_ObjectSetType, so table column
						// order defines the set order.
						AddContainer(data.PlayerType, (ObjectDefine.e_ObjectSetType)i, charObj, iter);
					}
				}
				
				// Waits one frame after each code name so that loading is spread across frames.
				yield return null;
			}
		}
		yield break;
	}

	/// <summary>
	/// Needs both slots spawned. Hides the panels and lets both bodies move on every axis but Z
	/// while the intro plays. Once the longest LobbyIdle clip has had time to finish, it freezes
	/// them again.
	/// </summary>
	IEnumerator Coroutine_SceneStart()
	{
		m_IsLobbyIdle = true;

		if(UI.Panel_NickName != null)
			UI.Panel_NickName.gameObject.SetActive(false);
		if(UI.Panel_CharPreview != null)
			UI.Panel_CharPreview.gameObject.SetActive(false);

		m_CurrentPlayer[0].thisRigidBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		m_CurrentPlayer[1].thisRigidBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;

		// StartCoroutine runs each idle coroutine up to its first yield at once. So
		// m_fLobbyIdleMaxTime already holds both clip lengths when the wait below is created. If
		// neither character has LobbyIdle, it keeps its earlier value, 0 at first.
		StartCoroutine(Coroutine_Slot0LobbyIdle());
		StartCoroutine(Coroutine_Slot1LobbyIdle());

		yield return new WaitForSeconds(m_fLobbyIdleMaxTime);

		m_CurrentPlayer[0].thisRigidBody.constraints = RigidbodyConstraints.FreezeAll;
		m_CurrentPlayer[1].thisRigidBody.constraints = RigidbodyConstraints.FreezeAll;

		if(UI.Panel_NickName != null)
			UI.Panel_NickName.gameObject.SetActive(true);
		if(UI.Panel_CharPreview != null)
			UI.Panel_CharPreview.gameObject.SetActive(true);


		// Label positions come from the characters' final poses, so this runs after the freeze.
		ResetUI();

		m_IsLobbyIdle = false;
	}
	
	void ResetUI()
	{
		ObjectDefine.ObjectSocketInfo socketInfo;

		socketInfo = new ObjectDefine.ObjectSocketInfo();
		socketInfo.Init(m_CurrentPlayer[0].gameObject);
		// true places the slot 0 label and false the slot 1 label, each at that character's HeadOn
		// socket. The same socket info object is re-initialised for the second character.
		UI.Panel_CharPreview.SetLabelPos(true, socketInfo.GetSocket(ObjectDefine.e_SocketType.HeadOn).position);
		
		socketInfo.Init(m_CurrentPlayer[1].gameObject);
		UI.Panel_CharPreview.SetLabelPos(false, socketInfo.GetSocket(ObjectDefine.e_SocketType.HeadOn).position);

		SetPreViewButton();
	}

	/// <summary>
	/// Registers one loaded set. If the set is already in the object map, the method returns at
	/// once. So the first record for a player type and set is kept, and neither the database map
	/// nor the maximum changes.
	/// </summary>
	void AddContainer(ObjectDefine.e_PlayerType PlayerType, ObjectDefine.e_ObjectSetType SetType, GameObject LoadObj, DBDefine.CharacterInfo DBInfo)
	{
		Dictionary<ObjectDefine.e_ObjectSetType, GameObject> containers = null;
		
		if(m_dicContainer.TryGetValue(PlayerType, out containers) == true)
		{
			if(containers.ContainsKey(SetType) == true)
				return;
			containers.Add(SetType, LoadObj);
		}
		else
		{
			containers = new Dictionary<ObjectDefine.e_ObjectSetType, GameObject>();
			containers.Add(SetType, LoadObj);
			m_dicContainer.Add(PlayerType, containers);
		}
		
		Dictionary<ObjectDefine.e_ObjectSetType, DBDefine.CharacterInfo> dbInfos = null;
		
		if(m_dicDBInfo.TryGetValue(PlayerType, out dbInfos) == true)
		{
			if(dbInfos.ContainsKey(SetType) == true)
				return;
			dbInfos.Add(SetType, DBInfo);
		}
		else
		{
			dbInfos = new Dictionary<ObjectDefine.e_ObjectSetType, DBDefine.CharacterInfo>();
			dbInfos.Add(SetType, DBInfo);
			m_dicDBInfo.Add(PlayerType, dbInfos);
		}

		// Keeps the highest registered set: with sets 0 and 2 registered, the maximum becomes 2
		// even though set 1 was never registered.
		if(SetType > m_MaxSetType[(int)PlayerType])
			m_MaxSetType[(int)PlayerType] = SetType;
	}
	
	/// <summary>
	/// Replaces the slot's character with the pooled object for its current set. The old one is
	/// recycled first and its position remembered, so a switched set appears where the previous one
	/// stood. A zero position is taken to mean there was no previous character.
	/// </summary>
	void SpawnObject(ObjectDefine.e_PlayerType Type)
	{
		Vector3 oldObjectPos = Vector3.zero;
		if(m_CurrentPlayer[(int)Type] != null)
		{
			oldObjectPos = m_CurrentPlayer[(int)Type].transform.position;
			Singleton<ObjectPoolManager>.Instance.Recycle(ObjectDefine.e_ObjectPoolType.Character, m_CurrentPlayer[(int)Type].gameObject);
		}
		
		Dictionary<ObjectDefine.e_ObjectSetType, GameObject> setInfo = null;
		
		if(m_dicContainer.TryGetValue(Type, out setInfo) == false)
			return;
		
		GameObject charObj = null;
		if(setInfo.TryGetValue(m_currentSetType[(int)Type], out charObj) == false)
			return;
		
		GameObject gameObject = Singleton<ObjectPoolManager>.Instance.Spawn(ObjectDefine.e_ObjectPoolType.Character, charObj, m_Pos[(int)Type], Vector3.zero, Quaternion.identity);
		
		// Any PlayerObject already on the pooled object is removed and a fresh one is added, so
		// Init and SetBaseInfo always start from a new component.
		PlayerObject player = gameObject.GetComponent<PlayerObject>();
		if(player != null)
			GameObject.DestroyImmediate(player);
		
		player = gameObject.AddComponent<PlayerObject>();
		player.Init();
		SetBaseInfo(Type, player);
		
		if(oldObjectPos != Vector3.zero)
			player.transform.position = oldObjectPos;
		player.SetIsWeaponVisible(false);
		
		m_CurrentPlayer[(int)Type] = player;
	}
	
	/// <summary>
	/// Prepares a spawned character for display: PreIdle with no blend, a frozen body without
	/// gravity, the player layer that Update's touch test checks, and a turn toward the main camera
	/// about Y only. Stats come from the player's own character info for that slot when it exists.
	/// Otherwise the database record of the current set is applied with SetBattleInfo(1).
	/// </summary>
	void SetBaseInfo(ObjectDefine.e_PlayerType Type, BattleObject Target)
	{
		Target.thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.PreIdle, 1, 0);
		
		if(Target.thisRigidBody != null)
		{
			Target.thisRigidBody.useGravity = false;
			Target.thisRigidBody.constraints = RigidbodyConstraints.FreezeAll;
		}
		
		Helper.SetObjectLayer(Target.gameObject, GameManager.Instance.LAYER_PLAYER);
		Helper.LookAtY(Target.transform, Camera.main.transform);
		
		string charIndex = MyCharacter.Instance.GetCharIndex((int)Type);
		
		if(charIndex != null)
		{
			ObjectDefine.BaseCharacterInfo myInfo = MyCharacter.Instance.GetInfo(charIndex);
			
			if(myInfo != null)
			{
				Target.SetBattleInfo(myInfo);
				return;
			}
		}
		
		DBDefine.CharacterInfo DBInfo = null;
		// m_dicDBInfo has an entry for Type whenever SpawnObject gets this far. AddContainer
		// creates both maps together for the first record of a player type.
		if(m_dicDBInfo[Type].TryGetValue(m_currentSetType[(int)Type], out DBInfo) == true)
		{
			Target.SetDBInfo(DBInfo);
			Target.SetBattleInfo(1);
		}
	}
	
	/// <summary>
	/// For each slot, the first flag is false at Default and the second is false at the maximum
	/// set. With a maximum of 2, set 0 gives (false, true), set 1 gives (true, true) and set 2
	/// gives (true, false). A slot with nothing above Default gets both false.
	/// </summary>
	void SetPreViewButton()
	{
		if(m_MaxSetType[0] == ObjectDefine.e_ObjectSetType.Default)
		{
			UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Lexi, false, false, ObjectDefine.e_ObjectSetType.Default);
		}
		else
		{
			ObjectDefine.e_ObjectSetType current = m_currentSetType[0];
			
			if(current == ObjectDefine.e_ObjectSetType.Default)
			{
				UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Lexi, false, true, current);
			}
			else if(current == m_MaxSetType[0])
			{
				UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Lexi, true, false, current);
			}
			else
			{
				UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Lexi, true, true, current);
			}
		}
		
		if(m_MaxSetType[1] == ObjectDefine.e_ObjectSetType.Default)
		{
			UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Sherin, false, false, ObjectDefine.e_ObjectSetType.Default);
		}
		else
		{
			ObjectDefine.e_ObjectSetType current = m_currentSetType[1];
			
			if(current == ObjectDefine.e_ObjectSetType.Default)
			{
				UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Sherin, false, true, current);
			}
			else if(current == m_MaxSetType[1])
			{
				UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Sherin, true, false, current);
			}
			else
			{
				UI.Panel_CharPreview.SetCharButton(ObjectDefine.e_PlayerType.Sherin, true, true, current);
			}
		}
	}
	
	/// <summary>
	/// Steps one set up or down, then clamps into the registered range. With a maximum of 1 and
	/// current 1, next gives 2, which is clamped back to 1. The set stays the same but the
	/// character is still respawned. The arrows update before the spawn.
	/// </summary>
	public void ChangeCharacter(ObjectDefine.e_PlayerType Type, bool IsNext)
	{
		ObjectDefine.e_ObjectSetType objectType = m_currentSetType[(int)Type];
		
		if(IsNext)
			objectType += 1;
		else
			objectType -= 1;
		
		if(objectType < ObjectDefine.e_ObjectSetType.Default)
			objectType = ObjectDefine.e_ObjectSetType.Default;
		
		if(objectType > m_MaxSetType[(int)Type])
			objectType = m_MaxSetType[(int)Type];
		
		m_currentSetType[(int)Type] = objectType;
		
		SetPreViewButton();
		
		SpawnObject(Type);
	}
	
	/// <summary>
	/// Skips empty slots.
	/// </summary>
	public void ShowPlayer(bool bShow = true)
	{
		for (int i=0; i < MaxCharPos; i++)
		{
			if (m_CurrentPlayer[i] != null)
				m_CurrentPlayer[i].gameObject.SetActive(bShow);
		}
	}
	/// <summary>
	/// Returns null for a slot not yet spawned.
	/// </summary>
	public BattleObject GetPlayer(ObjectDefine.e_PlayerType PlayerType)
	{
		return m_CurrentPlayer[(int)PlayerType];
	}
	
	/// <summary>
	/// Puts each of the two players back at its own slot position in m_Pos.
	/// </summary>
	public void ChangePlayer(ObjectDefine.e_PlayerType OldPlayerType, ObjectDefine.e_PlayerType NewPlayerType)
	{
		// Both slots need a spawned character. Zeroing the local position discards the position
		// SpawnObject carried over.
		int oldIdx = (int)OldPlayerType;
		m_CurrentPlayer[oldIdx].gameObject.transform.parent = m_Pos[oldIdx];
		m_CurrentPlayer[oldIdx].gameObject.transform.localPosition = new Vector3(0, 0, 0);
		
		int newIdx = (int)NewPlayerType;
		m_CurrentPlayer[newIdx].gameObject.transform.parent = m_Pos[newIdx];
		m_CurrentPlayer[newIdx].gameObject.transform.localPosition = new Vector3(0, 0, 0);
	}

	void Update()
	{
		if(m_IsLobbyIdle == true)
			return;

		if(m_InputController != null)
		{
			// A hit counts only if it is on the player layer, which SetBaseInfo gives to spawned
			// characters.
			Transform hit = m_InputController.Peeking(true);
			
			if(hit != null && hit.gameObject.layer == GameManager.Instance.LAYER_PLAYER)
			{
				BattleObject touched = hit.GetComponent<PlayerObject>();

				if(m_CurrentPlayer[0] == touched)
				{
					m_IsSelect[0] = true;
					m_IsSelect[1] = false;

					// Touching a character already in Touch0 does nothing, so repeated hits while
					// the clip plays do not restart it. Otherwise StopAllCoroutines ends every
					// idle loop on this component. The touched slot then starts its touch
					// animation, and the other slot returns to PreIdle.
					if(m_CurrentPlayer[0].thisAniCtrl.CurrentAniInfo.m_State != AnimationDefine.e_AniState.Touch0)
					{
						StopAllCoroutines();
						StartCoroutine(Coroutine_Slot0TouchIdle());
						StartCoroutine(Coroutine_Slot1PreIdle());
					}
				}
				else if(m_CurrentPlayer[1] == touched)
				{
					m_IsSelect[0] = false;
					m_IsSelect[1] = true;

					if(m_CurrentPlayer[1].thisAniCtrl.CurrentAniInfo.m_State != AnimationDefine.e_AniState.Touch0)
					{
						StopAllCoroutines();
						StartCoroutine(Coroutine_Slot1TouchIdle());
						StartCoroutine(Coroutine_Slot0PreIdle());
					}
				}
			}

			if(m_IsSelect[0] == true || m_IsSelect[1] == true)
			{
				Vector3 dragDelta = m_InputController.GetDragDelta();
				
				if(dragDelta != Vector3.zero)
				{
					// A horizontal drag turns the selected character about Y the opposite way: a
					// delta x of 12 rotates it by -12 degrees.
					if(m_IsSelect[0] == true)
						m_CurrentPlayer[0].transform.Rotate(0, -dragDelta.x, 0);
					else
						m_CurrentPlayer[1].transform.Rotate(0, -dragDelta.x, 0);
				}
			}
		}
	}

	/// <summary>
	/// Plays Touch0 once with a 0.1 blend, then hands over to the PreIdle loop. Without a Touch0
	/// state the chain ends, and the character stays in PreIdle.
	/// </summary>
	IEnumerator Coroutine_Slot0TouchIdle()
	{
		if(m_CurrentPlayer[0].thisAniCtrl.IsFindAniState(AnimationDefine.e_AniState.Touch0) == true)
		{
			
			float aniLength = m_CurrentPlayer[0].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.Touch0, 1, 0.1f);
			yield return new WaitForSeconds(aniLength);

			StartCoroutine(Coroutine_Slot0PreIdle());
		}
		
		yield break;
	}

	IEnumerator Coroutine_Slot1TouchIdle()
	{
		if(m_CurrentPlayer[1].thisAniCtrl.IsFindAniState(AnimationDefine.e_AniState.Touch0) == true)
		{

			float aniLength = m_CurrentPlayer[1].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.Touch0, 1, 0.1f);
			yield return new WaitForSeconds(aniLength);

			StartCoroutine(Coroutine_Slot1PreIdle());
		}
		
		yield break;
	}

	/// <summary>
	/// Together with the touch coroutine, this forms a loop: PreIdle for a random 5 to 10 seconds,
	/// then Touch0, then PreIdle again. It runs until StopAllCoroutines breaks it.
	/// </summary>
	IEnumerator Coroutine_Slot0PreIdle()
	{
		m_CurrentPlayer[0].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.PreIdle, 1, 0.1f);

		float waitTime = Random.Range(5f, 10f);
		yield return new WaitForSeconds(waitTime);

		StartCoroutine(Coroutine_Slot0TouchIdle());
	}
	
	IEnumerator Coroutine_Slot1PreIdle()
	{
		m_CurrentPlayer[1].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.PreIdle, 1, 0.1f);

		float waitTime = Random.Range(5f, 10f);
		yield return new WaitForSeconds(waitTime);

		StartCoroutine(Coroutine_Slot1TouchIdle());
	}

	/// <summary>
	/// Plays the intro clip once and raises m_fLobbyIdleMaxTime, which Coroutine_SceneStart waits
	/// on, then starts the PreIdle loop. A character without LobbyIdle gets no idle loop from here.
	/// </summary>
	IEnumerator Coroutine_Slot0LobbyIdle()
	{
		if(m_CurrentPlayer[0].thisAniCtrl.IsFindAniState(AnimationDefine.e_AniState.LobbyIdle) == true)
		{
			float aniLength = m_CurrentPlayer[0].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.LobbyIdle, 1, 0);

			if(m_fLobbyIdleMaxTime < aniLength)
				m_fLobbyIdleMaxTime = aniLength;
				
			yield return new WaitForSeconds(aniLength);

			StartCoroutine(Coroutine_Slot0PreIdle());
		}
	}
	
	IEnumerator Coroutine_Slot1LobbyIdle()
	{
		if(m_CurrentPlayer[1].thisAniCtrl.IsFindAniState(AnimationDefine.e_AniState.LobbyIdle) == true)
		{
			float aniLength = m_CurrentPlayer[1].thisAniCtrl.PlayAniClip(AnimationDefine.e_AniState.LobbyIdle, 1, 0);
			
			if(m_fLobbyIdleMaxTime < aniLength)
				m_fLobbyIdleMaxTime = aniLength;

			yield return new WaitForSeconds(aniLength);

			StartCoroutine(Coroutine_Slot1PreIdle());
		}
	}
}
