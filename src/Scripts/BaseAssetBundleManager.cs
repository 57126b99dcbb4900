using UnityEngine;

// The asset bundles the scenes take their fonts and rooms from: m_wwwLoaders[(int)EnumList.LoaderKind.X].assetBundle.
// The launcher (step 5) asks the server for the list (asset_path.php) and downloads every bundle of it:
//   { "assetBundleCount": n,
//     "assetBundles": [ { "index": 0, "name": "base", "url": "<bundle url>", "version": v, "size": <bytes> }, ... ] }
// index is the loader's place (EnumList.LoaderKind); size weighs the bundle in the progress value.
public class BaseAssetBundleManager
{
	public static string g_ErrorMsg = null;

	public static WWW[] m_wwwLoaders = new WWW[0];
	private static int[] m_nBundleSizes = new int[0];

	public static void Init(JSONObject jsonAssetPath)
	{
		RemoveAll();
		g_ErrorMsg = null;

		JSONObject jsonCount = (null == jsonAssetPath) ? null : jsonAssetPath.GetField("assetBundleCount");
		JSONObject jsonBundles = (null == jsonAssetPath) ? null : jsonAssetPath.GetField("assetBundles");
		if (null == jsonCount || null == jsonBundles || null == jsonBundles.list)
		{
			g_ErrorMsg = "Asset Bundle List Error";
			return;
		}

		// every kind of bundle the scenes read must be in the list
		int nCount = (int)jsonCount.n;
		if (nCount < (int)EnumList.LoaderKind.Max || jsonBundles.list.Count != nCount)
		{
			g_ErrorMsg = "Asset Bundle List Error";
			return;
		}

		m_wwwLoaders = new WWW[nCount];
		m_nBundleSizes = new int[nCount];

		foreach (JSONObject jsonBundle in jsonBundles.list)
		{
			JSONObject jsonIndex = jsonBundle.GetField("index");
			JSONObject jsonUrl = jsonBundle.GetField("url");
			int nIndex = (null == jsonIndex) ? -1 : (int)jsonIndex.n;

			if (nIndex < 0 || nIndex >= nCount || null != m_wwwLoaders[nIndex] || null == jsonUrl || string.IsNullOrEmpty(jsonUrl.str))
			{
				g_ErrorMsg = "Asset Bundle List Error";
				RemoveAll();
				return;
			}

			JSONObject jsonSize = jsonBundle.GetField("size");
			m_nBundleSizes[nIndex] = (null == jsonSize) ? 0 : (int)jsonSize.n;

			Debug.Log("AssetBundle[" + nIndex + "] " + jsonUrl.str);
			m_wwwLoaders[nIndex] = new WWW(jsonUrl.str);
		}
	}

	// every bundle downloaded and opened; a failed download sets g_ErrorMsg
	public static bool ReadyToUse
	{
		get
		{
			if (null != g_ErrorMsg || 0 == m_wwwLoaders.Length)
			{
				return false;
			}

			bool bAllDone = true;
			foreach (WWW loader in m_wwwLoaders)
			{
				if (false == loader.isDone)
				{
					bAllDone = false;
				}
				else if (null != loader.error)
				{
					g_ErrorMsg = loader.error;
					return false;
				}
			}

			if (false == bAllDone)
			{
				return false;
			}

			foreach (WWW loader in m_wwwLoaders)
			{
				if (null == loader.assetBundle)
				{
					g_ErrorMsg = "Asset Bundle Error : " + loader.url;
					return false;
				}
			}

			return true;
		}
	}

	// 0..1 over all bundles, each weighed by its size
	public static float GetLoadProgressValue
	{
		get
		{
			if (0 == m_wwwLoaders.Length)
			{
				return 0.0f;
			}

			float fTotal = 0.0f;
			float fLoaded = 0.0f;
			for (int i = 0; i < m_wwwLoaders.Length; ++i)
			{
				float fWeight = (0 < m_nBundleSizes[i]) ? m_nBundleSizes[i] : 1.0f;
				fTotal += fWeight;
				fLoaded += fWeight * m_wwwLoaders[i].progress;
			}

			return fLoaded / fTotal;
		}
	}

	// unloads every bundle and drops the loaders
	public static void RemoveAll()
	{
		foreach (WWW loader in m_wwwLoaders)
		{
			if (null == loader)
			{
				continue;
			}

			if (loader.isDone && null == loader.error && null != loader.assetBundle)
			{
				loader.assetBundle.Unload(false);
			}
			loader.Dispose();
		}

		m_wwwLoaders = new WWW[0];
		m_nBundleSizes = new int[0];
	}
}
