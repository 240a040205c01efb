/*
 * Keeps the player and the single current enemy BattleObject for a battle, spawns battle
 * characters from loaded prefabs through ObjectPoolManager's Character pool, and returns the enemy
 * to that pool when it is removed. SetCharacterType gives a spawned object its behaviour component
 * and makes it CurrentEnemy. SetCurrentCharacter then picks the player for the scene and points
 * each side at the other, so the enemy has to be set first for the two targets to be linked.
 */
using UnityEngine;

public class ObjectManager : Singleton<ObjectManager>
{
    public BattleObject     CurrentPlayer { set; get; }
    public BattleObject     CurrentEnemy { set; get; }
   
    /// <summary>
    /// Only the enemy goes back to the pool; CurrentPlayer is left as it is.
    /// </summary>
    public override void Release()
    {
        base.Release();

        if (CurrentEnemy != null)
        {
            CurrentEnemy.Release();
            ObjectPoolManager.Instance.Recycle(ObjectDefine.e_ObjectPoolType.Character, CurrentEnemy.gameObject);
            CurrentEnemy = null;
        }
    }

    public override void Init()
    {
        base.Init();
        this.thisGameObject.name = "ObjectManager";
        // Kept across scene loads, so CurrentPlayer and CurrentEnemy outlive a scene change.
        DontDestroyOnLoad(this.thisGameObject);
    }
    
    //전투에 들어가는(내가 조작할) 캐릭터를 만든다.
    public GameObject CreateBatleObject(bool IsChacter, string PrefabName, Transform CreatePos, Transform Parent = null)
    {
        if (CreatePos == null)
        {
            return null;
        }

        // Monsters also spawn into the Character pool; only the resource path differs. CreatePos
        // supplies the world position and rotation.
        if (IsChacter)
        {
            return CreateBatleObject(ResourceDefine.e_PathType.Prefab_Character, PrefabName, CreatePos.position, CreatePos.rotation, Parent);    
        }
        
        return CreateBatleObject(ResourceDefine.e_PathType.Prefab_Monster, PrefabName, CreatePos.position, CreatePos.rotation, Parent);
    }

    public GameObject CreateBatleObject(ResourceDefine.e_PathType eType, string strName, Vector3 Pos, Quaternion Rot, Transform Parent = null)
    {
        GameObject pObject = ResourceManager.Instance.GetGameObject(eType, strName);
        // A missing prefab is logged here and nothing is spawned; null is returned.
        if (pObject == null)
        {
            Debug.LogErrorFormat("{0}{1} 해당 파일이 없습니다.", eType.ToString(), strName);
            return null;
        }

        GameObject pNewObject = ObjectPoolManager.Instance.Spawn(ObjectDefine.e_ObjectPoolType.Character, pObject, Parent, Pos, Rot);
        // Copies made by Instantiate carry a "(Clone)" suffix, so the spawned object is given the
        // loaded asset's name.
        pNewObject.name = pObject.name;
        return pNewObject;
    }

    public BattleObject SetCharacterType(GameObject SetObject, ObjectDefine.e_ObjectType ObjectType)
    {
        BattleObject _Object = SetObject.GetComponent<BattleObject>();

        if (_Object != null)
        {
            // DestroyImmediate removes the old component at once. Destroy would leave it attached
            // beside the new one until the end of the frame.
            DestroyImmediate(_Object);
        }

        _Object = null;

        switch (ObjectType)
        {
            case ObjectDefine.e_ObjectType.OtherPlayer:
                _Object = SetObject.AddComponent<OtherPlayerObject>();
                break;            
            case ObjectDefine.e_ObjectType.Monster:
                _Object = SetObject.AddComponent<MonsterObject>();
                break;
        }

        _Object.Init();
        // The new component replaces CurrentEnemy, and the previous enemy is not recycled.
        CurrentEnemy = _Object;
        return _Object;
    }

    public void SetCurrentCharacter(GameDefine.e_SceneType SceneType)
    {
        CurrentPlayer = MyCharacter.Instance.GetCurrnetPlayer(); 

        // The default from GetCurrnetPlayer is replaced by the PvP slot for Pvp, and by
        // HardCoreChangeSlot for hardcore battle after a death.
        if (SceneType == GameDefine.e_SceneType.Pvp)
        {
            CurrentPlayer = MyCharacter.Instance.GetPlayer(MyPvpInfo.Instance.CurrentCharSlot);
        }
        else if(SceneType == GameDefine.e_SceneType.Battle_HardCore && 
            GameManager.Instance.BattleHardCoreDeath == true)
        {
            CurrentPlayer = MyCharacter.Instance.GetPlayer(MyCharacter.Instance.HardCoreChangeSlot);
        }

        if (CurrentPlayer != null && CurrentEnemy != null)
        {
            CurrentPlayer.SetTargetObject(CurrentEnemy);
            CurrentEnemy.SetTargetObject(CurrentPlayer);
        }
    }

    //전투는 한명만 있고 오브젝트의 갯수는 픽스되어 있기 때문에 커런트를 쉽게 지울 수 있다.
    public void DeleteEnemy()
    {
        CurrentEnemy.Release();
        ObjectPoolManager.Instance.Recycle(ObjectDefine.e_ObjectPoolType.Character, CurrentEnemy.gameObject);
        CurrentEnemy = null;
    }
}
