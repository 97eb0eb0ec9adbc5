/*
 * Singleton on the GameManager object that creates UI windows from prefabs and keeps one instance
 * per WindowName. Init starts asynchronous loads of every WindowName prefab into a name-keyed
 * cache. OpenWindow uses a cached prefab or loads it synchronously, instantiates it once, and
 * opens it on every call. GetWindow returns null and CloseWindow does nothing for a window never
 * opened.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowManager : MonoBehaviour
{
    private static WindowManager m_Instance;
    public static WindowManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
            return m_Instance;
        }
    }

    Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
    Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

    public void Init()
    {
        LoadFinishCallBack LoadCallBack = delegate (Object asset)
        {
            // Keeps the first prefab per name, so one already added by OpenWindow's synchronous
            // load is not replaced.
            lock (m_WindowPrefabDic)
            {
                if (m_WindowPrefabDic.ContainsKey(asset.name))
                    return;
                m_WindowPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        string[] names = System.Enum.GetNames(typeof(WindowName));
        for (int i = 0; i < names.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, names[i], LoadCallBack));
        }
    }

    public T OpenWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase windowbase;
        if (!m_WindowDic.TryGetValue(Name, out windowbase))
        {
            GameObject prefab;
            lock (m_WindowPrefabDic)
            {
                if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out prefab))
                {
                    prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_WindowPrefabDic.Add(Name.ToString(), prefab);
                }
            }

            windowbase = Instantiate(prefab).GetComponent<WindowBase>();
            // The window's m_Depth selects which of UIRoot's window panels becomes its parent.
            windowbase.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)windowbase.m_Depth],false);
            m_WindowDic.Add(Name, windowbase);
            // Init runs after the instance is registered and before the first Open.
            windowbase.Init(Name);
        }

        windowbase.Open();

        // The cast throws InvalidCastException if T does not match the window's actual type.
        return (T)windowbase;
    }

    public void CloseWindow(WindowName Name)
    {
        WindowBase windowbase;
        if (!m_WindowDic.TryGetValue(Name, out windowbase))
            return;
        windowbase.Close();
    }

    public T GetWindow<T>(WindowName Name) where T : WindowBase
    {
        WindowBase windowbase;
        if (!m_WindowDic.TryGetValue(Name, out windowbase))
            return null;
        return (T)windowbase;
    }
}
