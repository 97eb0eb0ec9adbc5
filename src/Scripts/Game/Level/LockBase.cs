/*
 * Base for lock pops that open through clickable trigger images. Init wires each trigger's Button
 * to Btn_TriggerClick with its index, and subclasses decide when the lock opens. LockOpen applies
 * every configured change: it removes bag items, turns triggers off, hides, shows and toggles
 * raycasts on image lists, and may close the pop. It then sends m_OperationName as a message to
 * the current level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG;

public abstract class LockBase : BagPopBase
{
    public string m_OperationName;
    public bool m_CompleteClose;
    public string[] m_DeleteItemNames;
    public Image[] m_Triggers;
    public Image[] m_HideImages;
    public Image[] m_RayCastFalseImages;
    public Image[] m_ShowImages;
    public Image[] m_RayCastTrueImages;
    public Image[] m_InVisiableImages;
    public Image[] m_VisiableImages;

    internal bool m_LockOpend;
    private bool m_Inited;

    /// <summary>
    /// Lets a lock placed in the scene work without being opened through Init; the flag stops
    /// listeners being added a second time.
    /// </summary>
    void Start()
    {
        if (m_Inited)
            return;

        Init();
    }

    public override void Init(params object[] parameters)
    {
        base.Init(parameters);
        m_Inited = true;

        for (int i = 0;i < m_Triggers.Length; i++)
        {
            // Copies the index so each listener keeps its own value rather than the shared loop
            // variable.
            int myIndex = i;
            m_Triggers[i].GetComponent<Button>().onClick.AddListener(() => 
            {
                Btn_TriggerClick(myIndex);
            });
        }
    }

    public virtual void LockOpen(string parameters = null)
    {
        m_LockOpend = true;
        Window_Bag myBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for(int i = 0; i < m_DeleteItemNames.Length; i++)
        {
            myBag.DeleteItem(m_DeleteItemNames[i]);
        }
        for (int i = 0;i < m_Triggers.Length;i++)
        {
            m_Triggers[i].raycastTarget = false;
        }
        for(int i = 0;i < m_HideImages.Length;i++)
        {
            m_HideImages[i].Hide();
        }
        for(int i = 0;i < m_ShowImages.Length;i++)
        {
            m_ShowImages[i].Show();
        }
        for (int i = 0; i < m_VisiableImages.Length; i++)
        {
            m_VisiableImages[i].Visiable();
        }
        for (int i = 0; i < m_InVisiableImages.Length; i++)
        {
            m_InVisiableImages[i].InVisiable();
        }
        for (int i = 0;i < m_RayCastTrueImages.Length; i++)
        {
            m_RayCastTrueImages[i].raycastTarget = true;
        }
        for (int i = 0; i < m_RayCastFalseImages.Length; i++)
        {
            m_RayCastFalseImages[i].raycastTarget = false;
        }
        if (m_CompleteClose)
        {
            // Closes after 0.5 s, and only if the pop is still active by then.
            CoroutineManager.Instance.DelayStart(0.5f, () => 
            {
                if(gameObject.activeInHierarchy)
                LevelManager.Instance.ClosePop();
            });
        }    
        // Passes the opening parameter, such as the matched key index, to a method of that name on
        // the level; no receiver is required.
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, parameters, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Btn_TriggerClick(int index)
    {

    }
}
