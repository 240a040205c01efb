/*
 * Lays out a battle map's fifteen stage slots and chooses which one is played. Awake reads the
 * player, enemy, light and wall markers under the Info child into fixed arrays. It also hides the
 * stage meshes that StageInfo links to and loads the map's table row from SceneLoadingManager.
 * CalStageId then sets m_CurStageId, and later calls index by it: IsActivePos shows that slot's
 * markers and mesh, the wall queries pick its wall pair, and GetPlayerPos and GetEnemyPos return
 * its markers. SetSpawnMonster turns the account's stage level into a monster table id and level.
 */
using UnityEngine;
using System.Collections.Generic;
using DBDefine;

public class BattleMap : MonoBehaviour
{
    private GameObject thisGameObject;
    private Transform thisTransform;

    /// <summary>
    /// Parent of the Wall_N markers; WallOnOff toggles it as a whole.
    /// </summary>
    private Transform m_Wall;

    /// <summary>
    /// Row for the current map, taken from SceneLoadingManager in Awake. Stage groups, move chance,
    /// spawn table index and BGM names all come from it.
    /// </summary>
    private MapInfo m_MapInfo;
    private MobSpwanInfo m_MobSpawnInfo;

    /// <summary>
    /// Index of the last stage group. Awake sets it to the first group among the first four whose
    /// max map id is 13; it stays 0 if none matches.
    /// </summary>
    private int m_MaxStageGroup;
    /// <summary>
    /// Group that CalStageId currently picks stages from. It starts at 0 and wraps over
    /// 0..m_MaxStageGroup.
    /// </summary>
    private int m_CurStageGroup;

    /// <summary>
    /// Indexed by stage id 0..14 and filled from PlayerPosN and EnemyPosN; markers the map lacks
    /// stay null.
    /// </summary>
    private Transform[] m_PlayerPos = new Transform[15];
    private Transform[] m_EnemyPos = new Transform[15];
    /// <summary>
    /// Two walls per stage, at index stage*2 and stage*2+1. m_fWallRealPos holds the x of each
    /// wall's inner face.
    /// </summary>
    private Transform[] m_WallPos = new Transform[30];
    private float[] m_fWallRealPos = new float[30];

    /// <summary>
    /// -1 until the first CalStageId call, which then starts from stage 0.
    /// </summary>
    private int m_CurStageId = -1;
    /// <summary>
    /// Stages played in a row in the current group; each one raises the chance of moving to another
    /// group.
    /// </summary>
    private int m_StageGroupPlayCount = 1;

    private Transform[] m_DynamicLight = new Transform[15];

    /// <summary>
    /// Stage meshes keyed by StageInfo.Link_Mesh_Name. Awake hides each one until IsActivePos shows
    /// it.
    /// </summary>
    private Dictionary<string, GameObject> m_dicMesh = new Dictionary<string, GameObject>();

    /// <summary>
    /// Maps a base spawn id to the variation block that failed there; later picks for that id are
    /// capped by it.
    /// </summary>
    private Dictionary<int, int> m_dicMobMaxVariation = new Dictionary<int, int>();

    public DBDefine.CharacterInfo SpawnMonsterDB { get; private set; }
    public int SpawnMonsterLevel { get; private set; }

    /// <summary>
    /// Starts true, so the SetBgmPlay(false) call in Awake gets past the early return and the slow
    /// track plays.
    /// </summary>
    private bool m_IsBGMFast = true;

    /// <summary>
    /// Returns an empty string when Awake found no map row, else the localized map title.
    /// </summary>
    public string GetMapTitleName()
    {
        if (m_MapInfo == null)
            return string.Empty;

        return Helper.GetUIString(m_MapInfo.strMapTitleName);
    }

