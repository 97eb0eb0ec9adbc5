/*
 * Loads asset bundles from the streaming assets folder by enum name and hands out assets from
 * them. LoadAssetBundleAsync must run for a bundle before LoadAsset or LoadAssetAsync can ask for
 * it, because both look up its request in the dictionary. IsLoadAssetBundle reports whether any of
 * those requests is still pending. Init forgets every request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get
        {
            // Created lazily on first use, as a component added to the GameManager's game object.
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            return m_Instance;
        }
    }

    Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleDic = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    //是否還有AssetBundle在讀取中
    public bool IsLoadAssetBundle
    {
        get
        {
            foreach (var request in m_AssetBundleDic.Values)
            {
                if (!request.isDone)
                    return true;
            }
            return false;
        }
    }

    public void Init()
    {
        m_AssetBundleDic.Clear();
    }

    public void LoadAssetBundleAsync(AssetBundleNames Name)
    {
        // A bundle that has already been requested is not loaded again, so repeated calls for one
        // name are harmless.
        if (m_AssetBundleDic.ContainsKey(Name))
            return;
        // The file name is the enum member's name, for example streamingAssetsPath + "/" + Name.
        m_AssetBundleDic.Add(Name, AssetBundle.LoadFromFileAsync(Application.streamingAssetsPath + "/" + Name.ToString()));
    }

    public T LoadAsset<T>(AssetBundleNames BundleName, string AssetName) where T : Object
    {
        // A bundle that was never requested throws KeyNotFoundException from the dictionary.
        return m_AssetBundleDic[BundleName].assetBundle.LoadAsset<T>(AssetName);
    }

    public IEnumerator LoadAssetAsync<T>(AssetBundleNames BundleName, string AssetName, LoadFinishCallBack CallBack) where T : Object
    {
        AssetBundleRequest request = m_AssetBundleDic[BundleName].assetBundle.LoadAssetAsync<T>(AssetName);
        // Yielding the request makes the coroutine resume only after the asset load finishes. The
        // callback then receives the asset, which may be null if no asset has that name.
        yield return request;
        if (CallBack != null)
            CallBack(request.asset);
    }
}
