// Stand-in for the Standard Assets image effect ContrastStretch: a camera component switched on and off through enabled; nothing is rendered.
using UnityEngine;

public class ContrastStretch : MonoBehaviour
{
}
