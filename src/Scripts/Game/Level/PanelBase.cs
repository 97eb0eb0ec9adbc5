/*
 * Base for in-level panels: Btn_Open asks LevelManager to open this panel, and Open/Close just
 * toggle its GameObject.
 */
using UnityEngine;

public class PanelBase : MonoBehaviour
{
    public bool[] m_IsDrakOpenClose = new bool[2];

    public virtual void Btn_Open()
    {
        LevelManager.Instance.OpenPanel(this);
    }

    public virtual void Init()
    {

    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
