// Stand-in for NGUI's SpinWithMouse example script: keeps the transform a drag would spin (no dragging here).
using UnityEngine;

public class SpinWithMouse : MonoBehaviour
{
	public Transform target;
}
