/*
 * Pools GameObject copies of prefabs in five separate groups: effects, characters, etc, stage and
 * GUI. Each group has a map from a prefab to its idle copies and a map from each handed-out copy
 * back to its prefab. Spawn takes an idle copy or instantiates one, activates it under the
 * caller's parent and records it as spawned. Recycle deactivates the copy, moves it under its
 * group's holder object and returns it to the prefab's idle list. The clear and destroy paths
 * first recycle spawned copies and then destroy idle ones, and a filter flag lets the GUI group
 * survive filtered clears.
 */
using UnityEngine;
using System.Collections.Generic;


//오브젝트 사용에 필요한 부분을 관리해준다.
//단순 pool을 사용해 왠만한 부분은 해결이 가능하다.
public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
    /// <summary>
    /// The maps are created here rather than in Init, so that the Release at the start of Init can
    /// already clear them on the first run.
    /// </summary>
    public ObjectPoolManager()
    {
        m_dicEffectPool = new Dictionary<GameObject, List<GameObject>>();
        m_dicEffectSpawned = new Dictionary<GameObject, GameObject>();

        m_dicCharacterPool = new Dictionary<GameObject, List<GameObject>>();
        m_dicCharacterSpawned = new Dictionary<GameObject, GameObject>();

        m_dicEtcPool = new Dictionary<GameObject, List<GameObject>>();
        m_dicEtcSpawned = new Dictionary<GameObject, GameObject>();

        m_dicStagePool = new Dictionary<GameObject, List<GameObject>>();
        m_dicStageSpawned = new Dictionary<GameObject, GameObject>();

        m_dicGUIPool = new Dictionary<GameObject, List<GameObject>>();
        m_dicGUISpawned = new Dictionary<GameObject, GameObject>();
    }

    /// <summary>
    /// Shared scratch list. The recycle loops copy keys into it first, because Recycle removes
    /// entries from the spawned map, and a Dictionary changed while being enumerated throws
    /// InvalidOperationException. Being static, it is overwritten by each call.
    /// </summary>
    static List<GameObject> tempList = new List<GameObject>();
    /// <summary>
    /// Init calls this for GUI, the only type whose flag the clear and destroy paths read.
    /// </summary>
    void DontRelease(ObjectDefine.e_ObjectPoolType PoolType, bool bDontRelease = true)
    {
        // Indexed by the pool type's integer value; the array has one slot per pool type (Max).
        m_DontRecycle[(int)PoolType] = bDontRelease;
    }
        
    public override void Init()
    {
        // Release clears without the filter, so anything pooled by an earlier Init is discarded
        // first, GUI copies included.
        Release();
        base.Init();
        this.thisGameObject.name = "ObjectPoolManager";
        DontDestroyOnLoad(this.thisGameObject);

        // One holder object per pool group is placed under this manager, and SetObjectParent moves
        // idle copies under the matching one.
        GameObject goEffectManager = new GameObject("Effects");
        if (goEffectManager != null)
        {
            m_transformEffects = goEffectManager.transform;
            m_transformEffects.parent = thisTransform;
        }

        GameObject goCharacterManager = new GameObject("Character");
        if (goCharacterManager != null)
        {
            m_transformCharacter = goCharacterManager.transform;
            m_transformCharacter.parent = thisTransform;
        }

        GameObject goEtcManager = new GameObject("Etc");
        if (goEtcManager != null)
        {
            m_transformEtc = goEtcManager.transform;
            m_transformEtc.parent = thisTransform;
        }

        GameObject goMapManager = new GameObject("Stage");
        if (goMapManager != null)
        {
            m_transformStage = goMapManager.transform;
            m_transformStage.parent = thisTransform;
        }

        GameObject goGUIManager = new GameObject("GUI");
        if (goGUIManager != null)
        {
            m_transformGUI = goGUIManager.transform;
            m_transformGUI.parent = thisTransform;
        }

        // From here on, filtered clears leave the GUI pools and spawned GUI objects untouched.
        DontRelease(ObjectDefine.e_ObjectPoolType.GUI, true);
    }

    public override void Release()
    {
        // Unfiltered, so every group, GUI included, is recycled, destroyed and forgotten.
        ClearPool(false);
    }

    /// <summary>
    /// Order matters here. DestroyAll first returns spawned copies to their lists and destroys
    /// every idle copy, and only then are the maps emptied; emptying them first would lose track of
    /// live objects. Templates from CreatePrefab are destroyed whatever the filter says. With the
    /// default filter and the GUI flag that Init sets, the GUI maps survive.
    /// </summary>
    public void ClearPool(bool bUseFilter = true)
    {
        DestroyAll(null, bUseFilter);

        tempList.Clear();

        foreach (GameObject Prefab in m_dicPrefab.Values)
            if (Prefab != null) GameObject.Destroy(Prefab);
        m_dicPrefab.Clear();

        m_dicEffectPool.Clear();
        m_dicEffectSpawned.Clear();

        m_dicCharacterPool.Clear();
        m_dicCharacterSpawned.Clear();

        m_dicEtcPool.Clear();
        m_dicEtcSpawned.Clear();

        m_dicStagePool.Clear();
        m_dicStageSpawned.Clear();

        if (bUseFilter == false || m_DontRecycle[(int)ObjectDefine.e_ObjectPoolType.GUI] == false)
        {
            m_dicGUIPool.Clear();
            m_dicGUISpawned.Clear();
        }
    }

    /// <summary>
    /// A null prefab means every prefab in every group; otherwise only copies of the given prefab
    /// are handled.
    /// </summary>
    public void DestroyAll(GameObject prefab = null, bool bUseFilter = false)
    {
        RecycleAll(prefab, bUseFilter);
        DestroyPooled(prefab, bUseFilter);
    }

    /// <summary>
    /// Searches the groups in the order Effect, Character, Etc, Stage, GUI for spawned copies of
    /// Prefab. If any effect copy matched, it returns before the other groups are searched;
    /// otherwise each remaining group is searched in turn. GUI is searched only when unfiltered or
    /// when GUI is not flagged.
    /// </summary>
    public void RecycleAll(GameObject Prefab, bool bUseFilter = false)
    {
        if (Prefab == null)
        {
            RecycleAll(bUseFilter);
            return;
        }

        tempList.Clear();

        //Effects
        foreach (KeyValuePair<GameObject, GameObject> tempPair in m_dicEffectSpawned)
        {
            if (tempPair.Value == Prefab)
            {
                tempList.Add(tempPair.Key);
            }
        }
        for (int i = 0; i < tempList.Count; ++i )
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Effect, tempList[i]);
        }

        if (tempList.Count > 0)
        {
            return;
        }

        tempList.Clear();

        //Character
        foreach (KeyValuePair<GameObject, GameObject> tempPair in m_dicCharacterSpawned)
        {
            if (tempPair.Value == Prefab)
            {
                tempList.Add(tempPair.Key);
            }
        }
        for (int i = 0; i < tempList.Count; ++i )
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Character, tempList[i]);
        }

        tempList.Clear();

        //Etc
        foreach (KeyValuePair<GameObject, GameObject> tempPair in m_dicEtcSpawned)
        {
            if (tempPair.Value == Prefab)
            {
                tempList.Add(tempPair.Key);
            }
        }
        for (int i = 0; i < tempList.Count; ++i)
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Etc, tempList[i]);
        }

        tempList.Clear();

        //Map
        foreach (KeyValuePair<GameObject, GameObject> tempPair in m_dicStageSpawned)
        {
            if (tempPair.Value == Prefab)
            {
                tempList.Add(tempPair.Key);
            }
        }
        for (int i = 0; i < tempList.Count; ++i)
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Stage, tempList[i]);
        }

        if (bUseFilter == false || m_DontRecycle[(int)ObjectDefine.e_ObjectPoolType.GUI] == false)
        {
            tempList.Clear();

            //GUI
            foreach (KeyValuePair<GameObject, GameObject> tempPair in m_dicGUISpawned)
            {
                if (tempPair.Value == Prefab)
                {
                    tempList.Add(tempPair.Key);
                }
            }
            for (int i = 0; i < tempList.Count; ++i)
            {
                Recycle(ObjectDefine.e_ObjectPoolType.GUI, tempList[i]);
            }

            if (tempList.Count > 0)
            {
                return;
            }
        }
    }


    /// <summary>
    /// Recycles every spawned copy in every group. Each group's keys are copied into tempList first
    /// so that Recycle can remove them from the map being read.
    /// </summary>
    public void RecycleAll(bool bUseFilter = false)
    {
        tempList.Clear();

        tempList.AddRange(m_dicEffectSpawned.Keys);
        for (int i = 0; i < tempList.Count; ++i)
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Effect, tempList[i]);
        }

        tempList.Clear();
        tempList.AddRange(m_dicCharacterSpawned.Keys);
        for (int i = 0; i < tempList.Count; ++i)
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Character, tempList[i]);
        }

        tempList.Clear();
        tempList.AddRange(m_dicEtcSpawned.Keys);
        for (int i = 0; i < tempList.Count; ++i)
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Etc, tempList[i]);
        }

        tempList.Clear();
        tempList.AddRange(m_dicStageSpawned.Keys);
        for (int i = 0; i < tempList.Count; ++i)
        {
            Recycle(ObjectDefine.e_ObjectPoolType.Stage, tempList[i]);
        }

        if (bUseFilter == false || m_DontRecycle[(int)ObjectDefine.e_ObjectPoolType.GUI] == false)
        {
            tempList.AddRange(m_dicGUISpawned.Keys);
            for (int i = 0; i < tempList.Count; ++i)
            {
                Recycle(ObjectDefine.e_ObjectPoolType.GUI, tempList[i]);
            }
        }
    }

    /// <summary>
    /// Destroys the idle copies of one prefab, in the first group whose list for it is not empty,
    /// checked in the order Effect, Character, Etc, Stage, GUI, and stops there. That list stays in
    /// its map, empty. Spawned copies are not touched, which is why DestroyAll recycles them first.
    /// A null prefab hands over to DestroyPooledAll.
    /// </summary>
    public void DestroyPooled(GameObject Prefab, bool bUseFilter = false)
    {
        if (Prefab == null)
        {
            DestroyPooledAll(bUseFilter);
            return;
        }

        List<GameObject> listPool = null;
        if (m_dicEffectPool.TryGetValue(Prefab, out listPool) && listPool.Count > 0)
        {
            for (int i = 0; i < listPool.Count; ++i)
            {
                // Unity's Destroy takes effect at the end of the frame. The list is cleared right
                // after, so Spawn cannot hand out a copy that is about to go.
                Destroy(listPool[i]);
            }
            listPool.Clear();

            return;
        }

        if (m_dicCharacterPool.TryGetValue(Prefab, out listPool) && listPool.Count > 0)
        {
            for (int i = 0; i < listPool.Count; ++i)
            {
                Destroy(listPool[i]);
            }
            listPool.Clear();

            return;
        }

        if (m_dicEtcPool.TryGetValue(Prefab, out listPool) && listPool.Count > 0)
        {
            for (int i = 0; i < listPool.Count; ++i)
            {
                Destroy(listPool[i]);
            }
            listPool.Clear();

            return;
        }
        if (m_dicStagePool.TryGetValue(Prefab, out listPool) && listPool.Count > 0)
        {
            for (int i = 0; i < listPool.Count; ++i)
            {
                Destroy(listPool[i]);
            }
            listPool.Clear();

            return;
        }
        if (bUseFilter == false || m_DontRecycle[(int)ObjectDefine.e_ObjectPoolType.GUI] == false)
        {
            if (m_dicGUIPool.TryGetValue(Prefab, out listPool) && listPool.Count > 0)
            {
                for (int i = 0; i < listPool.Count; ++i)
                {
                    Destroy(listPool[i]);
                }
                listPool.Clear();

                return;
            }
        }
    }

    /// <summary>
    /// Destroys every idle copy in each group and empties the lists while keeping each prefab's
    /// key. Entries that Unity already reports as destroyed compare equal to null and are skipped.
    /// </summary>
    public void DestroyPooledAll(bool bUseFilter = false)
    {
        //Effects
        foreach (List<GameObject> listPool in m_dicEffectPool.Values)
        {
            if (listPool.Count > 0)
            {
                foreach (GameObject pObject in listPool)
                {
                    if (pObject != null)
                    {
                        Destroy(pObject);
                    }
                }
                listPool.Clear();
            }
        }

        foreach (List<GameObject> listPool in m_dicCharacterPool.Values)
        {
            if (listPool.Count > 0)
            {
                foreach (GameObject pObject in listPool)
                {
                    if (pObject != null)
                    {
                        Destroy(pObject);
                    }
                }
                listPool.Clear();
            }
        }

        foreach (List<GameObject> listPool in m_dicEtcPool.Values)
        {
            if (listPool.Count > 0)
            {
                foreach (GameObject pObject in listPool)
                {
                    if (pObject != null)
                    {
                        Destroy(pObject);
                    }
                }
                listPool.Clear();
            }
        }

        //Map
        foreach (List<GameObject> listPool in m_dicStagePool.Values)
        {
            if (listPool.Count > 0)
            {
                foreach (GameObject pObject in listPool)
                {
                    if (pObject != null)
                    {
                        Destroy(pObject);
                    }
                }
                listPool.Clear();
            }
        }

        if (bUseFilter == false || m_DontRecycle[(int)ObjectDefine.e_ObjectPoolType.GUI] == false)
        {
            //GUI
            foreach (List<GameObject> listPool in m_dicGUIPool.Values)
            {
                if (listPool.Count > 0)
                {
                    foreach (GameObject pObject in listPool)
                    {
                        if (pObject != null)
                        {
                            Destroy(pObject);
                        }
                    }
                    listPool.Clear();
                }
            }
        }
    }

    /// <summary>
    /// Prefab must already have an idle list in that group's map, because the indexer throws
    /// KeyNotFoundException otherwise. Spawn creates that list before it records a copy as spawned.
    /// </summary>
    public void Recycle(ObjectDefine.e_ObjectPoolType PoolType, GameObject Obj, GameObject Prefab)
    {
        if (Obj == null)
        {
            return;
        }

        // Deactivated and reparented first, so an idle copy sits inactive under its group's holder
        // object.
        Obj.SetActive(false);
        SetObjectParent(PoolType, Obj);

        switch (PoolType)
        {
            case ObjectDefine.e_ObjectPoolType.Effect:
                {
                    // Appended at the end while Spawn takes index 0, so idle copies are reused in
                    // the order they came back. Starting from an empty list, recycling A and then
                    // B makes the next two spawns return A, then B.
                    m_dicEffectPool[Prefab].Add(Obj);
                    m_dicEffectSpawned.Remove(Obj);
                }
                break;
            case ObjectDefine.e_ObjectPoolType.Character:
                {
                    m_dicCharacterPool[Prefab].Add(Obj);
                    m_dicCharacterSpawned.Remove(Obj);
                }
                break;
            case ObjectDefine.e_ObjectPoolType.Etc:
                {
                    m_dicEtcPool[Prefab].Add(Obj);
                    m_dicEtcSpawned.Remove(Obj);
                }
                break;
            case ObjectDefine.e_ObjectPoolType.Stage:
                {
                    m_dicStagePool[Prefab].Add(Obj);
                    m_dicStageSpawned.Remove(Obj);
                }
                break;
            case ObjectDefine.e_ObjectPoolType.GUI:
                {
                    m_dicGUIPool[Prefab].Add(Obj);
                    m_dicGUISpawned.Remove(Obj);
                }
                break;
        }
    }

    /// <summary>
    /// If the group already has a list for Prefab, one more idle copy is added through AddPool and
    /// the existing list is returned, whatever PoolSize is. Otherwise PoolSize 0 returns null
    /// without creating a list, and any other size creates the list and fills it. For example,
    /// PoolSize 3 gives three inactive copies named like the prefab.
    /// </summary>
    protected List<GameObject> CreatePoolList(ObjectDefine.e_ObjectPoolType PoolType, GameObject Prefab, uint PoolSize)
    {
        if (Prefab == null)
        {
            return null;
        }

        List<GameObject> listPool = null;
        switch (PoolType)
        {
            case ObjectDefine.e_ObjectPoolType.Effect:
                {
                    if (m_dicEffectPool.TryGetValue(Prefab, out listPool))
                    {
                        AddPool(PoolType, listPool, Prefab);
                        return listPool;
                    }
                }
                break;
            case ObjectDefine.e_ObjectPoolType.Character:
                {
                    if (m_dicCharacterPool.TryGetValue(Prefab, out listPool))
                    {
                        AddPool(PoolType, listPool, Prefab);
                        return listPool;
                    }
                }
                break;
            case ObjectDefine.e_ObjectPoolType.Etc:
                {
                    if (m_dicEtcPool.TryGetValue(Prefab, out listPool))
                    {
                        AddPool(PoolType, listPool, Prefab);
                        return listPool;
                    }
                }
                break;
            case ObjectDefine.e_ObjectPoolType.Stage:
                {
                    if (m_dicStagePool.TryGetValue(Prefab, out listPool))
                    {
                        AddPool(PoolType, listPool, Prefab);
                        return listPool;
                    }
                }
                break;
            case ObjectDefine.e_ObjectPoolType.GUI:
                {
                    if (m_dicGUIPool.TryGetValue(Prefab, out listPool))
                    {
                        AddPool(PoolType, listPool, Prefab);
                        return listPool;
                    }
                }
                break;
        }

        if (PoolSize == 0)
        {
            return null;
        }

        listPool = new List<GameObject>();
        switch (PoolType)
        {
            case ObjectDefine.e_ObjectPoolType.Effect:
                m_dicEffectPool.Add(Prefab, listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.Character:
                m_dicCharacterPool.Add(Prefab, listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.Etc:
                m_dicEtcPool.Add(Prefab, listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.Stage:
                m_dicStagePool.Add(Prefab, listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.GUI:
                m_dicGUIPool.Add(Prefab, listPool);
                break;
        }

        while (listPool.Count < PoolSize)
        {
            // Named like the prefab so the copy does not carry Unity's "(Clone)" suffix; AddPool
            // does not rename its copies.
            GameObject pObject = GameObject.Instantiate(Prefab) as GameObject;
            if (pObject != null)
            {
                Helper.SetShaderReset(pObject);
                pObject.name = Prefab.name;
                pObject.SetActive(false);
                SetObjectParent(PoolType, pObject);
                listPool.Add(pObject);
            }
        }
        return listPool;
    }

    /// <summary>
    /// Returns the first idle copy of the list without taking it out. For an existing list that is
    /// the oldest idle copy, not necessarily the one just added. Returns null when PoolSize is 0
    /// and no list exists yet.
    /// </summary>
    public GameObject CreatePool(ObjectDefine.e_ObjectPoolType PoolType, GameObject Prefab, uint PoolSize)
    {
        if (Prefab == null)
        {
            return null;
        }

        List<GameObject> listPool = CreatePoolList(PoolType, Prefab, PoolSize);
        return (listPool != null) ? listPool[0] : null;
    }

    /// <summary>
    /// Loads a prefab by name (Weapon from the weapon prefabs, any other type from the character
    /// prefabs) and keeps one inactive copy of it as a template: a caller may attach children to it,
    /// and every Spawn of the template copies them. A name already made returns that template.
    /// </summary>
    public GameObject CreatePrefab(ObjectDefine.e_ObjectPoolType PoolType, string Name)
    {
        GameObject Prefab = GetPrefab(PoolType, Name);
        if (Prefab != null)
            return Prefab;

        // Weapon loads from the weapon prefab path; every other type, effects and GUI included,
        // loads from the character prefab path.
        ResourceDefine.e_PathType PathType = (PoolType == ObjectDefine.e_ObjectPoolType.Weapon) ? ResourceDefine.e_PathType.Prefab_Weapon : ResourceDefine.e_PathType.Prefab_Character;
        GameObject Asset = Singleton<ResourceManager>.Instance.GetGameObject(PathType, Name);
        if (Asset == null)
            return null;

        Prefab = GameObject.Instantiate(Asset) as GameObject;
        Prefab.name = Asset.name;
        Prefab.SetActive(false);
        // SetObjectParent has no case for Weapon, so a weapon template stays at the scene root.
        SetObjectParent(PoolType, Prefab);
        // The key is built from the type and the name: type Character with name "Knight" gives
        // "Character/Knight", the same key GetPrefab reads back.
        m_dicPrefab[PoolType.ToString() + "/" + Name] = Prefab;
        return Prefab;
    }

    /// <summary>
    /// The template CreatePrefab made for this name, or null.
    /// </summary>
    public GameObject GetPrefab(ObjectDefine.e_ObjectPoolType PoolType, string Name)
    {
        GameObject Prefab = null;
        m_dicPrefab.TryGetValue(PoolType.ToString() + "/" + Name, out Prefab);
        return Prefab;
    }

    /// <summary>
    /// Types other than the five pooled groups leave the parent unchanged. Before Init the holder
    /// fields are null, so objects parented here end up at the scene root.
    /// </summary>
    void SetObjectParent(ObjectDefine.e_ObjectPoolType PoolType, GameObject Obj)
    {
        if (Obj == null)
        {
            return;
        }

        switch (PoolType)
        {
            case ObjectDefine.e_ObjectPoolType.Effect:
                Obj.transform.parent = m_transformEffects;
                break;
            case ObjectDefine.e_ObjectPoolType.Character:
                Obj.transform.parent = m_transformCharacter;
                break;
            case ObjectDefine.e_ObjectPoolType.Etc:
                Obj.transform.parent = m_transformEtc;
                break;
            case ObjectDefine.e_ObjectPoolType.Stage:
                Obj.transform.parent = m_transformStage;
                break;
            case ObjectDefine.e_ObjectPoolType.GUI:
                Obj.transform.parent = m_transformGUI;
                break;
        }
    }

    /// <summary>
    /// Makes one inactive copy, appends it to the given idle list and returns it. Spawn takes the
    /// copy out again at once.
    /// </summary>
    GameObject AddPool(ObjectDefine.e_ObjectPoolType PoolType, List<GameObject> listPool, GameObject prefab)
    {
        GameObject goNew = GameObject.Instantiate(prefab) as GameObject;
        if (goNew != null)
        {
            Helper.SetShaderReset(goNew);
            goNew.SetActive(false);
            SetObjectParent(PoolType, goNew);
            listPool.Add(goNew);
        }
        return goNew;
    }

    /// <summary>
    /// Looks up the group's idle list for Prefab. If the list has an idle copy, the copy at index 0
    /// is taken; if the list is empty, one is made through AddPool; if there is no list, one is
    /// created holding a single copy. The copy is removed from the idle list, then recorded in the
    /// spawned map with Prefab as its value, so Recycle can find its list again.
    /// </summary>
    public GameObject Spawn(ObjectDefine.e_ObjectPoolType PoolType, GameObject Prefab, Transform Parent, Vector3 Pos, Quaternion Rot)
    {
        List<GameObject> listPool = null;
        GameObject goNew = null;
        bool bExist = false;

        switch (PoolType)
        {
            case ObjectDefine.e_ObjectPoolType.Effect:
                bExist = m_dicEffectPool.TryGetValue(Prefab, out listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.Character:
                bExist = m_dicCharacterPool.TryGetValue(Prefab, out listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.Etc:
                bExist = m_dicEtcPool.TryGetValue(Prefab, out listPool);
                break;
            case ObjectDefine.e_ObjectPoolType.Stage:
                bExist = m_dicStagePool.TryGetValue(Prefab, out listPool);
                break;
			case ObjectDefine.e_ObjectPoolType.GUI:
                bExist = m_dicGUIPool.TryGetValue(Prefab, out listPool);
                break;
        }

        if (bExist == true)
        {
            if (listPool.Count > 0)
            {
                goNew = listPool[0];
            }
            else
            {
                goNew = AddPool(PoolType, listPool, Prefab);
            }
        }
        else
        {
            listPool = CreatePoolList(PoolType, Prefab, 1);
            goNew = (listPool != null) ? listPool[0] : null;
        }

        if (goNew != null)
        {
            // Index 0 is the copy chosen above in all three cases; with an empty list, AddPool's
            // copy is the only entry.
            listPool.RemoveAt(0);

            switch (PoolType)
            {
                case ObjectDefine.e_ObjectPoolType.Effect:
                    {
                        // A copy already marked as spawned is not handed out a second time, and
                        // null is returned.
                        if (m_dicEffectSpawned.ContainsKey(goNew) == true)
                        {
                            return null;
                        }
                    }
                    break;
                case ObjectDefine.e_ObjectPoolType.Character:
                    {
                        if (m_dicCharacterSpawned.ContainsKey(goNew) == true)
                        {
                            return null;
                        }
                    }
                    break;
                case ObjectDefine.e_ObjectPoolType.Etc:
                    {
                        if (m_dicEtcSpawned.ContainsKey(goNew) == true)
                        {
                            return null;
                        }
                    }
                    break;
                case ObjectDefine.e_ObjectPoolType.Stage:
                    {
                        if (m_dicStageSpawned.ContainsKey(goNew) == true)
                        {
                            return null;
                        }
                    }
                    break;
                case ObjectDefine.e_ObjectPoolType.GUI:
                    {
                        if (m_dicGUISpawned.ContainsKey(goNew) == true)
                        {
                            return null;
                        }
                    }
                    break;
            }

            // Pos and Rot are applied as local values after reparenting, so they are relative to
            // Parent; with a null Parent they act as world values.
            goNew.transform.parent = Parent;
            goNew.SetActive(true);
            goNew.transform.localPosition = Pos;
            goNew.transform.localRotation = Rot;

            switch (PoolType)
            {
                case ObjectDefine.e_ObjectPoolType.Effect:
                    m_dicEffectSpawned.Add(goNew, Prefab);
                    break;
                case ObjectDefine.e_ObjectPoolType.Character:
                    m_dicCharacterSpawned.Add(goNew, Prefab);
                    break;
                case ObjectDefine.e_ObjectPoolType.Etc:
                    m_dicEtcSpawned.Add(goNew, Prefab);
                    break;
                case ObjectDefine.e_ObjectPoolType.Stage:
                    m_dicStageSpawned.Add(goNew, Prefab);
                    break;
                case ObjectDefine.e_ObjectPoolType.GUI:
                    m_dicGUISpawned.Add(goNew, Prefab);
                    break;
            }

            return goNew;
        }
        return null;
    }

    /// <summary>
    /// Finds the prefab a copy was spawned from in the given group's spawned map and recycles the
    /// copy there. Returns false and changes nothing when the copy is not listed in that group, for
    /// example when it was already recycled or was spawned in another group. A null Obj makes the
    /// Dictionary lookup throw ArgumentNullException.
    /// </summary>
    public bool Recycle(ObjectDefine.e_ObjectPoolType PoolType, GameObject Obj)
    {
        GameObject goPrefab = null;
        bool bExist = false;

        switch (PoolType)
        {
            case ObjectDefine.e_ObjectPoolType.Effect:
                bExist = m_dicEffectSpawned.TryGetValue(Obj, out goPrefab);
                break;
            case ObjectDefine.e_ObjectPoolType.Character:
                bExist = m_dicCharacterSpawned.TryGetValue(Obj, out goPrefab);
                break;
            case ObjectDefine.e_ObjectPoolType.Etc:
                bExist = m_dicEtcSpawned.TryGetValue(Obj, out goPrefab);
                break;
            case ObjectDefine.e_ObjectPoolType.Stage:
                bExist = m_dicStageSpawned.TryGetValue(Obj, out goPrefab);
                break;
            case ObjectDefine.e_ObjectPoolType.GUI:
                bExist = m_dicGUISpawned.TryGetValue(Obj, out goPrefab);
                break;
        }

        if (bExist == true)
        {
            Recycle(PoolType, Obj, goPrefab);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Idle copies per prefab for the effect group; each group below uses the same pair of maps.
    /// </summary>
    Dictionary<GameObject, List<GameObject>> m_dicEffectPool;
    /// <summary>
    /// Maps each spawned effect copy back to its prefab. Spawn and Recycle move a copy between this
    /// map and the idle list, so a copy is in only one of them.
    /// </summary>
    Dictionary<GameObject, GameObject> m_dicEffectSpawned;

    Dictionary<GameObject, List<GameObject>> m_dicCharacterPool;
    Dictionary<GameObject, GameObject> m_dicCharacterSpawned;

    Dictionary<GameObject, List<GameObject>> m_dicEtcPool;
    Dictionary<GameObject, GameObject> m_dicEtcSpawned;

    Dictionary<GameObject, List<GameObject>> m_dicStagePool;
    Dictionary<GameObject, GameObject> m_dicStageSpawned;
        
    Dictionary<GameObject, List<GameObject>> m_dicGUIPool;
    Dictionary<GameObject, GameObject> m_dicGUISpawned;

    Transform   m_transformEffects;
    Transform   m_transformCharacter;
    Transform   m_transformEtc;
    Transform   m_transformStage;
    Transform   m_transformGUI;
    /// <summary>
    /// true makes filtered clears skip that type; without the filter the flag is ignored.
    /// </summary>
    bool[]      m_DontRecycle = new bool[(int)ObjectDefine.e_ObjectPoolType.Max];
    /// <summary>
    /// Templates made by CreatePrefab, keyed by pool type and prefab name.
    /// </summary>
    Dictionary<string, GameObject> m_dicPrefab = new Dictionary<string, GameObject>();
}
