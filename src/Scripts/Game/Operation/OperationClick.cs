/*
 * Runs Execute on a pointer click, but when m_SelectItemName is set, only if that item is
 * currently selected in the bag window.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OperationClick : OperationBase, IPointerClickHandler
{
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(m_SelectItemName))
        {
            if (!WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect(m_SelectItemName))
                return;
        }
        Execute();
    }
}
