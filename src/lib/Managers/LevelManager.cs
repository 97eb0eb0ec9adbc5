/*
 * Singleton added to the GameManager object that owns the current level and the panels and popups
 * shown with it. Init starts asynchronous loads of every LevelName prefab, named after the enum
 * members, into a name-keyed cache, and OpenLevel loads synchronously any prefab not yet cached.
 * Opening a level while one is current first runs CloseMissionNow, which destroys all cached
 * levels, popups and bag popups. Panels close last-opened first from a stack, and popups from a
 * list whose last entry is the top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private static LevelManager m_Instance;
    public static LevelManager Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = GameManager.Instance.gameObject.AddComponent<LevelManager>();
            return m_Instance;
        }
    }

    Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
    Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
    Dictionary<LevelName, LevelBase> m_LevelDic = new Dictionary<LevelName, LevelBase>();
    Dictionary<string, GameObject> m_LevelPrefabDic = new Dictionary<string, GameObject>();
    Stack<PanelBase> m_PanelCloseStacks = new Stack<PanelBase>();
    List<PopBase> m_OpenedPops = new List<PopBase>();
    public RectTransform m_LevelPanel { get; private set; }
    public RectTransform m_PopPanel { get; private set; }
    public LevelBase m_LevelNow { get; private set; }

    public void Init()
    {
        m_LevelPanel = UIRoot.Instance.m_LevelPanel;
        m_PopPanel = UIRoot.Instance.m_PopPanel;

        LoadFinishCallBack LoadCallBack = delegate (Object asset)
        {
            // Keeps the first asset per name, so a prefab that OpenLevel already loaded
            // synchronously is not replaced; the same lock guards that lookup.
            lock (m_LevelPrefabDic)
            {
                if (m_LevelPrefabDic.ContainsKey(asset.name))
                    return;
                m_LevelPrefabDic.Add(asset.name, asset as GameObject);
            }
        };

        string[] names = System.Enum.GetNames(typeof(LevelName));
        for (int i = 0; i < names.Length; i++)
        {
            StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.prefabs, names[i], LoadCallBack));
        }
    }

    public void OpenLevel(LevelName Name)
    {
        if (m_LevelNow != null)
            CloseMissionNow();

        LevelBase levelbase;
        // Without an existing instance, the prefab is instantiated under the level panel, and Init
        // runs before it becomes current and opens.
        if (!m_LevelDic.TryGetValue(Name, out levelbase))
        {
            GameObject prefab;
            lock (m_LevelPrefabDic)
            {
                if (!m_LevelPrefabDic.TryGetValue(Name.ToString(), out prefab))
                {
                    prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, Name.ToString());
                    m_LevelPrefabDic.Add(Name.ToString(), prefab);
                }
            }

            levelbase = Instantiate(prefab).GetComponent<LevelBase>();
            levelbase.transform.SetParent(m_LevelPanel, false);
            levelbase.Init(Name);
            m_LevelDic.Add(Name, levelbase);
        }

        m_LevelNow = levelbase;
        levelbase.Open();
    }

    public void OpenPanel(PanelBase PanelBase)
    {
        m_PanelCloseStacks.Push(PanelBase);

        // Index 0 of m_IsDrakOpenClose selects a black fade for opening and index 1 for closing;
        // the panel opens while the screen is black, then the black hides.
        if (PanelBase.m_IsDrakOpenClose[0])
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Open();
                UIRoot.Instance.HideBlack(false, null);
            });
        else
            PanelBase.Open();
    }

    public void ClosePanel()
    {
        // Pop throws on an empty stack, so each call needs an earlier OpenPanel.
        PanelBase PanelBase = m_PanelCloseStacks.Pop();

        if (PanelBase.m_IsDrakOpenClose[1])
            UIRoot.Instance.ShowBlack(false, () =>
            {
                PanelBase.Close();
                UIRoot.Instance.HideBlack(false, null);
            });
        else
            PanelBase.Close();
    }

    public void OpenPop(PopBase PopBase)
    {
        // Popups are keyed by GameObject name and reparented under the pop panel only the first
        // time.
        if (!m_PopDic.ContainsKey(PopBase.name))
        {
            m_PopDic.Add(PopBase.name, PopBase);
            PopBase.transform.SetParent(m_PopPanel, false);
        }

        // Remove then Add moves a reopened popup to the end: opening A, B, then A leaves [B, A],
        // so A closes first.
        m_OpenedPops.Remove(PopBase);
        m_OpenedPops.Add(PopBase);

        PopBase.Open();
        UIRoot.Instance.ShowPops();
    }

    public void OpenBagPop(string BagPopName)
    {
        BagPopBase bagpop;
        // Bag popups load synchronously on first use, are cached by name, and get Init before
        // being reparented under the pop panel.
        if (!m_BagPopDic.TryGetValue(BagPopName, out bagpop))
        {
            GameObject prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, BagPopName);
            bagpop = Instantiate(prefab).GetComponent<BagPopBase>();
            m_BagPopDic.Add(BagPopName, bagpop);

            bagpop.Init(BagPopName);
            bagpop.transform.SetParent(m_PopPanel, false);
        }

        m_OpenedPops.Remove(bagpop);
        m_OpenedPops.Add(bagpop);

        bagpop.Open();
        UIRoot.Instance.ShowPops();
    }

    public void CloseMissionNow()
    {
        m_LevelNow.Close();
        // Destroys every cached level and popup, then empties the caches, so later opens
        // instantiate fresh copies from the prefabs.
        foreach (var i in m_LevelDic.Values)
        {
            Destroy(i.gameObject);
        }
        foreach (var i in m_PopDic.Values)
        {
            Destroy(i.gameObject);
        }
        foreach (var i in m_BagPopDic.Values)
        {
            Destroy(i.gameObject);
        }

        m_PopDic.Clear();
        m_BagPopDic.Clear();
        m_LevelDic.Clear();
        m_LevelNow = null;
    }

    public void ClosePop()
    {
        // Requires at least one open popup; the pop layer is hidden once the last one closes.
        m_OpenedPops[m_OpenedPops.Count - 1].Close();
        m_OpenedPops.RemoveAt(m_OpenedPops.Count - 1);
        if (m_OpenedPops.Count <= 0)
        {
            UIRoot.Instance.HidePops();
        }
    }

    public void CloseAllPanel()
    {
        // Closes newest first, without the black fade that ClosePanel may use.
        while (m_PanelCloseStacks.Count > 0)
        {
            var panel = m_PanelCloseStacks.Pop();
            panel.Close();
        }
    }

    public void CloseAllPop()
    {
        for (int i = 0; i < m_OpenedPops.Count; i++)
            m_OpenedPops[i].Close();
        m_OpenedPops.Clear();
        UIRoot.Instance.HidePops();
    }

    public void ClearAll()
    {
        // Same destruction as CloseMissionNow, but the current level is neither closed nor
        // cleared.
        foreach (var i in m_LevelDic)
            Destroy(i.Value.gameObject);

        foreach (var i in m_BagPopDic)
            Destroy(i.Value.gameObject);

        foreach (var i in m_PopDic)
            Destroy(i.Value.gameObject);

        m_LevelDic.Clear();
        m_BagPopDic.Clear();
        m_PopDic.Clear();
    }

    public void DestroyBagPop(string Name)
    {
        // Indexing throws when no bag popup of that name is cached.
        Destroy(m_BagPopDic[Name].gameObject);
        m_BagPopDic.Remove(Name);
    }
}
