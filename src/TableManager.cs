/*
 * Holds one instance of each of the 27 game data tables and gives the rest of the game one place
 * to query them. Loading happens in one of two ways. Init loads every table at once, unless
 * GameManager.IsAssetBundle is set; in that case it loads none, and Coroutine_AssetLoad loads them
 * over several frames while reporting progress to AssetBundleManager. Release frees them all. Most
 * accessors forward to one table's lookup and return null, empty, zero or 1.0f when that table
 * field is null. dicLobyList, GetCharacterSet and the level-based GetComboLevelInfo instead
 * compute their result from the player character list or an index formula.
 */
using UnityEngine;
using System.Collections;


public class TableManager : Singleton<TableManager>
{
	/// <summary>
	/// Each table object is created with the manager but holds no rows until its Init runs, either
	/// from Init or from Coroutine_AssetLoad. The order of these fields does not decide load order.
	/// </summary>
	ClientBaseDB m_ClientBaseDB = new ClientBaseDB();
	AccountDB m_AccountDB = new AccountDB();
	CharacterDB m_CharacterDB = new CharacterDB();
	ComboLevelDB m_ComboLevelDB = new ComboLevelDB();
	ComboBoxDB m_ComboBoxDB = new ComboBoxDB();
	ComboTreeDB m_ComboTreeDB = new ComboTreeDB();
	ActionDB m_ActionDB = new ActionDB();
	MoveListDB m_MoveListDB = new MoveListDB();
	MoveTargetStatusDB m_MoveTargetStatusDB = new MoveTargetStatusDB();
	EffectDB m_EffectDB = new EffectDB();
	CharacterExpDB m_CharacterExpDB = new CharacterExpDB();
	MobGoldVarDB m_MobGoldVarDB = new MobGoldVarDB();
	CharStatDB m_CharStaDB = new CharStatDB();
	DamageCalDB m_DamageCalDB = new DamageCalDB();
	MapDB m_MapDB = new MapDB();
	MobSpawnDB m_MobSpawndDB = new MobSpawnDB();
	StringDB m_StringDB = new StringDB();
	ItemDB m_ItemDB = new ItemDB();
	ItemVarDB m_ItemVarDB = new ItemVarDB();
	ShopDB m_ShopDB = new ShopDB();
	CutsceneDB m_CutSceneDB = new CutsceneDB();
	PvpDB m_PvpDB = new PvpDB();
	BuffDB m_BuffDB = new BuffDB();
	SetOptionDB m_SetOptionDB = new SetOptionDB();
	SlotBoxGoldDB m_SlotBoxGoldDB = new SlotBoxGoldDB();
	AchievementDB m_AchievementDB = new AchievementDB();
	FillteringDB m_FilterDB = new FillteringDB();

    public static string DBKey { get; set; }

    /// <summary>
    /// Loads every table synchronously in one call, unless the game runs from asset bundles. In
    /// that case the tables stay empty until Coroutine_AssetLoad has been run to its end.
    /// </summary>
    public override void Init()
    {
        base.Init();
        
        this.thisGameObject.name = "TableManager";
        // Keeps the manager's GameObject alive across Unity scene loads, so the loaded tables
        // persist for the whole session.
        Object.DontDestroyOnLoad(this.thisGameObject);

		// With asset bundles the table data is loaded by Coroutine_AssetLoad instead, so every
		// table Init is skipped here.
		if( true == GameManager.IsAssetBundle )
		{
			return;
		}

		// The order here differs from Coroutine_AssetLoad, where StringDB comes 17th. When adding
		// a table, add it to both lists and to Release.
		m_StringDB.Init();
		m_ClientBaseDB.Init();
		m_AccountDB.Init();
		m_CharacterDB.Init();
		m_ComboLevelDB.Init();
		m_ComboBoxDB.Init();
		m_ComboTreeDB.Init();
		m_ActionDB.Init();
		m_MoveListDB.Init();
		m_MoveTargetStatusDB.Init();
		m_EffectDB.Init();
		m_CharacterExpDB.Init();
		m_MobGoldVarDB.Init();
		m_CharStaDB.Init();
		m_DamageCalDB.Init();
		m_MapDB.Init();
		m_MobSpawndDB.Init();
		m_ItemDB.Init();
		m_ItemVarDB.Init();
		m_ShopDB.Init();
		m_CutSceneDB.Init();
		m_PvpDB.Init();
		m_BuffDB.Init();
		m_SetOptionDB.Init();
		m_SlotBoxGoldDB.Init();
		m_AchievementDB.Init();
		m_FilterDB.Init();
    }

