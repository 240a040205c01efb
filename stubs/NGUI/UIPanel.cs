// Stand-in for NGUI's UIPanel: the component that groups widgets; the code only finds it and uses its object.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
