/*
 * Pooled slot in the bag window. Refresh shows an item and adds the slot to the window's busy
 * items, and Clear hides it and moves it back onto the free stack. Init must run first to set the
 * window and the icon transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagItem : MonoBehaviour
{
    public ItemInfo m_Info { get; private set; }
    public Window_Bag m_WindowBag { get; private set; }

    public Image m_Icon;
    RectTransform m_IconTrans;

    public void Init(Window_Bag bag)
    {
        m_WindowBag = bag;
        m_IconTrans = m_Icon.rectTransform;
    }

    public void Refresh(ItemInfo info)
    {
        m_Info = info;
        m_Icon.sprite = info.m_Sprite;
        gameObject.SetActive(true);
        m_WindowBag.m_BusyItems.Add(this);
    }

    public void Clear()
    {
        m_Info = null;
        m_Icon.sprite = null;
        m_Icon.enabled = false;
        gameObject.SetActive(false);
        m_WindowBag.m_BusyItems.Remove(this);
        m_WindowBag.m_FreeItems.Push(this);
    }

    public void Select()
    {
        // While selected, the icon is scaled to 1.75 times its size; UnSelect returns it to scale
        // 1.
        m_IconTrans.localScale = new Vector3(1.75f, 1.75f, 1.75f);
    }

    public void UnSelect()
    {
        m_IconTrans.localScale = Vector3.one;
    }

    public void Btn_ItemClick()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item);
        m_WindowBag.SelectItem(this);
    }
}