	/// <summary>
	/// Loads the same 27 tables as Init, mostly one per frame, and drives a progress display that
	/// runs from 0 to 27. The caller must run it to its end before any accessor returns data in
	/// asset-bundle mode.
	/// </summary>
	public IEnumerator Coroutine_AssetLoad()
	{
		// The first argument is the number of steps done and the second is the fixed total of 27.
		// The yield after each call gives the display a frame to draw before the next table loads.
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 0, 27 );
		yield return null;
		m_ClientBaseDB.Init();
		
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 1, 27 );
		yield return null;
		m_AccountDB.Init();
		
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 2, 27 );
		yield return null;
		m_CharacterDB.Init();
		// No yield follows this call, so ComboLevelDB loads in the same frame as CharacterDB, and
		// step 3 is shown only briefly.
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 3, 27 );
		m_ComboLevelDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 4, 27 );
		yield return null;
		m_ComboBoxDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 5, 27 );
		yield return null;
		
		m_ComboTreeDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 6, 27 );
		yield return null;
		
		m_ActionDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 7, 27 );
		yield return null;
		
		m_MoveListDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 8, 27 );
		yield return null;
		
		m_MoveTargetStatusDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 9, 27 );
		yield return null;
		
		m_EffectDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 10, 27 );
		yield return null;
		
		m_CharacterExpDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 11, 27 );
		yield return null;
		
		m_MobGoldVarDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 12, 27 );
		yield return null;
		
		m_CharStaDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 13, 27 );
		yield return null;
		
		m_DamageCalDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 14, 27 );
		yield return null;
		
		m_MapDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 15, 27 );
		yield return null;
		
		m_MobSpawndDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 16, 27 );
		yield return null;
		
		m_StringDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 17, 27 );
		yield return null;
		
		m_ItemDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 18, 27 );
		yield return null;
		
		m_ItemVarDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 19, 27 );
		yield return null;
		
		// Indentation aside, this step follows the same display-then-yield pattern as the others.
		m_ShopDB.Init();
        Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 20, 27 );
		yield return null;
		
		m_CutSceneDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 21, 27 );
		yield return null;
		
		m_PvpDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 22, 27 );
		yield return null;
		
		m_BuffDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 23, 27 );
		yield return null;
		
		m_SetOptionDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 24, 27 );
		yield return null;
		
		m_SlotBoxGoldDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 25, 27 );
		yield return null;
		
		m_AchievementDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 26, 27 );
		yield return null;

		// The last step reports 27 of 27, and a final yield gives the display one frame at
		// completion.
		m_FilterDB.Init();
		Singleton<AssetBundleManager>.Instance.SetTableLoadDisplay( 27, 27 );
		yield return null;
	}
    
	
	/// <summary>
	/// Calls base.Release first and then releases every table in field order. Release does not
	/// depend on which of the two load paths filled the tables.
	/// </summary>
	public override void Release()
	{
		base.Release();
		
		m_ClientBaseDB.Release();
		m_AccountDB.Release();
		m_CharacterDB.Release();
		m_ComboLevelDB.Release();
		m_ComboBoxDB.Release();
		m_ComboTreeDB.Release();
		m_ActionDB.Release();
		m_MoveListDB.Release();
		m_MoveTargetStatusDB.Release();
		m_EffectDB.Release();
		m_CharacterExpDB.Release();
		m_MobGoldVarDB.Release();
		m_CharStaDB.Release();
		m_DamageCalDB.Release();
		m_MapDB.Release();
		m_MobSpawndDB.Release();
		m_StringDB.Release();
		m_ItemDB.Release();
		m_ItemVarDB.Release();
		m_ShopDB.Release();
		m_CutSceneDB.Release();
		m_PvpDB.Release();
		m_BuffDB.Release();
		m_SetOptionDB.Release();
		m_SlotBoxGoldDB.Release();
		m_AchievementDB.Release();
		m_FilterDB.Release();
	}

	public string GetSceneBgm( string SceneName )
	{
		if( null == m_ClientBaseDB )
		{
			return string.Empty;
		}

		return m_ClientBaseDB.GetSceneBgm( SceneName );
	}

	public DBDefine.RebirthInfo GetRebirthInfo( int Index )
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.GetRebirthInfo( Index );
	}

	public DBDefine.RebirthRewardInfo GetRebirthRewardInfo( int Index )
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.GetRebirthRewardInfo( Index );
	}

	/// <summary>
	/// Returns the table's whole dictionary rather than a single entry, so the caller receives
	/// every advertisement reward entry at once.
	/// </summary>
	public System.Collections.Generic.SortedDictionary<int, int> GetAdRewardAllInfo()
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.GetAdRewarAllInfo();
	}

	public DBDefine.Animinfo GetAnimInfo( int Index )
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.GetAnimInfo( Index );
	}

	public DBDefine.CommonSoundInfo GetCommonSound()
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.m_CommonSoundInfo;
	}

	/// <summary>
	/// When the table field is null, this returns 1.0f, the same fallback as GetDamageBalance.
	/// </summary>
	public float GetBattleBalance( int LevelGap )
	{
		if( null == m_ClientBaseDB )
		{
			return 1.0f;
		}

		return m_ClientBaseDB.GetBalance( LevelGap );		
	}

	public string GetOneStorePID( string pid )
	{
		if( null == m_ClientBaseDB )
		{
			return string.Empty;
		}

		return m_ClientBaseDB.GetOneStorePID( pid );
	}

	public float GetDamageBalance( int LvGap )
	{
		if( null == m_ClientBaseDB )
		{
			return 1.0f;
		}

		return m_ClientBaseDB.GetDamageBalance( LvGap );
	}

	public DBDefine.BattleContinueInfo GetBattleContinueInfo( int Index )
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.GetBattleContinueInfo( Index );
	}

	public DBDefine.StatBalanceInfo GetStatBalanceInfo()
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.StatBalanceBonusLv;
	}

	public DBDefine.RateInfo GetRateInfo( int Index )
	{
		if( null == m_ClientBaseDB )
		{
			return null;
		}

		return m_ClientBaseDB.GetRateInfo( Index );
	}

	public int GetNextComboRateMin()
	{
		if( null == m_ClientBaseDB )
		{
			return 0;
		}

		return m_ClientBaseDB.iNextComboRateMin;
	}

	public int GetGuardCalcBase()
	{
		if( null == m_ClientBaseDB )
		{
			return 0;
		}

		return m_ClientBaseDB.iGuardCalcBase;
	}
	
	public float GetAccountDefaultComboSlotRate( int ComboSlot )
	{
		if( null == m_AccountDB )
		{
			return 0.0f;
		}
		
		return m_AccountDB.GetDefalutComboSlotRate( ComboSlot );
	}
	
	public DBDefine.CharacterInfo GetCharacterInfo(int Index)
	{
		if( null == m_CharacterDB )
		{
			return null;
		}
		
		return m_CharacterDB.GetInfo( Index );
	}

	/// <summary>
	/// The character select scene's lobby list: one entry per player type among the player
	/// characters (type = index / 10000 % 100, 1 Lexi, 2 Sherin), Count being its rows, the costume
	/// sets in index order.
	/// </summary>
	public System.Collections.Generic.List<TableDefine.CharacterSetTable> dicLobyList
	{
		get
		{
			// A new list is built on every read, so each access rescans every player row. Callers
			// should keep the result instead of reading the property in a loop.
			System.Collections.Generic.List<TableDefine.CharacterSetTable> listLoby = new System.Collections.Generic.List<TableDefine.CharacterSetTable>();
			System.Collections.Generic.List<DBDefine.CharacterInfo> listPlayer = GetPlayerList();
			if( null == listPlayer )
				return listLoby;

			foreach( DBDefine.CharacterInfo Info in listPlayer )
			{
				// For example, iIndex 1020003 gives 1020003 / 10000 = 102, and 102 % 100 = 2.
				int iType = ( Info.iIndex / 10000 ) % 100;
				// List.Find is a linear search over the entries gathered so far, so entries come
				// out in the order their type is first met.
				TableDefine.CharacterSetTable Set = listLoby.Find( x => x.Index == iType );
				if( null == Set )
				{
					// PlayerType is one less than the type, so type 1 maps to enum value 0. A type
					// of 0 would cast to -1.
					Set = new TableDefine.CharacterSetTable { Index = iType, PlayerType = (ObjectDefine.e_PlayerType)( iType - 1 ) };
					listLoby.Add( Set );
				}
				Set.Count++;
			}
			return listLoby;
		}
	}

	/// <summary>
	/// Code name of set SetNum of the lobby entry Index; empty past its last set.
	/// </summary>
	public string GetCharacterSet( int Index, int SetNum )
	{
		System.Collections.Generic.List<DBDefine.CharacterInfo> listPlayer = GetPlayerList();
		if( null == listPlayer )
			return string.Empty;

		foreach( DBDefine.CharacterInfo Info in listPlayer )
		{
			// The post-decrement compares SetNum before lowering it, and it only counts down on
			// rows of the requested type. For example, with SetNum 2 and matching rows A, B, C, A
			// leaves it at 1, B leaves it at 0, and C matches. A negative SetNum never matches.
			if( ( Info.iIndex / 10000 ) % 100 == Index && SetNum-- == 0 )
				return Info.CharCodename;
		}
		return string.Empty;
	}

	public System.Collections.Generic.List<DBDefine.CharacterInfo> GetPlayerList()
	{
		if( null == m_CharacterDB )
		{
			return null;
		}

		return m_CharacterDB.GetListPlayer();
	}

	public DBDefine.ComboLevelInfo GetComboLevelInfo( int Index )
	{
		if( null == m_ComboLevelDB )
		{
			return null;
		}
		
		return m_ComboLevelDB.GetInfo( Index );
	}

	/// <summary>
	/// Maps a character level onto a row at or past RepresentIndex. Levels 1 to 15 add the level
	/// directly. Higher levels wrap with % 15 and add 15, so the rows run from RepresentIndex+15 to
	/// RepresentIndex+29. For example, level 10 gives +10, level 20 gives 5+15 = +20, and level 30
	/// gives 0+15 = +15, the same row as level 15.
	/// </summary>
	public DBDefine.ComboLevelInfo GetComboLevelInfo( int CharacterLevel, int RepresentIndex )
	{
		int Index = 0;

		if( 15 >= CharacterLevel )
		{
			Index = RepresentIndex + CharacterLevel;
		}
		else
		{
			int NewLevel = CharacterLevel % 15;
			Index = RepresentIndex + NewLevel + 15;
		}

		return GetComboLevelInfo( Index );
	}

	public DBDefine.ComboBoxInfo GetComboBoxInfo( int Index )
	{
		if( null == m_ComboBoxDB )
		{
			return null;
		}
		
		return m_ComboBoxDB.GetInfo( Index );
	}

	public DBDefine.ComboTreeInfo GetComboTreeInfo( int Index )
	{
		if( null == m_ComboTreeDB )
		{
			return null;
		}
		
		return m_ComboTreeDB.GetInfo( Index );
	}
	
	public DBDefine.ActionInfo GetActionInfo(int Index)
	{
		if( null == m_ActionDB )
		{
			return null;
		}
		
		return m_ActionDB.GetInfo( Index );
	}
	
	public DBDefine.MovingInfo GetMoveInfo(int Index)
	{
		if( null == m_MoveListDB )
		{
			return null;
		}
		
		return m_MoveListDB.GetInfo( Index );
	}
	
	public DBDefine.MoveTargetStatusInfo GetMoveTargetStatusInfo(int Index)
	{
		if( null == m_MoveTargetStatusDB )
		{
			return null;
		}
		
		return m_MoveTargetStatusDB.GetInfo( Index );
	}
	
	public System.Collections.Generic.SortedDictionary<int, DBDefine.ComboBoxInfo> GetComboBoxAllInfo()
	{
		if( null == m_ComboBoxDB )
		{
			return null;
		}
		
		return m_ComboBoxDB.GetAllInfo();
	}

	public DBDefine.EffectInfo GetEffectInfo(int Index)
	{
		if( null == m_EffectDB )
		{
			return null;
		}
		
		return m_EffectDB.GetInfo( Index );
	}
	
	public DBDefine.CharacterExpInfo GetCharacterExpInfo(int Index)
	{
		if( null == m_CharacterExpDB )
		{
			return null;
		}
		
		return m_CharacterExpDB.GetInfo( Index );
	}

	public DBDefine.MobGoldVarInfo GetMobGoldInfo(int Index)
	{
		if( null == m_MobGoldVarDB )
		{
			return null;
		}
		
		return m_MobGoldVarDB.GetInfo( Index );
	}

	public DBDefine.CharStatsBasicInfo GetStatBasicInfo(int Index)
	{
		if( null == m_CharStaDB )
		{
			return null;
		}
		
		return m_CharStaDB.GetInfo( Index );
	}

	public DBDefine.StatsVarInfo GetStatsInfo( int Index )
	{
		if( null == m_CharStaDB )
		{
			return null;
		}

		return m_CharStaDB.GetStatsInfo( Index );
	}

	public DBDefine.DamageCalInfo GetDamageCalInfo(int Index)
	{
		if( null == m_DamageCalDB )
		{
			return null;
		}
		
		return m_DamageCalDB.GetInfo( Index );
	}

	public DBDefine.MapInfo GetMapInfo(int Index)
	{
		if( null == m_MapDB )
		{
			return null;
		}
		
		return m_MapDB.GetInfo( Index );
	}

	public DBDefine.MapInfo GetMapInfoByStageLevel( int StageLevel )
	{
		if( null == m_MapDB )
		{
			return null;
		}

		return m_MapDB.GetInfoByStageLevel( StageLevel );
	}

	public bool IsSceneBossStage( int StageLevel )
	{
		if( null == m_MapDB )
		{
			return false;
		}

		return m_MapDB.IsSceneBossStage( StageLevel );
	}

	public int GetMaxStageLevel()
	{
		if( null == m_MapDB )
		{
			return 0;
		}

		return m_MapDB.GetMaxStageLevel();
	}

	public DBDefine.MobSpwanInfo GetMobSpawnInfo(int Index)
	{
		if( null == m_MobSpawndDB )
		{
			return null;
		}
		
		return m_MobSpawndDB.GetInfo( Index );
	}

	public void InitComboTreeInfo( ComboTreeDefine.ComboTreeCharacter CharComboTree, int CharacterType )
	{
		if( null == m_ComboTreeDB )
		{
			return;		
		}

		m_ComboTreeDB.InitComboTreeInfo( CharComboTree, CharacterType );
	}
	
	/// <summary>
	/// This reads the filter table's list directly, so any changes the caller makes to it change
	/// the shared filter list.
	/// </summary>
	public System.Collections.Generic.List<string> GetFilterString()
	{
		return m_FilterDB.m_FillterList;
	}
	
	public string GetStringInfo(int Index)
	{
		if( null == m_StringDB )
		{
			return null;
		}
		
		return m_StringDB.GetStringInfo( Index );
	}
	
	public string GetStringInfo( string strIndex )
	{
		if( null == m_StringDB )
		{
			return null;
		}
		
		return m_StringDB.GetStringInfo( strIndex );
	}
	
	public DBDefine.CommonItemInfo GetItemInfo(int Index)
	{
		if( null == m_ItemDB )
		{
			return null;
		}
		
		return m_ItemDB.GetInfo( Index );
	}

	public DBDefine.MiscItemInfo GetMiscItemInfo( int Index )
	{
		if( null == m_ItemDB )
		{
			return null;
		}
		
		return m_ItemDB.GetMiscInfo( Index );
	}

	public DBDefine.ItemVarInfo GetItemVarInfo(int Index)
	{
		if( null == m_ItemVarDB )
		{
			return null;
		}
		
		return m_ItemVarDB.GetInfo( Index );
	}

	/// <summary>
	/// Because lstShopItem is an out parameter, it must be assigned on every path, so it is set to
	/// null when the shop table field is null.
	/// </summary>
	public void GetShopItemInfo( int iKind, int iType, out System.Collections.Generic.List<DBDefine.ShopItemInfo> lstShopItem )
	{
		if( null == m_ShopDB )
		{
			lstShopItem = null;
			return;
		}

		m_ShopDB.GetInfo( iKind, iType, out lstShopItem );
	}

	/// <summary>
	/// This overload fills a list the caller supplies, and it leaves that list untouched when the
	/// shop table field is null.
	/// </summary>
	public void GetShopItemInfo( int iKind, System.Collections.Generic.List<DBDefine.ShopItemInfo> lstShopItem )
	{
		if( null == m_ShopDB )
		{
			return;
		}
		
		m_ShopDB.GetInfo( iKind, lstShopItem );
	}

	public DBDefine.CutsceneInfo GetCutSceneInfo( int Index )
	{
		if( null == m_CutSceneDB )
		{
			return null;
		}

		return m_CutSceneDB.GetInfo( Index );
	}

	public System.Collections.Generic.SortedDictionary<int, DBDefine.CutsceneInfo> GetCutSceneAllInfo()
	{
		if( null == m_CutSceneDB )
		{
			return null;
		}

		return m_CutSceneDB.GetAllInfo();
	}

	public DBDefine.PvpInfo GetPvpInfo()
	{
		if( null == m_PvpDB )
		{
			return null;
		}

		return m_PvpDB.DBInfo;
	}

	public DBDefine.PvpTierInfo GetPvpTierInfo( PvpDefine.e_LeagueType Type )
	{
		if( null == m_PvpDB )
		{
			return null;
		}

		return m_PvpDB.GetTierInfo( Type );
	}

	public DBDefine.BuffInfo GetBuffInfo( int Index )
	{
		if( null == m_BuffDB )
		{
			return null;
		}

		return m_BuffDB.GetInfo( Index );
	}

	/// <summary>
	/// Unlike its neighbours, this reads m_BuffDB without a null check and returns whatever
	/// GetPassiveInfo gives.
	/// </summary>
	public System.Collections.Generic.SortedDictionary<int, DBDefine.PassiveBuffInfo> GetPassiveInfo()
	{
		return m_BuffDB.GetPassiveInfo();
	}

	public DBDefine.BuffOptionInfo GetBuffOption( int Index )
	{
		if( null == m_SetOptionDB )
		{
			return null;
		}

		return m_SetOptionDB.GetBuffOption( Index );
	}

	public DBDefine.SetOptionInfo GetSetOption( int Index )
	{
		if( null == m_SetOptionDB )
		{
			return null;
		}

		return m_SetOptionDB.GetSetOption( Index );
	}

	public DBDefine.ItemOptionInfo GetItemOption( int Index )
	{
		if( null == m_SetOptionDB )
		{
			return null;
		}

		return m_SetOptionDB.GetItemOption( Index );
	}

	public DBDefine.SlotBoxGoldInfo GetSlotBoxGoldInfo( int ComboRate )
	{
		if( null == m_SlotBoxGoldDB )
		{
			return null;
		}

		return m_SlotBoxGoldDB.GetSlotBoxGoldInfo( ComboRate );
	}

	/// <summary>
	/// Returns 0 gold when the slot box table field is null. Otherwise the table resolves the
	/// amount from the combo rate, slot index and the PvP flag.
	/// </summary>
	public int GetSlotBoxGold( int ComboRate, int ixSlot, bool IsPvp )
	{
		if( null == m_SlotBoxGoldDB )
		{
			return 0;
		}

		return m_SlotBoxGoldDB.GetSlotBoxGold( ComboRate, ixSlot, IsPvp );
	}

	public DBDefine.AchievementInfo GetAchievementInfo( int Index )
	{
		if( null == m_AchievementDB )
		{
			return null;
		}

		return m_AchievementDB.GetInfo( Index );
	}
}