    void Awake()
    {
        thisGameObject = gameObject;
        thisTransform = transform;

        Helper.SetShaderReset(thisGameObject);

        // Every marker lives under Info. Without it nothing else is set up, including the map row.
        Transform tr_Info = thisTransform.FindChild("Info");

        if(tr_Info == null)
        {
            Debug.LogError("Map 정보에서 Info정보를 찾을 수없습니다.");
            return;
        }

        // Distinct mesh names from the StageInfo of each player marker, so several stages can
        // share one mesh.
        List<string> iMeshIndex = new List<string>();

        for (int i = 0; i < 15; ++i)
        {
            string _iIndex = i.ToString();
            string _strPlayerPos = Helper.GetAppendString("PlayerPos{0}", _iIndex);
            string _strEnemyPos = Helper.GetAppendString("EnemyPos{0}", _iIndex);

            m_PlayerPos[i] = tr_Info.FindChild(_strPlayerPos);

            if(m_PlayerPos[i] != null)
            {
                // A stage's light sits under its player marker and starts off; IsActivePos turns
                // on only the current one.
                m_DynamicLight[i] = m_PlayerPos[i].FindChild("Light");
                if (m_DynamicLight[i] != null)
                    m_DynamicLight[i].gameObject.SetActive(false);
                
                StageInfo _cStageInfo = m_PlayerPos[i].GetComponent<StageInfo>();
                if (_cStageInfo != null && !iMeshIndex.Contains(_cStageInfo.Link_Mesh_Name))
                    iMeshIndex.Add(_cStageInfo.Link_Mesh_Name);
            }
            
            m_EnemyPos[i] = tr_Info.FindChild(_strEnemyPos);
        }

        m_Wall = tr_Info.FindChild("StageWall");

        for (int i = 0; i < 30; ++i)
        {
            string _strWallPos = Helper.GetAppendString("Wall_{0}", i.ToString());
            // Missing wall markers are skipped, and their real position stays 0.
            m_WallPos[i] = m_Wall.FindChild(_strWallPos);
            if (m_WallPos[i] == null)
                continue;

            // The edge kept is the face toward the stage. Example: Wall_4 (left) at x=-10 with depth 2
            // gives -9; Wall_5 (right) at x=10 with depth 2 gives 9.
            bool _IsRight = i % 2 == 0;
            if (_IsRight)
                m_fWallRealPos[i] = m_WallPos[i].position.x + m_WallPos[i].lossyScale.z * 0.5f;
            else
                m_fWallRealPos[i] = m_WallPos[i].position.x - m_WallPos[i].lossyScale.z * 0.5f;
        }

        // Meshes are looked up only when some player marker names one. Each one found is stored
        // once and hidden.
        if (iMeshIndex.Count > 0)
        {
            tr_Info = thisTransform.FindChild("Stage");

            if (tr_Info == null)
            {
                Debug.LogError("Map 정보에서 Stage정보를 찾을 수없습니다.");
                return;
            }

            Transform _trMesh = tr_Info.FindChild("Mesh");

            if (_trMesh != null)
            {
                foreach (var index in iMeshIndex)
                {
                    Transform _tr = _trMesh.FindChild(index);
                    if (_tr != null && !m_dicMesh.ContainsKey(index))
                    {
                        m_dicMesh.Add(index, _tr.gameObject);
                        _tr.gameObject.SetActive(false);
                    }
                }
            }
        }

        // Read last in Awake, so an early return above leaves it null, and GetMapTitleName then
        // gives an empty string.
        m_MapInfo = Singleton<SceneLoadingManager>.Instance.BattleMapInfo;

        if (m_MapInfo != null)
        {
            SetBgmPlay(false);

            for (int i = 0; i < 4; ++i)
            {
                if(m_MapInfo.iStageGroupMaxMapId[i] == 13)
                {
                    m_MaxStageGroup = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing in PvP scenes or when Awake found no StageWall.
    /// </summary>
    public void WallOnOff(bool IsOn)
    {
        if (Singleton<SceneLoadingManager>.Instance.CurrentSceneType == GameDefine.e_SceneType.Pvp)
            return;

        if (m_Wall == null)
            return;

        m_Wall.gameObject.SetActive(IsOn);
    }

    public bool GetIsWallOn()
    {
        return m_Wall.gameObject.activeSelf;
    }

    /// <summary>
    /// Both position getters index with m_CurStageId, so CalStageId must run first.
    /// </summary>
    public Transform GetPlayerPos()
    {
        return m_PlayerPos[m_CurStageId];
    }

    public Transform GetEnemyPos()
    {
        return m_EnemyPos[m_CurStageId];
    }

    /// <summary>
    /// Gives the gap between an object and the wall behind it on the current stage, less twice the
    /// object's radius. Example: a wall face at -9 and an object at x=-3 with radius 0.5 give 6 - 1
    /// = 5. Returns false with 0 when that wall marker is missing.
    /// </summary>
    public bool GetBackWallDistance(BattleObject Origin, out float fDistance)
    {
        fDistance = 0.0f;
        
        // Picks the wall behind the object on this stage: facing +x, the even (left) wall,
        // otherwise the odd (right) one.
        int index = m_CurStageId * 2;
        if (Origin.transform.forward.x < 0.0f)
            index += 1;

        if (m_WallPos[index] == null)
            return false;

        fDistance = Mathf.Abs(m_fWallRealPos[index] - Origin.transform.position.x);
        fDistance -= Origin.thisRadius * 2.0f;        

        return true;
    }

    /// <summary>
    /// Returns false when no stage is picked yet (-1) or the id is out of range. Otherwise it gives
    /// the stored x, which is 0 for a missing marker.
    /// </summary>
    public bool GetCurrentWallRealPos(bool IsRight, out float Pos)
    {
        Pos = 0.0f;

        if (m_CurStageId < 0 || m_CurStageId >= 15)
            return false;

        // The same pairing as GetBackWallDistance: the even wall is the left one, IsRight selects the odd one.
        int _iIndex = m_CurStageId * 2;
        if (IsRight)
            _iIndex += 1;

        Pos = m_fWallRealPos[_iIndex];        

        return true;
    }

    /// <summary>
    /// Shows the current stage's markers and light and hides those of the other fourteen slots.
    /// </summary>
    public void IsActivePos()
    {
        for (int i = 0; i < 15; ++i)
        {
            if(i == m_CurStageId)
            {
                m_PlayerPos[i].gameObject.SetActive(true);
                m_EnemyPos[i].gameObject.SetActive(true);
                if (m_DynamicLight[i] != null)
                    m_DynamicLight[i].gameObject.SetActive(true);
            }
            else
            {
                m_PlayerPos[i].gameObject.SetActive(false);
                m_EnemyPos[i].gameObject.SetActive(false);
                if (m_DynamicLight[i] != null)
                    m_DynamicLight[i].gameObject.SetActive(false);
            }
        }

        // When the current player marker has a StageInfo, every stored mesh is hidden first, so
        // only the linked one ends up visible.
        StageInfo _cStageInfo = m_PlayerPos[m_CurStageId].GetComponent<StageInfo>();

        if(_cStageInfo != null)
        {
            foreach (var _pair in m_dicMesh)
            {
                _pair.Value.SetActive(false);
            }

            m_dicMesh[_cStageInfo.Link_Mesh_Name].gameObject.SetActive(true);
        }        
    }

    /// <summary>
    /// Picks the next stage id. PvP always uses 0 and a boss stage level uses 14; neither touches
    /// the group or the play count. The first call after load starts at stage 0 in group 0.
    /// </summary>
    public void CalStageId(GameDefine.e_SceneType SceneType)
    {
        if(SceneType == GameDefine.e_SceneType.Pvp)
        {
            m_CurStageId = 0;            
            return;
        }

        int iCurStageLevel = 0;

        if (SceneType == GameDefine.e_SceneType.Battle)
            iCurStageLevel = Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel;
        else if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
            iCurStageLevel = Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel;

        if (Singleton<TableManager>.Instance.IsSceneBossStage(iCurStageLevel))
        {
            m_CurStageId = 14;
            return;
        }

        if(m_CurStageId == -1)
        {
            m_StageGroupPlayCount = 1;
            m_CurStageId = 0;
            return;
        }

        // The chance to leave the group grows with each stage played in it. Example: iMoveChance
        // 10 after 3 stages gives 30, and Random.Range(0, 100) yields 0..99, so about a 30% chance
        // to move.
        int checkValue = m_StageGroupPlayCount * m_MapInfo.iMoveChance;

        if (checkValue > Random.Range(0, 100))
        {
            m_StageGroupPlayCount = 1;

            // On a move: 70% next group, 15% previous group, 15% two groups ahead.
            int rand = Random.Range(0, 100);

            if(rand < 70)
            {
                m_CurStageGroup++;
            }
            else if(rand < 85)
            {
                m_CurStageGroup--;
            }
            else
            {
                m_CurStageGroup += 2;
            }

            // Wraps around the m_MaxStageGroup + 1 groups. Example: with max 2, group 2 + 2 = 4
            // becomes 1, and 0 - 1 = -1 becomes 2.
            if(m_CurStageGroup < 0)
                m_CurStageGroup += (m_MaxStageGroup + 1);
            else if (m_CurStageGroup > m_MaxStageGroup)
                m_CurStageGroup -= (m_MaxStageGroup + 1);

            // Entering a group starts at its first stage: 0 for group 0, else one past the
            // previous group's max id.
            if (m_CurStageGroup == 0)
            {
                m_CurStageId = 0;
            }
            else if (m_CurStageGroup > 0)
            {
                int iPrevGroup = m_MapInfo.iStageGroupMaxMapId[m_CurStageGroup - 1];
                m_CurStageId = iPrevGroup + 1;
            }
        }
        else
        {
            // On a stay, a random stage is picked inside the group's range. Integer Random.Range
            // excludes its max, hence iEndMapId + 1.
            m_StageGroupPlayCount++;

            int iStartMapId = 0;
            int iTargetMap = 0;

            int iEndMapId = m_MapInfo.iStageGroupMaxMapId[m_CurStageGroup];

            if (m_CurStageGroup == 0)
            {
                iTargetMap = Random.Range(iStartMapId, iEndMapId + 1);
            }
            else if(m_CurStageGroup > 0)
            {
                int iPrevGroup = m_MapInfo.iStageGroupMaxMapId[m_CurStageGroup-1];
                iStartMapId = iPrevGroup + 1;
                iTargetMap = Random.Range(iPrevGroup+1, iEndMapId + 1);
            }

            // Avoids replaying the same stage by stepping to the next one and wrapping to the
            // group start. Example: range 5..9 with current 9 gives 10, which wraps to 5.
            if(iTargetMap == m_CurStageId)
            {
                iTargetMap++;

                if (iTargetMap > iEndMapId)
                    iTargetMap = iStartMapId;
            }

            m_CurStageId = iTargetMap;
        }
    }

    /// <summary>
    /// Builds a monster table id from the stage level, sets SpawnMonsterDB and SpawnMonsterLevel,
    /// and returns the monster grade. Returns Max and leaves both properties unchanged when the
    /// spawn row or the current character is missing. Hard-core mode reads the spawn row 1000 above
    /// the normal one.
    /// </summary>
    public ObjectDefine.e_MonsterLevel SetSpawnMonster(GameDefine.e_SceneType SceneType)
    {
        int _SpawnTableId = m_MapInfo.iMobSpawnIndex;
        if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
            _SpawnTableId += 1000;

        m_MobSpawnInfo = Singleton<TableManager>.Instance.GetMobSpawnInfo(_SpawnTableId);
        if (m_MobSpawnInfo == null)
            return ObjectDefine.e_MonsterLevel.Max;

        if (Singleton<MyCharacter>.Instance.CurrentCharInfo == null)
            return ObjectDefine.e_MonsterLevel.Max;

        int _CurrentStageLevel = 0;
        if (SceneType == GameDefine.e_SceneType.Battle)
            _CurrentStageLevel = Singleton<MyAccount>.Instance.BattleNormalInfo.CurLevel;
        else if (SceneType == GameDefine.e_SceneType.Battle_HardCore)
            _CurrentStageLevel = Singleton<MyAccount>.Instance.BattleHardInfo.CurLevel;

        // A grade spawns when the level is an exact multiple of its interval, because only then
        // does (L-1)/N differ from L/N. Example: interval 10 at level 20 gives 19/10 = 1 and 20/10
        // = 2. Each check value rounds the count down to whole cycles.
        int _iLastSpawnSceneBoss = (_CurrentStageLevel - 1) / m_MobSpawnInfo.iSceneBossSpawnLevel;
        int _iSpawnSceneBoss = _CurrentStageLevel / m_MobSpawnInfo.iSceneBossSpawnLevel;
        int _iSpawnSceneCheckValue = (_CurrentStageLevel / (m_MobSpawnInfo.iSceneBossSpawnLevel * m_MobSpawnInfo.iCycleSceneCount)) * m_MobSpawnInfo.iCycleSceneCount;

        int _iLastSpawnBoss = (_CurrentStageLevel - 1) / m_MobSpawnInfo.iBossSpawnLevel;
        int _iSpawnBoss = _CurrentStageLevel / m_MobSpawnInfo.iBossSpawnLevel;
        int _iSpawnBossCheckValue = (_CurrentStageLevel / (m_MobSpawnInfo.iBossSpawnLevel * m_MobSpawnInfo.iCycleBossCount)) * m_MobSpawnInfo.iCycleBossCount;

        int _iLastSpawnMiddleBoss = (_CurrentStageLevel - 1) / m_MobSpawnInfo.iMiddleBosSwpawnLevel;
        int _iSpawnMiddleBoss = _CurrentStageLevel / m_MobSpawnInfo.iMiddleBosSwpawnLevel;
        int _iSpawnMiddleBossCheckValue = (_CurrentStageLevel / (m_MobSpawnInfo.iMiddleBosSwpawnLevel * m_MobSpawnInfo.iCycleMiddleBossCount)) * m_MobSpawnInfo.iCycleMiddleBossCount;
        ObjectDefine.e_MonsterLevel _SpawnLevel = ObjectDefine.e_MonsterLevel.Normal;

        int _AddLevel = 0;
        // Scene boss wins over boss, which wins over middle boss; otherwise the grade is Normal
        // with no extra level.
        if (_iLastSpawnSceneBoss != _iSpawnSceneBoss)
        {
            _SpawnLevel = ObjectDefine.e_MonsterLevel.SceneBoss;
            _AddLevel = m_MobSpawnInfo.iAddLevelSceneBoss;
        }
        else if (_iLastSpawnBoss != _iSpawnBoss)
        {
            _SpawnLevel = ObjectDefine.e_MonsterLevel.Boss;
            _AddLevel = m_MobSpawnInfo.iAddLevelBoss;
        }
        else if (_iLastSpawnMiddleBoss != _iSpawnMiddleBoss)
        {
            _SpawnLevel = ObjectDefine.e_MonsterLevel.MiddleBoss;
            _AddLevel = m_MobSpawnInfo.iAddLevelMiddleBoss;
        }

        // Each count minus its check value equals that count modulo its cycle, so these id digits
        // repeat every cycle. Example: interval 10, cycle 3, level 70: 7 - (70/30)*3 = 7 - 6 = 1.
        int _iSpawnId =
            120000000
            + ((int)_SpawnLevel * 1000000)
            + (_iSpawnSceneBoss * 100000)
            - (_iSpawnSceneCheckValue * 100000)
            + (_iSpawnBoss * 10000)
            - (_iSpawnBossCheckValue * 10000)
            + (_iSpawnMiddleBoss * 100)
            - (_iSpawnMiddleBossCheckValue * 100);

        // The raw middle boss count, not its cycled digit, picks the variation block. Once a cap
        // is cached for this base id, the cap is subtracted until the count no longer exceeds it.
        // Example: cap 4 and count 10 give 10, 6, 2.
        int _iSelectTableMaxVariation = _iSpawnMiddleBoss;
        int _iMaxVariation = 0;
        if (m_dicMobMaxVariation.TryGetValue(_iSpawnId, out _iMaxVariation))
        {
            while (_iMaxVariation > 0 && _iSelectTableMaxVariation > _iMaxVariation)
            {
                _iSelectTableMaxVariation -= _iMaxVariation;
                if (_iSelectTableMaxVariation < 0)
                    _iSelectTableMaxVariation = 0;
            }
        }

        // Start of the chosen block plus a random offset below iMosterVariation.
        int _iRandVariation = _iSelectTableMaxVariation * m_MobSpawnInfo.iMosterVariation + Random.Range(0, m_MobSpawnInfo.iMosterVariation);
        _iSpawnId += _iRandVariation;

        SpawnMonsterDB = Singleton<TableManager>.Instance.GetCharacterInfo(_iSpawnId);
        // When that id has no row, the code falls back to the base id and caches the block index
        // it tried as that id's cap, only on the first failure.
        if(SpawnMonsterDB == null)
        {
            _iSpawnId -= _iRandVariation;
            if (!m_dicMobMaxVariation.ContainsKey(_iSpawnId))
            {
                m_dicMobMaxVariation.Add(_iSpawnId, _iSelectTableMaxVariation);
            }
            SpawnMonsterDB = Singleton<TableManager>.Instance.GetCharacterInfo(_iSpawnId);
        }

        // The level rises by one per iStageInterval stages and by iAddLevelMonster per middle boss
        // interval passed, on top of the default level and the grade bonus.
        SpawnMonsterLevel = _CurrentStageLevel / m_MobSpawnInfo.iStageInterval + m_MobSpawnInfo.iMonsterDefalutLevel + _AddLevel
            + (_CurrentStageLevel / m_MobSpawnInfo.iMiddleBosSwpawnLevel) * m_MobSpawnInfo.iAddLevelMonster;
        return _SpawnLevel;
    }

    /// <summary>
    /// Switches the BGM only when the speed flag changes, so repeated calls don't restart the
    /// track.
    /// </summary>
    public void SetBgmPlay(bool IsFast)
    {
        if (m_IsBGMFast == IsFast)
            return;

        m_IsBGMFast = IsFast;

        if (m_IsBGMFast)
            Singleton<SoundManager>.Instance.PlayBgm(m_MapInfo.strBGMFast);
        else
            Singleton<SoundManager>.Instance.PlayBgm(m_MapInfo.strBGMSlow);
    }
}
