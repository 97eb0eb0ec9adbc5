/*
 * Draggable UI element that runs the shared operation when it is dropped inside a target
 * rectangle. OnBeginDrag arms the drag only if any required bag item is selected, and records the
 * start position. OnDrag follows the pointer, clamped to m_Min and m_Max. OnEndDrag tests the
 * targets, then either executes or, with m_FailedReverse, snaps back and sends Reverse. On
 * success, the listed images are shown or hidden and switched on or off as raycast targets.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OperationDrag : OperationBase, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public Image[] m_InVisiable;
    public Image[] m_Visiable;
    public Image[] m_Raycast;
    public Image[] m_InRaycast;
    public Vector2 m_Max = new Vector2(9999, 9999);
    public Vector2 m_Min = new Vector2(-9999, -9999);
    public Vector2[] m_TargetPosMax;
    public Vector2[] m_TargetPosMin;
    public bool m_FailedReverse;

    public RectTransform m_trans { get; protected set; }
    public RectTransform m_parent { get; protected set; }
    protected Vector2 m_RegionPos;

    protected Vector2 m_Offset;
    protected bool m_StartDrag = false;

    /// <summary>
    /// m_Offset is the sizeDelta captured once here, so later size changes do not alter the drag
    /// offset.
    /// </summary>
    private void Start()
    {
        m_trans = GetComponent<RectTransform>();
        m_parent = m_trans.parent.GetComponent<RectTransform>();
        m_Offset = m_trans.sizeDelta;
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (!string.IsNullOrEmpty(m_SelectItemName))
        {
            var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (!window.IsSelect(m_SelectItemName))
            {
                return;
            }
        }

        // m_StartDrag gates OnDrag and OnEndDrag, so a refused drag leaves the element in place
        // and runs nothing.
        m_StartDrag = true;
        m_RegionPos = m_trans.anchoredPosition;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!m_StartDrag)
            return;

        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, Camera.main, out localPoint);
        // The point is shifted left by the width and up by the height; for example, with width 100
        // and height 50, (300, 200) becomes (200, 250) before clamping.
        localPoint.x -= m_Offset.x;
        localPoint.y += m_Offset.y;

        localPoint.x = Mathf.Clamp(localPoint.x, m_Min.x, m_Max.x);
        localPoint.y = Mathf.Clamp(localPoint.y, m_Min.y, m_Max.y);
        m_trans.anchoredPosition = localPoint;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!m_StartDrag)
            return;
        m_StartDrag = false;
        if (CheckSuccess())
            Execute();
        else if (m_FailedReverse)
        {
            m_trans.anchoredPosition = m_RegionPos;
            LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + "Reverse", SendMessageOptions.DontRequireReceiver);
        }
    }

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

    bool CheckSuccess()
    {
        int i;
        // The first rectangle with inclusive bounds that contains the position wins, and its index
        // is appended to the message, so index 2 sends m_OperationName + "2". m_TargetPosMin needs
        // at least as many entries as m_TargetPosMax.
        for (i = 0; i < m_TargetPosMax.Length; i++)
        {
            if (m_trans.anchoredPosition.x >= m_TargetPosMin[i].x && m_trans.anchoredPosition.x <= m_TargetPosMax[i].x
                && m_trans.anchoredPosition.y >= m_TargetPosMin[i].y && m_trans.anchoredPosition.y <= m_TargetPosMax[i].y)
                break;
        }
        if (i >= m_TargetPosMax.Length)
            return false;
        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName + i, SendMessageOptions.DontRequireReceiver);

        return true;
    }
}
