/*
 * Init caches the component's GameObject and Transform for subclasses to use, and Release is an
 * empty hook that subclasses can override.
 */
using UnityEngine;

public class BaseObject : MonoBehaviour 
{
	protected GameObject	thisGameObject;
	protected Transform		thisTransform;

	public virtual void Init()
	{
		thisGameObject	= gameObject;
		thisTransform	= transform;
	}

	public virtual void Release()
	{
	}
}
