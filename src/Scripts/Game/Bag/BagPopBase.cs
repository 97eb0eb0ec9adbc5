/*
 * Base for pops opened from a bag item. The first Init parameter is stored as that item's name. On
 * close, the bag is told either to delete the item and destroy this pop, when m_IsDelete is set,
 * or just to mark the item's pop as closed. With no item name, closing only hides the pop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class BagPopBase : PopBase
{
    public string m_BagItemName { get; protected set; }

    protected bool m_IsDelete;

    public override void Init(params object[] parameters)
    {
        base.Init(parameters);
        if(parameters.Length > 0)
            m_BagItemName = (string)parameters[0];
    }

    public override void Close()
    {
        base.Close();
        if (!string.IsNullOrEmpty(m_BagItemName))
        {
            if (m_IsDelete)
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem(m_BagItemName);
                LevelManager.Instance.DestroyBagPop(m_BagItemName);
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).CloseBagPop(m_BagItemName);
            }
        }
    }
}
