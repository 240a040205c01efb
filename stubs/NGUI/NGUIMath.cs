// Stand-in for NGUI's NGUIMath: the colour helper the code calls.
using UnityEngine;

public static class NGUIMath
{
	// 0xRRGGBBAA to a Color.
	public static Color HexToColor(uint val)
	{
		float r = ((val >> 24) & 0xFF) / 255f;
		float g = ((val >> 16) & 0xFF) / 255f;
		float b = ((val >> 8) & 0xFF) / 255f;
		float a = (val & 0xFF) / 255f;
		return new Color(r, g, b, a);
	}
}
