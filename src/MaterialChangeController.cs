using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps the body, hair and cloth materials of a character to the ones named in its DB row. The
/// part renderers are found by name, as PartsChangeController does; a grade above 1 picks the
/// graded material "name_grade" when it exists.
/// </summary>
public class MaterialChangeController : MonoBehaviour
{
	private Dictionary<ResourceDefine.e_MaterialType, List<Renderer>> m_dicRenderer = new Dictionary<ResourceDefine.e_MaterialType, List<Renderer>>();

	public void Init()
	{
		m_dicRenderer.Clear();

		Renderer[] allRenderer = gameObject.GetComponentsInChildren<Renderer>(true);
		if(allRenderer == null)
			return;

		// Classified by substring on the lowercased renderer name: hair, cloth, then body.
		foreach(Renderer r in allRenderer)
		{
			if(r == null)
				continue;

			string rName = r.name.ToLower();

			if(rName.IndexOf("hair") > -1)
				AddRenderer(ResourceDefine.e_MaterialType.Hair, r);
			else if(rName.IndexOf("cloth") > -1)
				AddRenderer(ResourceDefine.e_MaterialType.Cloth, r);
			else if(rName.IndexOf("body") > -1)
				AddRenderer(ResourceDefine.e_MaterialType.Body, r);
		}
	}

	void AddRenderer(ResourceDefine.e_MaterialType Type, Renderer r)
	{
		List<Renderer> list = null;
		if(m_dicRenderer.TryGetValue(Type, out list) == false)
		{
			list = new List<Renderer>();
			m_dicRenderer.Add(Type, list);
		}
		list.Add(r);
	}

	//---------------------------------------------
	// 머터리얼 교체
	//---------------------------------------------
	public void SetChangeMaterial(ResourceDefine.e_MaterialType ChangeType, string ChangeMatName, int Grade)
	{
		if(string.IsNullOrEmpty(ChangeMatName))
			return;

		List<Renderer> list = null;
		if(m_dicRenderer.TryGetValue(ChangeType, out list) == false || list.Count == 0)
			return;

		ResourceDefine.e_PathType PathType = ResourceDefine.e_PathType.Material_Body;
		switch(ChangeType)
		{
		case ResourceDefine.e_MaterialType.Hair:	PathType = ResourceDefine.e_PathType.Material_Hair;		break;
		case ResourceDefine.e_MaterialType.Cloth:	PathType = ResourceDefine.e_PathType.Material_Cloth;	break;
		}

		Material matAsset = null;
		if(Grade > 1)
			matAsset = Singleton<ResourceManager>.Instance.GetMaterial(PathType, Helper.GetAppendString("{0}_{1}", ChangeMatName, Grade.ToString()));
		if(matAsset == null)
			matAsset = Singleton<ResourceManager>.Instance.GetMaterial(PathType, ChangeMatName);
		if(matAsset == null)
			return;

		foreach(Renderer r in list)
		{
			Material[] mats = r.materials;
			if(mats == null || mats.Length == 0)
				continue;

			mats[0] = matAsset;
			r.materials = mats;
		}
	}
}
