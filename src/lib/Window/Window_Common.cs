/*
 * Shows a fading, scaling marker wherever the player clicks on empty screen, and offers the
 * settings button. Update checks for a left click each frame and ShowClickEffect skips clicks that
 * land on UI.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Window_Common : WindowBase
{
    public Image m_ClickEffect;
    private Transform m_ClickEffectTrans;
    private Sequence m_ClickTweener;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        m_ClickEffectTrans = m_ClickEffect.rectTransform;

        // Fade over 0.5s runs together with a 0.3s scale to full size, both starting at time 0;
        // Restart replays both from their start values.
        m_ClickTweener = DOTween.Sequence().Append(m_ClickEffect.DOFade(0, 0.5f)).Insert(0,
            m_ClickEffectTrans.DOScale(Vector3.one, 0.3f)).SetAutoKill(false).Pause();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
            ShowClickEffect();
    }

    public void ShowClickEffect()
    {
        var selfData = new PointerEventData(EventSystem.current);
        selfData.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        UIRoot.Instance.m_UIRaycaster.Raycast(selfData, raycastResults);
        // Any UI hit under the pointer means the click belongs to a control, so no effect is
        // drawn.
        if (raycastResults.Count > 0)
            return;
        m_ClickEffectTrans.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        m_ClickTweener.Restart();
    }

    public void Btn_OpenSetting()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_notice);
        WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }
}
