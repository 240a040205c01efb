/*
 * Swaps body-part meshes on a character at runtime by grafting a new part's SkinnedMeshRenderer
 * onto the character's own skeleton. Init must run first: it indexes every child Transform by name
 * and sorts the child renderers into one field per body part by substrings of their lowercased
 * names. ChangeParts then picks the current renderer for a part type and rebinds the incoming
 * renderer's bones to the same-named character bones. It copies the old renderer's placement onto
 * the new one, detaches and disables the old one, and stores the new renderer in that part's
 * field.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * [ PartsChangeController ]
 * 게임 오브젝트 Parts 교체 컨트롤러
*/
public class PartsChangeController : MonoBehaviour
{
    private GameObject thisGameObject = null;

    // 캐릭터 Body Mesh
    SkinnedMeshRenderer m_HairSMR           = null;
    SkinnedMeshRenderer m_FaceSMR           = null;
    SkinnedMeshRenderer m_BodySMR           = null;
    SkinnedMeshRenderer m_ArmLSMR           = null;
    SkinnedMeshRenderer m_ArmRSMR           = null;
    SkinnedMeshRenderer m_HandLSMR          = null;
    SkinnedMeshRenderer m_HandRSMR          = null;
    SkinnedMeshRenderer m_LegLSMR           = null;
    SkinnedMeshRenderer m_LegRSMR           = null;
    SkinnedMeshRenderer m_FootLSMR          = null;
    SkinnedMeshRenderer m_FootRSMR          = null;

    // Bone
    Dictionary<string, Transform> m_Bones = new Dictionary<string, Transform>();

    /// <summary>
    /// Empties the bone index but keeps the part renderer fields; Init has to run again before
    /// swaps can resolve bones by name.
    /// </summary>
    public void Release()
    {
        m_Bones.Clear();
    }

    public void Init()
    {
        thisGameObject = this.gameObject;

        Transform[] allBones = thisGameObject.GetComponentsInChildren<Transform>();
        if (allBones != null)
        {
            foreach (Transform bone in allBones)
            {
                // m_Bones에 Bone 추가
                if (false == m_Bones.ContainsKey(bone.name))
                    m_Bones.Add(bone.name, bone);
            }
        }

        // Body Mesh 추출
        SkinnedMeshRenderer[] allSkinned = thisGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        if (allSkinned != null)
        {
            foreach (SkinnedMeshRenderer smr in allSkinned)
            {
                // Matching uses the lowercased name, so a renderer named "ArmL_01" becomes
                // "arml_01" and lands in m_ArmLSMR.
                string smrName = smr.name.ToLower();

                // The checks run in this order and the first hit wins, so a name containing both
                // "hair" and "face" counts as hair; if several renderers match the same part, the
                // last one found overwrites the field.
                if (smrName.IndexOf("hair") > -1)
                {
                    m_HairSMR = smr;
                }
                else if (smrName.IndexOf("face") > -1)
                {
                    m_FaceSMR = smr;
                }
                else if (smrName.IndexOf("body") > -1)
                {
                    m_BodySMR = smr;
                }
                else if (smrName.IndexOf("arml") > -1)
                {
                    m_ArmLSMR = smr;
                }
                else if (smrName.IndexOf("armr") > -1)
                {
                    m_ArmRSMR = smr;
                }
                else if (smrName.IndexOf("handl") > -1)
                {
                    m_HandLSMR = smr;
                }
                else if (smrName.IndexOf("handr") > -1)
                {
                    m_HandRSMR = smr;
                }
                else if (smrName.IndexOf("legl") > -1)
                {
                    m_LegLSMR = smr;
                }
                else if (smrName.IndexOf("legr") > -1)
                {
                    m_LegRSMR = smr;
                }
                else if (smrName.IndexOf("footl") > -1)
                {
                    m_FootLSMR = smr;
                }
                else if (smrName.IndexOf("footr") > -1)
                {
                    m_FootRSMR= smr;
                }
            }
        }
    }

