// Part of the UnityEngine stand-in: reads a placeholder asset. Art, sound and prefabs are not
// shipped; each is the smallest text file whose first word names the type:
// `Texture2D [w h]`, `AudioClip <seconds>`, `GameObject [component...]` (a SkinnedMeshRenderer gets
// a mesh), `GUISkin <style> <style>...`, `Material [name]`. An asset is named after its file unless
// it gives its own name, as a bundle's asset keeps the name it was made with.
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	internal static class Assets
	{
		internal static Object Read(string szPath)
		{
			if (!File.Exists(szPath))
			{
				return null;
			}
			return Parse(File.ReadAllText(szPath), Path.GetFileNameWithoutExtension(szPath));
		}

		internal static Object Parse(string szText, string szName)
		{
			string[] arWords = szText.Split(new char[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (arWords.Length == 0)
			{
				return null;
			}
			Object asset;
			switch (arWords[0])
			{
				case "Texture2D":
					int iW = 4, iH = 4;
					if (arWords.Length >= 3)
					{
						int.TryParse(arWords[1], out iW);
						int.TryParse(arWords[2], out iH);
					}
					asset = new Texture2D(iW, iH);
					break;
				case "AudioClip":
					float fLength = 1f;
					if (arWords.Length >= 2)
					{
						float.TryParse(arWords[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fLength);
					}
					asset = AudioClip.FromLength(szName, fLength);
					break;
				case "GameObject":
					GameObject go = new GameObject(szName, true);
					for (int i = 1; i < arWords.Length; i++)
					{
						SkinnedMeshRenderer smr = go.AddComponent(arWords[i]) as SkinnedMeshRenderer;
						if (smr != null)
						{
							smr.sharedMesh = new Mesh();
						}
					}
					asset = go;
					break;
				case "GUISkin":
					string[] arStyles = new string[arWords.Length - 1];
					System.Array.Copy(arWords, 1, arStyles, 0, arStyles.Length);
					asset = GUISkin.FromStyleNames(szName, arStyles);
					break;
				case "Material":
					asset = new Material(Shader.Find("Diffuse"));
					if (arWords.Length >= 2)
					{
						szName = arWords[1];
					}
					break;
				default:
					Debug.LogWarning("[assets] unknown placeholder type " + arWords[0] + " in " + szName);
					return null;
			}
			asset.name = szName;
			return asset;
		}
	}

	public static class Resources
	{
		private static readonly System.Collections.Generic.Dictionary<string, Object> s_dCache = new System.Collections.Generic.Dictionary<string, Object>();

		public static Object Load(string szPath)
		{
			Object asset;
			if (s_dCache.TryGetValue(szPath, out asset) && asset)
			{
				return asset;
			}
			asset = Assets.Read(Path.Combine(Engine.RootPath, "Resources", szPath + ".asset"));
			s_dCache[szPath] = asset;
			return asset;
		}

		internal static void Clear()
		{
			s_dCache.Clear();
		}
	}
}
