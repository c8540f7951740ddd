/*
 * Loads AssetBundles from a per-platform folder under StreamingAssets and hands out assets from
 * them. Init must run first: it sets the folder path and loads the manifest from the bundle named
 * after the platform. A bundle is loaded either at once by LoadAssetBundle or through
 * LoadAssetBundleAsync. Pending async requests sit in m_AssetBundleRequests until Update moves the
 * finished ones into m_LoadedAssetBundles. LoadAsset reads only from m_LoadedAssetBundles, so a
 * bundle that is still loading is not yet available.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Holds one loaded AssetBundle as a value of m_LoadedAssetBundles.
/// </summary>
public class LoadedAssetBundle
{

    // Use this for initialization
    public LoadedAssetBundle(AssetBundle AssetBundle)
    {
        m_AssetBundle = AssetBundle;
    }

    public AssetBundle m_AssetBundle { get; private set; }
}

public class AssetBundleManager : MonoBehaviour
{

    static AssetBundleManager m_Instance;
    /// <summary>
    /// Created lazily on the bg_map GameObject on first access.
    /// </summary>
    public static AssetBundleManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.Find("bg_map").gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }


    public const string AssetBundlesFolderName = "AssetBundles";

    string m_LoadingAssetPath;

    AssetBundleManifest m_AssetBundleManifest;

    /// <summary>
    /// 已加载过的AssetBundle字典
    /// </summary>
    Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();

    /// <summary>
    /// AssetBundleRequest 字典
    /// </summary>
    Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    /// <summary>
    /// True while any asynchronous load is still pending.
    /// </summary>
    public bool IsLoadAssetBundle
    {
        get
        {
            return m_AssetBundleRequests.Count > 0;
        }
    }

    /// <summary>
    /// 获取平台名
    /// </summary>
    /// <returns>The platform name.</returns>
    public static string GetPlatformName()
    {
        // Any other platform returns null, and Init's Path.Combine then throws
        // ArgumentNullException.
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXEditor:
            case RuntimePlatform.OSXPlayer:
                return "OSX";
        }
        return null;
    }

    /// <summary>
    /// 通过AssetBundleNames获取LoadedAssetBundle
    /// </summary>
    /// <returns><c>true</c>, if loaded asset bundle was gotten, <c>false</c> otherwise.</returns>
    public bool GetLoadedAssetBundle(AssetBundleNames assetBundleName, out LoadedAssetBundle loadedAssetBundle)
    {
        loadedAssetBundle = null;

        //查找名为 assetBundleName 已加载的 AssetBundle
        if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out loadedAssetBundle))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFolderName);
        // On Android, for example, the folder becomes streamingAssetsPath/AssetBundles/Android/
        // and the manifest is read from the bundle file Android inside it.
        m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
        m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName()).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
    }

    /// <summary>
    /// 加载AssetBundle 异步
    /// </summary>
    public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
    {

        //如果已加载过，不作操作
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            // Returns null rather than a request when the bundle is already loaded, so callers
            // must check for null.
            return null;
        }

        AssetBundleCreateRequest request;

        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            // A second call for a pending bundle returns the same request instead of starting
            // another load.
            return request;
        }

        // The file name is the string form of assetBundleName plus .unity3d, inside the folder set
        // by Init.
        request = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName + ".unity3d");

        m_AssetBundleRequests.Add(assetBundleName, request);

        return request;
    }

    /// <summary>
    /// 加载AssetBundle
    /// </summary>
    public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        //如果已加载过，不作操作
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }

        AssetBundleCreateRequest request;

        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            // While an asynchronous load of the same bundle is pending this returns without
            // loading, so the bundle appears in m_LoadedAssetBundles only after Update finishes
            // that request.
            return;
        }

        AssetBundle ab = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName + ".unity3d");

        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(ab));
    }

    private void Update()
    {
        //遍历
        List<AssetBundleNames> finishedRequests = new List<AssetBundleNames>();
        // Finished keys are collected first and removed after the loop, because removing from a
        // Dictionary while enumerating it throws InvalidOperationException.
        foreach (var item in m_AssetBundleRequests)
        {
            //AssetBundle异步是否加载完毕
            if (item.Value.isDone)
            {
                m_LoadedAssetBundles.Add(item.Key, new LoadedAssetBundle(item.Value.assetBundle));
                finishedRequests.Add(item.Key);
            }
        }

        //移除AssetBundle异步加载字典
        for (int i = 0; i < finishedRequests.Count; i++)
        {
            m_AssetBundleRequests.Remove(finishedRequests[i]);
        }
    }

    /// <summary>
    /// 获取加载好的ab中资源
    /// </summary>
    /// <param name="assetBundleName"></param>
    /// <param name="assetName"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T LoadAsset<T>(AssetBundleNames assetBundleName, string assetName) where T : UnityEngine.Object
    {
        LoadedAssetBundle loadedAssetBundle;

        if (GetLoadedAssetBundle(assetBundleName, out loadedAssetBundle))
        {
            return loadedAssetBundle.m_AssetBundle.LoadAsset<T>(assetName);
        }
        else
        {
            Debug.LogError("There is no asset with name \"" + assetName + "\" in loadedAssetBundle " + assetBundleName);
            return null;
        }
    }

}
