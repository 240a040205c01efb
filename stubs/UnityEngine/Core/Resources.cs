// Stand-in for the Unity engine's Resources: loads from the folder Engine.ResourcesPath (src/Resources
// as copied to the output). Names are matched without their extension and ignoring case, as Unity does.
//  - A text or bytes file "<path>.<ext>" loads as a TextAsset.
//  - A prefab view "<path>.prefab.txt" loads as a prefab GameObject (format below).
//  - Anything else (missing art: prefab, material, texture, sound, font) is a blank placeholder of the
//    type asked for, made once per path. A placeholder GameObject makes the children and components it
//    is asked for (see GameObject). Without a type, the game's folder names pick the type: Materials/*
//    is a Material, Texture/* a Texture2D, Sound/* an AudioClip, Font/* a Font, everything else a GameObject.
//    A missing TextAsset is null.
//
// Prefab view format: a small text file naming just the components and children a prefab must carry
// because nothing asks for them by GetComponent (their Awake/Update must run). One entry a line:
//     # comment                    (blank lines and lines starting with # are ignored)
//     <path>: <Type>, <Type>, ...
//     <path>
// <path> is "." for the prefab's root, or a child path below it such as "Camera/Gage" (objects made
// as needed, in file order). A path followed by " (inactive)" makes that object inactive; one followed
// by " (plain)" makes it an ordinary object, not a placeholder: it answers GetComponent only with what
// it carries (for prefabs the code completes itself, as effects that get their BaseEffect added).
// <Type> is a component type name, simple ("SceneLoadingManager") or full ("NS.Type"), looked up in
// the loaded assemblies (Assembly-CSharp, NGUI, Plugins, UnityEngine). The prefab is still a
// placeholder: whatever the file does not name is made blank on request.
// Example (src/Resources/Prefabs/UI/LoadingUI.prefab.txt):
//     . : SceneLoadingManager
// A character's animation clips (art, so missing) are named on a line of their own; the object gets an
// Animator whose controller holds a placeholder clip of each name:
//     <path> clips: Idle, Run, Attack01, ...
// An event the prefab wires in the inspector (an NGUI List<EventDelegate> field such as a tween's
// onFinished or a toggle's onChange) is a line of its own: the event list field of a component to a
// public method of a component, each written "<path>.<Type>.<name>" (simple type names; an empty
// <path> or "." is the root; both components must be named on earlier lines):
//     Label.TweenAlpha.onFinished -> .Panel_SystemMsg.OnTweenEnd
// A value set in the inspector on a public field of a component named on an earlier line (a number, bool or text)
// is a line of its own:
//     Tab0.UIToggle.group = 1
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		const string PrefabViewSuffix = ".prefab.txt";

		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static Dictionary<string, List<string>> s_Index;   // "dir/name" (lower case) -> files
		static Dictionary<string, List<string>> s_ByName;  // "name" (lower case) -> files
		static string s_IndexRoot;

		public static Object Load(string path) => Load(path, null);

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			string key = Normalize(path);
			EnsureIndex();
			s_Index.TryGetValue(key, out List<string> files);
			return LoadAsset("res:" + key, BaseName(path.Replace('\\', '/').Trim('/')), files, systemTypeInstance, () => GuessTypeFromPath(key));
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_IsDone = true };

		// ---- shared with AssetBundle ----

		/// <summary>Files under Resources whose name (without folders and extension) is that name.</summary>
		internal static List<string> FilesNamed(string name)
		{
			EnsureIndex();
			string key = Normalize(name);
			if (s_Index.TryGetValue(key, out List<string> exact))
				return exact;
			s_ByName.TryGetValue(BaseName(key), out List<string> files);
			return files;
		}

		internal static Object LoadAsset(string cacheKey, string assetName, List<string> files, Type type, Func<Type> untypedGuess)
		{
			if (type == typeof(Object))
				type = null;

			if (type != null && typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = LoadAsset(cacheKey, assetName, files, typeof(GameObject), untypedGuess) as GameObject;
				return go != null ? go.GetComponent(type) : null;
			}

			string view = null, textFile = null;
			if (files != null)
			{
				foreach (string f in files)
				{
					if (f.EndsWith(PrefabViewSuffix, StringComparison.OrdinalIgnoreCase))
						view ??= f;
					else
						textFile ??= f;
				}
			}

			Type kind;
			if (type == null)
				kind = view != null ? typeof(GameObject) : textFile != null ? typeof(TextAsset) : untypedGuess();
			else
				kind = type;

			string fullKey = cacheKey + "|" + kind.FullName;
			if (s_Cache.TryGetValue(fullKey, out Object cached) && cached)
				return cached;

			Object asset;
			if (kind == typeof(GameObject))
				asset = view != null ? BuildPrefabView(view, assetName) : MakePlaceholderPrefab(assetName);
			else if (typeof(TextAsset).IsAssignableFrom(kind) || kind.IsAssignableFrom(typeof(TextAsset)))
				asset = textFile != null ? new TextAsset(File.ReadAllBytes(textFile)) { name = assetName } : null;
			else
				asset = MakeBlank(kind, assetName);

			if (asset != null)
				s_Cache[fullKey] = asset;
			return asset;
		}

		internal static GameObject MakePlaceholderPrefab(string name)
		{
			GameObject go = new GameObject(name, true);
			go.m_IsPlaceholder = true;
			return go;
		}

		static Object MakeBlank(Type type, string name)
		{
			if (type.IsAbstract || type.IsInterface || !typeof(Object).IsAssignableFrom(type))
				return null;
			Object obj;
			try
			{
				obj = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				obj = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			}
			obj.name = name;
			return obj;
		}

		static Type GuessTypeFromPath(string key)
		{
			int slash = key.IndexOf('/');
			string folder = slash >= 0 ? key.Substring(0, slash) : string.Empty;
			switch (folder)
			{
				case "materials": return typeof(Material);
				case "texture": return typeof(Texture2D);
				case "sound": return typeof(AudioClip);
				case "font": return typeof(Font);
				default: return typeof(GameObject);
			}
		}

		// ---- prefab views ----

		static GameObject BuildPrefabView(string file, string name)
		{
			GameObject root = MakePlaceholderPrefab(name);
			int lineNo = 0;
			foreach (string raw in File.ReadAllLines(file))
			{
				lineNo++;
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				int equals = line.IndexOf('=');
				if (equals >= 0)
				{
					Component component = FindWired(root, line.Substring(0, equals).Trim(), out string field);
					FieldInfo f = component?.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
					if (f == null)
						Debug.LogError("Prefab view " + file + ":" + lineNo + ": no field " + line);
					else
						f.SetValue(component, Convert.ChangeType(line.Substring(equals + 1).Trim(), f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
					continue;
				}
				int arrow = line.IndexOf("->", StringComparison.Ordinal);
				if (arrow >= 0)
				{
					WireEvent(root, line.Substring(0, arrow).Trim(), line.Substring(arrow + 2).Trim(), file + ":" + lineNo);
					continue;
				}
				string pathPart = line, typesPart = null;
				int colon = line.IndexOf(':');
				if (colon >= 0)
				{
					pathPart = line.Substring(0, colon).Trim();
					typesPart = line.Substring(colon + 1);
				}
				if (pathPart.EndsWith(" clips", StringComparison.Ordinal) && typesPart != null)
				{
					pathPart = pathPart.Substring(0, pathPart.Length - " clips".Length).Trim();
					GameObject owner = pathPart == "." ? root : root.transform.Find(pathPart).gameObject;
					List<AnimationClip> clips = new List<AnimationClip>();
					foreach (string clip in typesPart.Split(','))
						if (clip.Trim().Length > 0)
							clips.Add(new AnimationClip { name = clip.Trim() });
					(owner.GetComponent<Animator>() ?? owner.AddComponent<Animator>()).runtimeAnimatorController.animationClips = clips.ToArray();
					continue;
				}
				bool plain = false;
				if (pathPart.EndsWith("(plain)", StringComparison.OrdinalIgnoreCase))
				{
					plain = true;
					pathPart = pathPart.Substring(0, pathPart.Length - "(plain)".Length).Trim();
				}
				bool inactive = false;
				if (pathPart.EndsWith("(inactive)", StringComparison.OrdinalIgnoreCase))
				{
					inactive = true;
					pathPart = pathPart.Substring(0, pathPart.Length - "(inactive)".Length).Trim();
				}
				GameObject target = pathPart == "." || pathPart.Length == 0 ? root : root.transform.Find(pathPart).gameObject;
				if (typesPart != null)
				{
					foreach (string t in typesPart.Split(','))
					{
						string typeName = t.Trim();
						if (typeName.Length == 0)
							continue;
						Type type = Engine.FindComponentType(typeName);
						if (type == null)
							Debug.LogError("Prefab view " + file + ":" + lineNo + ": no component type " + typeName);
						else
							target.AddComponent(type);
					}
				}
				if (plain)
					target.m_IsPlaceholder = false;
				if (inactive)
					target.SetActive(false);
			}
			return root;
		}

		// "<path>.<Type>.<name>" -> the object, its component of that type (named earlier in the view) and the name.
		static Component FindWired(GameObject root, string spec, out string member)
		{
			member = null;
			int last = spec.LastIndexOf('.');
			int mid = last > 0 ? spec.LastIndexOf('.', last - 1) : -1;
			if (mid < 0)
				return null;
			string path = spec.Substring(0, mid).Trim();
			Type type = Engine.FindComponentType(spec.Substring(mid + 1, last - mid - 1).Trim());
			member = spec.Substring(last + 1).Trim();
			GameObject go = path.Length == 0 || path == "." ? root : root.transform.Find(path).gameObject;
			return type == null ? null : go.m_Components.Find(c => type.IsInstanceOfType(c));
		}

		// Adds to the event list field (List<EventDelegate> of NGUI, found by reflection) a delegate built
		// with its (MonoBehaviour target, string methodName) constructor.
		static void WireEvent(GameObject root, string from, string to, string where)
		{
			Component source = FindWired(root, from, out string field);
			MonoBehaviour target = FindWired(root, to, out string method) as MonoBehaviour;
			FieldInfo f = source?.GetType().GetField(field ?? "", BindingFlags.Public | BindingFlags.Instance);
			Type elem = f != null && f.FieldType.IsGenericType ? f.FieldType.GetGenericArguments()[0] : null;
			ConstructorInfo ctor = elem?.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
			if (ctor == null || target == null || target.GetType().GetMethod(method) == null)
			{
				Debug.LogError("Prefab view " + where + ": cannot wire " + from + " -> " + to);
				return;
			}
			System.Collections.IList list = (System.Collections.IList)f.GetValue(source);
			list.Add(ctor.Invoke(new object[] { target, method }));
		}

		// ---- file index ----

		static void EnsureIndex()
		{
			string root = Engine.ResourcesPath;
			if (s_Index != null && s_IndexRoot == root)
				return;
			s_Index = new Dictionary<string, List<string>>();
			s_ByName = new Dictionary<string, List<string>>();
			s_IndexRoot = root;
			s_Cache.Clear();
			if (!Directory.Exists(root))
				return;
			List<string> all = new List<string>(Directory.GetFiles(root, "*", SearchOption.AllDirectories));
			all.Sort(StringComparer.Ordinal);
			foreach (string file in all)
			{
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				if (rel.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					continue;
				string key;
				if (rel.EndsWith(PrefabViewSuffix, StringComparison.OrdinalIgnoreCase))
					key = rel.Substring(0, rel.Length - PrefabViewSuffix.Length);
				else
				{
					int dot = rel.LastIndexOf('.');
					int slash = rel.LastIndexOf('/');
					key = dot > slash + 1 ? rel.Substring(0, dot) : rel;
				}
				key = key.ToLowerInvariant();
				Add(s_Index, key, file);
				Add(s_ByName, BaseName(key), file);
			}
		}

		static void Add(Dictionary<string, List<string>> map, string key, string file)
		{
			if (!map.TryGetValue(key, out List<string> list))
				map[key] = list = new List<string>();
			list.Add(file);
		}

		static string Normalize(string path) => path.Replace('\\', '/').Trim('/').ToLowerInvariant();

		static string BaseName(string key)
		{
			int slash = key.LastIndexOf('/');
			return slash >= 0 ? key.Substring(slash + 1) : key;
		}

		/// <summary>Forgets loaded assets and the file index (Engine.Reset).</summary>
		internal static void Reset()
		{
			s_Cache.Clear();
			s_Index = null;
			s_ByName = null;
		}
	}
}
