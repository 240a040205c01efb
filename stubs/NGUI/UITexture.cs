// Stand-in for NGUI's UITexture: a widget showing a texture; the code only switches its object on and off.
using UnityEngine;

public class UITexture : UIWidget
{
}
