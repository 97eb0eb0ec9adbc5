/*
 * Runs the inventory bar: pooled BagItem slots under m_ContentTrans, a big-icon panel that scales
 * in to preview an item, and the combine or split action started from that panel. SelectItem
 * handles clicks and keeps two slots, the selected item and m_LastItemSelect, the item the panel
 * was last opened for; a non-null m_CSIcon sprite is treated as the panel being open.
 * Btn_BigIconClick matches those two slots against m_CombiInfos or m_SplitInfos, adds the result
 * items through GetItem and removes the inputs through DeleteItem. Bag pop-ups go through
 * LevelManager instead of the panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Window_Bag : WindowBase
{
    /// <summary>
    /// Two-ingredient recipes; a pair matches whichever way round its two names were picked.
    /// </summary>
    public CSInfo[] m_CombiInfos;
    /// <summary>
    /// Split recipes, matched on m_Part1Name alone.
    /// </summary>
    public CSInfo[] m_SplitInfos;

    public Image m_CSIcon;
    public RectTransform m_CSTrans;
    public RectTransform m_ContentTrans;
    public RectTransform m_BarTrans;

    public GameObject m_BagItemPrefab;

    /// <summary>
    /// Item the big-icon panel was opened for, used as the first ingredient of a combine; OpenCS
    /// and CloseCS both reset it to null.
    /// </summary>
    private BagItem m_LastItemSelect;
    private Tweener m_OpenCSTweener;

    /// <summary>
    /// Pool of fly-in images reused by FloatingImage so each new item does not create a GameObject.
    /// </summary>
    private Stack<Image> m_FloatingImages = new Stack<Image>();

    internal List<BagItem> m_BusyItems = new List<BagItem>();
    /// <summary>
    /// Slots handed back for reuse by AddBagItem before any new prefab is instantiated.
    /// </summary>
    internal Stack<BagItem> m_FreeItems = new Stack<BagItem>();
    public BagItem m_SelectedItem { get; private set; }

    public override void Init(WindowName Name)
    {
        base.Init(Name);

        // Kept paused and not auto-killed so the same tween can be played forward on open and
        // rewound on close any number of times.
        m_OpenCSTweener = m_CSTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
    }

    public void UpBar()
    {
    }

    /// <summary>
    /// With nothing selected, Combi or Split items that have a big sprite, and Tip items, open the
    /// panel, and BagPop items open their pop-up. With a selection, clicking it again toggles it
    /// off; clicking another item switches the panel or pop-up to match it. The clicked item ends
    /// up selected unless it was a toggle-off.
    /// </summary>
    public void SelectItem(BagItem Item)
    {
        var Info = Item.m_Info;
        if (m_SelectedItem == null)
        {
            if (Info.m_ItemType == ItemType.Combi || Info.m_ItemType == ItemType.Split)
            {
                if (Info.m_BigSprite != null)
                {
                    OpenCS(Info);
                    // Set after OpenCS because OpenCS clears m_LastItemSelect.
                    m_LastItemSelect = Item;
                }
            }
            else if (Info.m_ItemType == ItemType.Tip)
            {
                OpenCS(Info);
            }
            else if (Info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Item.m_Info);
            }
        }
        else
        {
            m_SelectedItem.UnSelect();
            // Second click on the same item: close what it opened, clear the selection and return
            // before the reselect at the bottom.
            if (m_SelectedItem == Item)
            {
                if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                {
                    LevelManager.Instance.ClosePop();
                }
                else if (m_CSIcon.sprite != null)
                {
                    CloseCS();
                }
                m_SelectedItem = null;
                return;
            }

            if (Info.m_ItemType == ItemType.Tip)
            {
                OpenCS(Info);
            }
            else if (Info.m_ItemType == ItemType.Split)
            {
                OpenCS(Info);
            }
            else if (Info.m_ItemType == ItemType.Combi)
            {
                if (Info.m_BigSprite != null)
                {
                    // If the previous combi item and this one form a recipe, the panel keeps
                    // showing the previous one while this item becomes the selection, so
                    // Btn_BigIconClick combines the pair; otherwise the panel switches to this
                    // item.
                    if (m_LastItemSelect == null || !ContainsCombiInfo(m_LastItemSelect.m_Info, Info))
                    {
                        OpenCS(Info);
                        m_LastItemSelect = Item;
                    }
                }
            }
            else if (Info.m_ItemType == ItemType.BagPop)
            {
                OpenBagPop(Info);
            }
            else if (m_CSIcon.sprite != null)
            {
                CloseCS();
            }
        }
        m_SelectedItem = Item;
        m_SelectedItem.Select();
    }

    public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SoundOn = true)
    {
        // The slot is reused or created before Refresh fills it with the item's data.
        var bagItem = AddBagItem();
        bagItem.Refresh(Info);
        if (Floating)
        {
            // Deferred so the fly-in starts after the new slot is placed; the slot's icon stays
            // hidden until the flight ends.
            CoroutineManager.Instance.DelayStart(() => FloatingImage(bagItem));
        }
        else
            bagItem.m_Icon.enabled = true;
        if (SoundOn)
            SoundManager.Instance.PlayEffect(SoundName.ui_item);
        return bagItem;
    }

    /// <summary>
    /// Expects a current selection; with Destroy false the item stays in the bag but is only
    /// deselected.
    /// </summary>
    public void UseItem(bool Destroy = true)
    {
        m_SelectedItem.UnSelect();
        if (Destroy)
            m_SelectedItem.Clear();
        m_SelectedItem = null;
    }

    public bool IsSelect(string ItemName)
    {
        if (m_SelectedItem != null
            && m_SelectedItem.m_Info.m_ItemName.Equals(ItemName))
            return true;
        return false;
    }

    public void DeleteItem(string ItemName)
    {
        // Takes the first busy slot with that name; no match does nothing.
        var item = m_BusyItems.Find((bagItem) => bagItem.m_Info.m_ItemName.Equals(ItemName));
        if (item != null && m_SelectedItem == item)
        {
            item.UnSelect();
            m_SelectedItem = null;
        }
        if (item != null)
            item.Clear();
    }

    public void ClearBag()
    {
        CloseCS();
        if (m_SelectedItem != null)
            m_SelectedItem.UnSelect();
        // This loop ends only because each Clear removes its item from m_BusyItems.
        while (m_BusyItems.Count > 0)
        {
            m_BusyItems[0].Clear();
        }
    }

    private BagItem AddBagItem()
    {
        BagItem bagItem;
        if (m_FreeItems.Count > 0)
        {
            bagItem = m_FreeItems.Pop();
            // Moved to the end so a reused slot shows after the existing items, as a new one
            // would.
            bagItem.GetComponent<RectTransform>().SetAsLastSibling();
        }
        else
        {
            var go = GameObject.Instantiate(m_BagItemPrefab);
            bagItem = go.GetComponent<BagItem>();
            bagItem.Init(this);
            // worldPositionStays false keeps the prefab's local layout under the content.
            bagItem.GetComponent<RectTransform>().SetParent(m_ContentTrans, false);
        }
        return bagItem;
    }

    private void FloatingImage(BagItem Item)
    {
        Image img;
        if (m_FloatingImages.Count > 0)
            img = m_FloatingImages.Pop();
        else
        {
            var go = new GameObject("Floating", typeof(Image));
            img = go.GetComponent<Image>();
            // Not a raycast target, so the flying image never takes clicks meant for the UI.
            img.raycastTarget = false;
            img.transform.SetParent(this.transform, false);
        }
        img.sprite = Item.m_Info.m_Sprite;
        img.SetNativeSize();
        img.enabled = true;
        var rectTrans = img.rectTransform;
        // Starts at the pointer, converted to world space through the main camera.
        rectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // On arrival the real slot icon is shown and the image goes back to the pool.
        rectTrans.DOMove(Item.transform.position, 0.5f).OnComplete(() =>
        {
            Item.m_Icon.enabled = true;
            img.enabled = false;
            m_FloatingImages.Push(img);
        });
    }

    private void OpenBagPop(ItemInfo info)
    {
        // A pop-up and the big-icon panel are not shown together.
        if (m_CSIcon.sprite != null)
            CloseCS();
        LevelManager.Instance.OpenBagPop(info.m_ItemName);
    }

    public void CloseBagPop(string ItemName)
    {
        // Only clears the selection if the closed pop-up belongs to the selected item.
        if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
        {
            m_SelectedItem.UnSelect();
            m_SelectedItem = null;
        }
    }

    private void OpenCS(ItemInfo Info)
    {
        // Callers that must remember the item set m_LastItemSelect after this call.
        m_LastItemSelect = null;
        m_CSIcon.sprite = Info.m_BigSprite;
        m_OpenCSTweener.PlayForward();
    }

    private void CloseCS()
    {
        if (m_SelectedItem != null)
            m_SelectedItem.UnSelect();
        m_SelectedItem = m_LastItemSelect = null;
        // Null sprite is the closed state checked by SelectItem and OpenBagPop.
        m_CSIcon.sprite = null;
        m_OpenCSTweener.Rewind();
    }

    /// <summary>
    /// Order-free pair test, e.g. recipe A+B matches last B and now A through the second check.
    /// </summary>
    private bool ContainsCombiInfo(ItemInfo last, ItemInfo now)
    {
        for (int i = 0; i < m_CombiInfos.Length; i++)
        {
            if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName)
                && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
                return true;
            if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName)
                && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Needs a selection and, for Combi, m_LastItemSelect; logs a warning with the item name and
    /// returns false when no recipe fits.
    /// </summary>
    private bool GetCSInfo(out CSInfo CSInfo)
    {
        CSInfo = null;
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if ((m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName)
                    && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                    ||
                    (m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName)
                    && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName)))
                {
                    CSInfo = m_CombiInfos[i];
                    break;
                }
            }
        }
        else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
        {
            for (int i = 0; i < m_SplitInfos.Length; i++)
            {
                if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                {
                    CSInfo = m_SplitInfos[i];
                    break;
                }
            }
        }
        if (CSInfo != null)
            return true;
        Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
        return false;
    }

    public void Btn_BigIconClick()
    {
        if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
            return;
        // With no earlier ingredient the selected item counts as both, which is what a split
        // needs.
        if (m_LastItemSelect == null)
            m_LastItemSelect = m_SelectedItem;
        CSInfo csInfo;
        if (!GetCSInfo(out csInfo))
            return;

        var infos = new ItemInfo[csInfo.m_CombiName.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i] = GameDataManager.GetBagInfo(csInfo.m_CombiName[i]);
        }

        // The first result is kept so it can become the new selection.
        var lastGo = GetItem(infos[0]);
        for (int i = 1; i < infos.Length; i++)
        {
            GetItem(infos[i]);
        }

        // Results are added before inputs are removed; DeleteItem clears m_SelectedItem but not
        // m_LastItemSelect, so the second ingredient is still known below.
        DeleteItem(m_SelectedItem.m_Info.m_ItemName);
        // Split recipes leave m_Part2Name empty, so only one input goes; e.g. split X into Y and Z
        // adds Y and Z, removes X and selects Y.
        if (!string.IsNullOrEmpty(csInfo.m_Part2Name))
            DeleteItem(m_LastItemSelect.m_Info.m_ItemName);

        CloseCS();
        m_LastItemSelect = null;
        m_SelectedItem = lastGo;
        lastGo.Select();
    }

    public void Btn_CloseBig()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        CloseCS();
    }
}

/// <summary>
/// One recipe: input names in m_Part1Name and m_Part2Name, result item names in m_CombiName.
/// </summary>
[System.Serializable]
public class CSInfo
{
    public string m_Part1Name;
    public string m_Part2Name;

    public string[] m_CombiName;
}
