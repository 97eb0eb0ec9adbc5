/*
 * Base for pop-up windows. Its buttons route open and close requests through LevelManager, and
 * Open brings the pop to the front before activating it.
 */
using UnityEngine;

public class PopBase : MonoBehaviour
{
    public virtual void Init(params object[] parameters)
    {

    }

    public virtual void Btn_Open()
    {
        LevelManager.Instance.OpenPop(this);
    }

    public virtual void Btn_Close()
    {
        LevelManager.Instance.ClosePop();
    }

    public virtual void Open()
    {
        transform.SetAsLastSibling();
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
