// Stand-in of the patch server that AssetBundleManager reads: the app version, the notice stamp,
// the patch switch, the bundle version list, each version's scene and resource bundle lists, and
// blank bundle files (the art is not rebuilt). Settings: GAME_APKVER (the newest app version,
// default 0), GAME_PATCHVER (the newest bundle version, default 1), GAME_PATCHON (default 1).
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	static class Patch
	{
		static readonly string[] ResourceBundles = { "materials_body", "materials_cloth", "materials_hair", "materials_effect",
			"materials_weapon", "prefabs_monster", "prefabs_player", "prefabs_effect", "prefabs_sound", "prefabs_weapon",
			"prefabs_ui", "sound", "texture", "font" };
		static readonly string[] SceneBundles = { "Login", "Character", "Battle", "Battle_HardCore", "Pvp" };

		internal static string Setting(string name, string value)
		{
			return Environment.GetEnvironmentVariable(name) ?? value;
		}

		public static void Map(WebApplication app)
		{
			foreach (string root in new[] { "/patch/", "/devpatch/" })
			{
				app.MapGet(root + "ApkVer.txt", () => Setting("GAME_APKVER", "0"));
				app.MapGet(root + "Notify.txt", () => "1");
				app.MapGet(root + "PatchOn.txt", () => Setting("GAME_PATCHON", "1"));
				app.MapGet(root + "AOS/PatchVerList.txt", () => VersionList());
				app.MapGet(root + "AOS/{ver:int}/ScenePatchLog.txt", (int ver) => string.Join("/", SceneBundles));
				app.MapGet(root + "AOS/{ver:int}/ResourcePatchLog.txt", (int ver) => string.Join("/", ResourceBundles));
				app.MapGet(root + "AOS/{ver:int}/{bundle}", (int ver, string bundle) => Results.Bytes(Array.Empty<byte>()));
			}
		}

		/// <summary>Newest first, as the client reads it: "3/2/1".</summary>
		static string VersionList()
		{
			int newest = int.Parse(Setting("GAME_PATCHVER", "1"));
			List<string> versions = new List<string>();
			for (int ver = newest; ver >= 1; --ver)
				versions.Add(ver.ToString());
			return string.Join("/", versions);
		}
	}
}
