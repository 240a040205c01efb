/*
 * Spawns visual effects from effect prefabs through the object pool and tracks each spawned
 * instance in a dictionary keyed by its Unity instance ID. That ID is the handle returned to
 * callers and later passed back to Destory. Each PlayEffect overload loads the prefab by name,
 * works out a rotation and hands off to CreateEffect, which spawns the object, registers it and
 * starts BaseEffect.LifeDestory. The named helpers for stun, tab, combo, heal and shield keep
 * their handle in an int field where -1 means none, so the matching Destory method can recycle it.
 * Release returns every tracked object to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectManager : Singleton<EffectManager> 
{
    /// <summary>
    /// Maps instance ID to the spawned effect object; only CreateEffect adds entries, and only
    /// Destory and Release remove them.
    /// </summary>
    private Dictionary<int, GameObject> m_dicEffectContainer = new Dictionary<int, GameObject>();

    /// <summary>
    /// Handles of the named effects; -1 means nothing is tracked for that slot, and each Destory
    /// method resets its field back to -1.
    /// </summary>
    private int m_StunEffectId = -1;
    private int m_TabEffect0Id = -1;
    private int m_TabEffect1Id = -1;

    private int m_UIComboEffectId = -1;

    private int m_BuffHealEffectId = -1;
    private int m_BuffShieldEffectId = -1;

    public override void Init()
	{
        // Release runs before base.Init, so a repeated Init recycles and forgets any effects still
        // tracked from before.
        Release();
		base.Init();
        
		thisGameObject.name = "EffectManager";
		// Kept across scene loads, so tracked effects and the handle fields outlive a scene change
		// unless released.
		DontDestroyOnLoad(thisGameObject);		
	}

	public override void Release()
	{
        // A destroyed Unity object compares equal to null, so such entries are not handed to the
        // pool; the dictionary is cleared afterwards either way.
        foreach(GameObject PoolObject in m_dicEffectContainer.Values)
		{
            if(PoolObject != null)
            {
                Singleton<ObjectPoolManager>.Instance.Recycle(ObjectDefine.e_ObjectPoolType.Effect, PoolObject);
            }
		}

        m_dicEffectContainer.Clear();
	}

	GameObject LoadEffect(string EffectName)
	{
        GameObject EffectLoadObj = Singleton<ResourceManager>.Instance.GetGameObject(ResourceDefine.e_PathType.Prefab_Effect, EffectName);
        return EffectLoadObj;
	}

	/// <summary>
	/// Unparented overload: Rot holds Euler angles in degrees, and CreateEffect places the effect
	/// under the manager's own transform. Returns 0 when the prefab is missing or spawning fails.
	/// </summary>
	public int PlayEffect(string EffectName,Vector3 Pos,Vector3 Rot,Vector3 Scale)
	{
		// Prefab로딩
		GameObject EffectLoadObj = LoadEffect(EffectName);
        if(EffectLoadObj == null)
        {
            return 0;
        }

        Quaternion quaternion_Rot = Quaternion.Euler(Rot);

		return CreateEffect(EffectLoadObj, null, Pos, quaternion_Rot, Scale);
	}

    /**
     * AttachTransform을 null로 패러미터 넘겨주면 OwnerTransform없이 이펙트 생성.
     * OwnerTransform에 직접 매터리얼 변경을 하려면 renderer.material로 메로리 카피 하지말고 renderer.sharedMaterial으로 사용
     */ 
    public int PlayEffect(string EffectName, Transform AttachTransform, Vector3 Pos, Vector3 Rot, Vector3 Scale)
    {
        GameObject EffectLoadObj = LoadEffect(EffectName);
        if (EffectLoadObj == null)
        {
            return 0;
        }

        Vector3 WorldPos = Vector3.zero;
        if (AttachTransform==null)
        {
            WorldPos = Pos;
        }
        else
        {
            WorldPos = Pos;
            WorldPos.x /= AttachTransform.lossyScale.x;
            WorldPos.y /= AttachTransform.lossyScale.y;
            WorldPos.z /= AttachTransform.lossyScale.z;
            WorldPos = AttachTransform.position + AttachTransform.rotation * WorldPos;
        }


        // A zero Rot with an attach transform takes the attach transform's world rotation; any
        // other Rot, or no attach transform, uses Euler(Rot), so a zero Rot without a parent gives
        // the identity rotation.
        Quaternion quaternion_Rot;
        // Y축의 기본 회전이 없으면 Attach방향 기본값으로, 아니면 지정된 값으로
        if (Rot == Vector3.zero && AttachTransform != null)
        {
            quaternion_Rot = AttachTransform.rotation;
        }
        else
        {
            quaternion_Rot = Quaternion.Euler(Rot);
        }

        // The attach transform becomes the spawn parent in CreateEffect.
        return CreateEffect(EffectLoadObj, AttachTransform, Pos, quaternion_Rot, Scale);
    }

    /**
    * AttachTransform을 null로 패러미터 넘겨주면 OwnerTransform없이 이펙트 생성.
    * OwnerTransform에 직접 매터리얼 변경을 하려면 renderer.material로 메로리 카피 하지말고 renderer.sharedMaterial으로 사용
    */
    public int PlayEffect(string EffectName, Transform AttachTransform, Vector3 Pos, Vector3 Rot, Vector3 Scale, Transform LookTransform)
    {
        GameObject EffectLoadObj = LoadEffect(EffectName);
        if (EffectLoadObj == null)
        {
            return 0;
        }

        // WorldPos is the effect's spot in world space, used for aiming: Pos is divided per axis
        // by the parent's lossyScale, rotated by the parent's rotation and added to its position.
        // With Pos (0,2,0), scale (2,2,2), no rotation and the parent at (1,0,0), WorldPos is
        // (1,1,0).
        Vector3 WorldPos = Vector3.zero;
        if (AttachTransform == null)
        {
            WorldPos = Pos;
        }
        else
        {
            WorldPos = Pos;
            WorldPos.x /= AttachTransform.lossyScale.x;
            WorldPos.y /= AttachTransform.lossyScale.y;
            WorldPos.z /= AttachTransform.lossyScale.z;
            WorldPos = AttachTransform.position + AttachTransform.rotation * WorldPos;
        }

        
        Quaternion quaternion_Rot;
        // A look target wins over Rot: the effect faces from WorldPos toward the target with the
        // height difference dropped, so it only turns about the vertical axis.
        if (LookTransform != null)
        {
            Vector3 forward = LookTransform.position - WorldPos;
            forward.y = 0.0f;
            quaternion_Rot = Quaternion.LookRotation(forward);
        }
        else if (Rot == Vector3.zero)
        {
            // Without a look target, the rule of the shorter overload applies; a zero Rot with no
            // parent ends in Euler(zero), the identity.
            if(AttachTransform != null)
            {
                quaternion_Rot = AttachTransform.rotation;
            }
            else
            {

                quaternion_Rot = Quaternion.Euler(Rot);
            }
        }
        else
        {
            quaternion_Rot = Quaternion.Euler(Rot);
        }

        return CreateEffect(EffectLoadObj, AttachTransform, Pos, quaternion_Rot, Scale);
    }


    public int CreateEffect(GameObject EffectLoadObj, Transform AttachTransform, Vector3 Pos, Quaternion Rot, Vector3 Scale)
    {
        // Effects with no parent are grouped under the manager's own transform.
        Transform attachTransform = (AttachTransform != null) ? AttachTransform : thisTransform;

        // The pool decides whether to reuse or create the object; a null result makes CreateEffect
        // return 0.
        GameObject EffectObj = Singleton<ObjectPoolManager>.Instance.Spawn(ObjectDefine.e_ObjectPoolType.Effect, EffectLoadObj, attachTransform, Pos,Rot);
        if(EffectObj != null)
        {
            EffectObj.name = EffectLoadObj.name;    // 이펙트 이름 동일하게

            // Scale is applied as localScale after spawning, so it is relative to the parent's
            // scale.
            EffectObj.transform.localScale = Scale;
            // Unity instance IDs are unique per live object, which lets the ID serve as both
            // dictionary key and handle.
            int EffectInstanceId = EffectObj.GetInstanceID();
            
            // A prefab without a BaseEffect gets one added and initialised here; an existing
            // component is used as it is.
            BaseEffect effectComp = EffectObj.GetComponent<BaseEffect>();
            if (effectComp == null)
            {
                effectComp = EffectObj.AddComponent<BaseEffect>();
                effectComp.Init();
            }

            // The effect is only started, and its handle returned, once registration succeeds; a
            // key already present makes AddEffect return false and CreateEffect return 0 without
            // calling LifeDestory.
            if (effectComp != null && AddEffect(EffectInstanceId, EffectObj))
            {
                effectComp.LifeDestory();
                return EffectInstanceId;
            }
        }

        return 0;
    }

    /// <summary>
    /// Refuses duplicate keys rather than overwriting, so an entry already tracked under that ID is
    /// never replaced.
    /// </summary>
    private bool AddEffect(int Key, GameObject EffectObject)
    { 
        if(m_dicEffectContainer.ContainsKey(Key))
        {
            return false;
        }

        m_dicEffectContainer.Add(Key, EffectObject);
        return true;
    }


    /// <summary>
    /// Returns null for an unknown or already removed handle.
    /// </summary>
    public GameObject GetEffect(int Key)
    {
        GameObject EffectObject = null;
        m_dicEffectContainer.TryGetValue(Key,out EffectObject);
        return EffectObject;
    }

    /// <summary>
    /// Recycles the effect and forgets its handle. An unknown handle does nothing, and an entry
    /// whose object is null stays in the dictionary.
    /// </summary>
    public void Destory(int InstanceId)
    {
        GameObject EffectObject = null;
        if(m_dicEffectContainer.TryGetValue(InstanceId,out EffectObject))
        {
            if(EffectObject != null)
            {
                Singleton<ObjectPoolManager>.Instance.Recycle(ObjectDefine.e_ObjectPoolType.Effect, EffectObject);
                m_dicEffectContainer.Remove(InstanceId);
            }
        }
    }

    /// <summary>
    /// Asks the pool to prepare nCount of the prefab ahead of use; a missing prefab makes this do
    /// nothing.
    /// </summary>
    public void PreLoadEffect(string EffectName, uint nCount = 1)
    {
        GameObject EffectObject = LoadEffect(EffectName);
        if(EffectObject == null)
        {
            return;
        }

        GameObject RetObj = Singleton<ObjectPoolManager>.Instance.CreatePool(ObjectDefine.e_ObjectPoolType.Effect, EffectObject, nCount);
        // Whatever CreatePool returns gets a BaseEffect if it lacks one, initialised the same way
        // as in CreateEffect.
        BaseEffect effectComp = RetObj.GetComponent<BaseEffect>();
        if(effectComp == null)
        {
            effectComp = RetObj.AddComponent<BaseEffect>();
            effectComp.Init();
        }       
    }

    public void PlayStunEffect(BattleObject ParentObject)
    {
        // Only one stun effect is tracked at a time across all objects; calls while one is active
        // are ignored until DestoryStunEffect resets the handle.
        if(m_StunEffectId != -1)
        {
            return;
        }

        // Attached to the HeadOn socket with zero offset and rotation, so it takes the socket's
        // rotation; without that socket nothing plays and the handle stays -1.
        Transform SocketTransform = ParentObject.thisSocketInfo.GetSocket(ObjectDefine.e_SocketType.HeadOn);
        if(SocketTransform != null)
        {
            m_StunEffectId = PlayEffect("Eff_Def_Abnomal_01", SocketTransform, Vector3.zero, Vector3.zero, Vector3.one);               
        }        
    }
    public void DestoryStunEffect()
    {
        if(m_StunEffectId  != -1)
        {
            Destory(m_StunEffectId);
            m_StunEffectId = -1;
        }
    }

    /// <summary>
    /// 터치할 수 있다는 가이드 이펙트(피스타칠 부분에 표시)
    /// </summary>
    public void PlayTabEffect(BattleObject Parent)
    {
        // A missing or dead target gets no guide effect, and its click flag is left unchanged.
        if(Parent == null || Parent.IsDead)
        {
            return;
        }

        // Two effects are placed, one at the Center socket and one at HeadOn. Each is skipped on
        // its own if its socket is missing, but IsClickEvent is set either way.
        Transform SocketTransform = Parent.thisSocketInfo.GetSocket(ObjectDefine.e_SocketType.Center);
        if (SocketTransform != null)
        {
            m_TabEffect0Id = PlayEffect("Eff_Def_Tab_01", SocketTransform, Vector3.zero, Vector3.zero, Vector3.one);               
        }

        SocketTransform = Parent.thisSocketInfo.GetSocket(ObjectDefine.e_SocketType.HeadOn);
        if (SocketTransform != null)
        {
            m_TabEffect1Id = PlayEffect("Eff_Def_Tab_02", SocketTransform, Vector3.zero, Vector3.zero, Vector3.one);
        }  

        Parent.IsClickEvent = true;
    }

    public void DestoryTabEffect()
    {
        if (m_TabEffect0Id != -1)
        {
            Destory(m_TabEffect0Id);
            m_TabEffect0Id = -1;
        }

        if (m_TabEffect1Id != -1)
        {
            Destory(m_TabEffect1Id);
            m_TabEffect1Id = -1;
        }

        // The click flag is cleared on ObjectManager's current enemy, not on the object passed to
        // PlayTabEffect, and only if an enemy exists.
        BattleObject Enemy = Singleton<ObjectManager>.Instance.CurrentEnemy;
        if (Enemy != null)
        {
            Enemy.IsClickEvent = false;
        }
    }

    /// <summary>
    /// 공격 클릭시 나오는 이펙트
    /// </summary>
    public void TabClickEffect(BattleObject Parent)
    {
        if (Parent == null || Parent.IsDead)
        {
            return;
        }

        Transform SocketTransform = Parent.thisSocketInfo.GetSocket(ObjectDefine.e_SocketType.Center);
        if (SocketTransform != null)
        {
            // The returned handle is not kept, unlike the tab guide effects.
            PlayEffect("UiFx_Tap_Fx", SocketTransform, Vector3.zero, Vector3.zero, Vector3.one);
        }
    }

    public void PlayUIComboEffect(Transform Parent)
    {
        // Any previous combo effect is recycled first, so at most one is tracked.
        DestoryUIComboEffect();

        m_UIComboEffectId = PlayEffect("UiFx_Combo", Parent, Vector3.zero, Vector3.zero, Vector3.one);
    }

    public void DestoryUIComboEffect()
    {
        if(m_UIComboEffectId != -1)
        {
            Destory(m_UIComboEffectId);
            m_UIComboEffectId = -1;
        }
    }

    public void PlayUIEffect(string strEffectName, Transform Parent)
    {
        // The handle is dropped here as well, so the caller cannot remove this effect by ID.
        PlayEffect(strEffectName, Parent, Vector3.zero, Vector3.zero, Vector3.one);
    }

    /// <summary>
    /// 가드에 공격이 방어됐을 때 발동시키는 이펙트
    /// </summary>
    public void PlayGuardEffect(Transform Parent)
    {
        Vector3 vLook = Vector3.zero;
        // The yaw follows the way the parent faces along x: a positive forward.x gives 90 degrees,
        // and zero or negative gives -90.
        if (Parent.forward.x > 0)
        { 
            vLook = new Vector3(0,90,0); 
        }
        else
        { 
            vLook = new Vector3(0,-90,0); 
        }

        // Uses the unparented overload, so the effect stays at the parent's position at the time
        // of the call rather than following it.
        PlayEffect("UiFx_Gard_Fx", Parent.transform.position, vLook, Vector3.one);        
    }


    public void PlayBuffHealEffect()
    {
        // A running heal effect is recycled first, so replaying restarts it rather than stacking a
        // second one.
        if(m_BuffHealEffectId != -1)
        {
            DestoryBuffHealEffect();
        }

        BattleObject Player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if(Player != null)
        {
            // Heal sits on the player's Body socket; without a player or that socket the handle
            // stays -1.
            Transform Socket = Player.thisSocketInfo.GetSocket(ObjectDefine.e_SocketType.Body);
            if(Socket != null)
            {
                m_BuffHealEffectId = PlayEffect("UiFx_Heal_Fx", Socket, Vector3.zero, Vector3.zero, Vector3.one);
            }
        }
    }

    public void DestoryBuffHealEffect()
    {
        if(m_BuffHealEffectId  != -1)
        {
            Destory(m_BuffHealEffectId);
            m_BuffHealEffectId = -1;
        }
    }

    public void PlayBuffShieldEffect()
    {
        if (m_BuffShieldEffectId != -1)
        {
            DestoryBuffShieldEffect();
        }

        // Same flow as PlayBuffHealEffect, but placed on the player's Center socket.
        BattleObject Player = Singleton<ObjectManager>.Instance.CurrentPlayer;
        if (Player != null)
        {
            Transform Socket = Player.thisSocketInfo.GetSocket(ObjectDefine.e_SocketType.Center);
            if (Socket != null)
            {
                m_BuffShieldEffectId = PlayEffect("UiFx_Shield_Fx", Socket, Vector3.zero, Vector3.zero, Vector3.one);
            }
        }
    }

    public void DestoryBuffShieldEffect()
    {
        if (m_BuffShieldEffectId != -1)
        {
            Destory(m_BuffShieldEffectId);
            m_BuffShieldEffectId = -1;
        }
    }

}
