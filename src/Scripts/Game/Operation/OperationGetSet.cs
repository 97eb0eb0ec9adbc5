/*
 * Click operation that, after the shared Execute, hides and shows the listed images and turns
 * raycast targeting on or off for others, changing which images receive pointer events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OperationGetSet : OperationClick
{
    public Image[] m_InVisiable;
    public Image[] m_Visiable;
    public Image[] m_Raycast;
    public Image[] m_InRaycast;

    protected override void Execute()
    {
        base.Execute();
        for (int i = 0; i < m_InVisiable.Length; i++)
            m_InVisiable[i].InVisiable();
        for (int i = 0; i < m_Visiable.Length; i++)
            m_Visiable[i].Visiable();
        for (int i = 0; i < m_Raycast.Length; i++)
            m_Raycast[i].raycastTarget = true;
        for (int i = 0; i < m_InRaycast.Length; i++)
            m_InRaycast[i].raycastTarget = false;
    }
}
