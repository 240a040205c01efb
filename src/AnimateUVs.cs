/*
 * Plays a sprite-sheet animation on this object's shared material by stepping the main texture
 * offset through an x-by-y grid of cells. Every frame it also turns the object to face the main
 * camera.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("FXComponent/AnimateUVs")]
class	AnimateUVs : MonoBehaviour
{
	public int x = 2;
	public int y = 2;
	public float framesPerSecond = 10;

	Camera MainCamera;

	int index = 0;
	Material RenderMat = null;

	void Start()
	{
		GetMainCamera();

		Renderer r = GetComponent<Renderer>();
		if(r != null)
			RenderMat = r.sharedMaterial;

		StartCoroutine(updateTiling());
		
		if(RenderMat != null)
		{
			// The scale shows one cell at a time; with x=2 and y=2 the texture is scaled to 0.5 by
			// 0.5.
			Vector2 offset = new Vector2(1.0f / x, 1.0f / y);
			RenderMat.SetTextureScale("_MainTex", offset);
		}
	}

	void Update()
	{
		if(MainCamera == null)
			GetMainCamera();
		
		if(MainCamera != null)
			transform.LookAt(MainCamera.transform);
	}

	void GetMainCamera()
	{
		if(MainCamera == null)
			MainCamera = Camera.main;
	}

	IEnumerator updateTiling()
	{
		while (true)
		{
			// The index runs 1, 2, …, x*y-1 and then wraps to 0, so the first cell shown after
			// Start is cell 1.
			index++;
			if(index >= y * x)
				index = 0;

			if(RenderMat != null)
			{
				// The column is the fractional part of index/x and the row is index/x truncated,
				// over y; for x=2 and index 3 this gives (1.5-1, 1/2) = (0.5, 0.5).
				Vector2 offset = new Vector2((float)index / x - (int)(index / x),
				                 (float)(int)(index / x) / y);
				
				RenderMat.SetTextureOffset("_MainTex", offset);
			}
			
			yield return new WaitForSeconds(1 / framesPerSecond);
		}
	}
}
