/*
 * Static fields hold the login client id, the client secret and a numeric cafe id, readable
 * anywhere in the assembly.
 */
using UnityEngine;

internal static class GLinkConfig
{
	public static string NaverLoginClientId;
	public static string NaverLoginClientSecret;
	public static int CafeId;
}
