/*
 * Base behaviour for the game's windows. Init stores the window's name and stretches the marked
 * rects to the screen size and scale held by UIRoot, Open activates the window and moves it to the
 * front, and Close deactivates it. Subclasses override these methods and call the base version
 * first.
 */
using UnityEngine;

public enum WindowName
{
    Window_Start,
    Window_Setting,
    Window_Common,
    Window_CW,
    Window_Result,
    Window_Bag,
    Window_Tip,
}

public enum Depth
{
    Down,
    Mid,
    Top
}

public class WindowBase : MonoBehaviour
{
    public Depth m_Depth;

    //要設定與螢幕同寬與高的
    public RectTransform[] m_FullScreenSizeTrans;

    public RectTransform[] m_FullScreenScaleTrans;

    public WindowName m_WindowName { get; private set; }

    public virtual void Init(WindowName Name)
    {
        m_WindowName = Name;

        for (int i = 0; i < m_FullScreenSizeTrans.Length; i++)
        {
            m_FullScreenSizeTrans[i].sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }

        for (int i = 0; i < m_FullScreenScaleTrans.Length; i++)
        {
            m_FullScreenScaleTrans[i].localScale = UIRoot.Instance.m_FullScreenScale;
        }
    }

    public virtual void Open()
    {
        if (!this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(true);
        // As the last sibling it renders above the other windows under the same parent.
        this.transform.SetAsLastSibling();
    }

    public virtual void Close()
    {
        if (this.gameObject.activeInHierarchy)
            this.gameObject.SetActive(false);
    }

    public void Btn_CloseWindow()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        Close();
    }
}
