// Stand-in for NGUI's UISlider: a progress bar the user drags; keeps its value.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