    /// <summary>
    /// Replaces the part of the given type with the first SkinnedMeshRenderer found under Parts; a
    /// type with no case below returns without changing anything.
    /// </summary>
    private void ChangeParts( GameObject Parts, ObjectDefine.e_ObjectPartsType ePartsType )
    {
        if (Parts == null)
        {
            Debug.Log("Parts is null");
            return;
        }

        // Skinned Mesh Renderer
        SkinnedMeshRenderer smr = null;

        // Parts Type에 따라서 기존 Parts 구분
        switch (ePartsType)
        {
            case ObjectDefine.e_ObjectPartsType.Hair:
                smr = m_HairSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.Face:
                smr = m_FaceSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.Body:
                smr = m_BodySMR;
                break;

            case ObjectDefine.e_ObjectPartsType.ArmL:
                smr = m_ArmLSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.ArmR:
                smr = m_ArmRSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.HandL:
                smr = m_HandLSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.HandR:
                smr = m_HandRSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.LegL:
                smr = m_LegLSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.LegR:
                smr = m_LegRSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.FootL:
                smr = m_FootLSMR;
                break;

            case ObjectDefine.e_ObjectPartsType.FootR:
                smr = m_FootRSMR;
                break;

            default:
                return;
        }

        smr.receiveShadows = false;

        // 새로 교체될 Parts에서 Parts Mesh 추출
        SkinnedMeshRenderer ChangeSMR = Parts.GetComponentInChildren<SkinnedMeshRenderer>();
        if (ChangeSMR == null)
        {
            Debug.Log(" ChangeSMR == null ");
            return;
        }

        if (ChangeSMR.sharedMesh == null)
        {
            Debug.Log("smr.sharedMesh == null");
            return;
        }

        // 크기가 변경될 Parts의 본정보 체크
        Transform[] bones = new Transform[ChangeSMR.bones.Length];
        Matrix4x4[] bindposes = new Matrix4x4[bones.Length];
        if (bindposes == null)
        {
            Debug.Log("bindposes == null");
            return;
        }
        for (int i = 0; i < bones.Length; i++)
        {
            Transform bone = ChangeSMR.bones[i];
            string name = bone.name;
            
            // A bone name the character already has resolves to the character's Transform, so the
            // part follows the character's skeleton; an unknown name is added to m_Bones with the
            // part's own Transform, which is then used as it is.
            if (m_Bones.ContainsKey(name))
            {
                bones[i] = m_Bones[name];
                // The bindpose comes from the part's own bone, not the remapped one, times the
                // part's local-to-world matrix, capturing each bone's pose relative to the
                // renderer at the moment of the swap.
                bindposes[i] = ChangeSMR.bones[i].worldToLocalMatrix * ChangeSMR.transform.localToWorldMatrix;
            }
            else
            {
                m_Bones.Add(name, bone);
                bones[i] = m_Bones[name];
                bindposes[i] = ChangeSMR.bones[i].worldToLocalMatrix * ChangeSMR.transform.localToWorldMatrix;
            }
        }

        // 추출된 Parts를 Body에 추가
        ChangeSMR.name = smr.name;
        ChangeSMR.bones = bones;
        // Bindposes are written into sharedMesh, the mesh asset itself, so every renderer using
        // that mesh sees them.
        ChangeSMR.sharedMesh.bindposes = bindposes;
        // The parent is set first, so the copied local position, rotation and scale are read in
        // the old renderer's parent space.
        ChangeSMR.transform.parent = smr.transform.parent;
        ChangeSMR.transform.localPosition = smr.transform.localPosition;
        ChangeSMR.transform.localRotation = smr.transform.localRotation;
        ChangeSMR.transform.localScale = smr.transform.localScale;
        ChangeSMR.rootBone = smr.rootBone;
        ChangeSMR.receiveShadows = false;
        ChangeSMR.gameObject.layer = smr.gameObject.layer;

        // 기존 Parts 삭제
        smr.transform.parent = null;
        smr.enabled = false;

        smr = ChangeSMR;

        // 교체된 Parts를 해당 Parts 변수에 저장
        switch (ePartsType)
        {
            case ObjectDefine.e_ObjectPartsType.Hair:  m_HairSMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.Face:  m_FaceSMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.Body:  m_BodySMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.ArmL:  m_ArmLSMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.ArmR:  m_ArmRSMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.HandL: m_HandLSMR = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.HandR: m_HandRSMR = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.LegL:  m_LegLSMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.LegR:  m_LegRSMR  = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.FootL: m_FootLSMR = ChangeSMR; break;
            case ObjectDefine.e_ObjectPartsType.FootR: m_FootRSMR = ChangeSMR; break;
        }
    }
}
