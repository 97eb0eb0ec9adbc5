/*
 * Plays the three outcomes of a level, each chosen by which public method the scene calls. Every
 * method first reports the result to LevelBase with a delay (Failed or Success), then drives
 * images, sound and delayed steps through CoroutineManager. The outcome ends by switching the
 * active monitor object: index 1 on success, index 2 on the reverse drag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level7 : LevelBase
{
    public Image m_BlinderEffect;
    public Image m_BlinderBig;
    public Image m_Shock;
    public PlayFrameBySprites m_HandAnim;
    public GameObject[] m_MonitorGos;
    public GameObject m_FearGo;
    public void SetL7Scissors()
    {
        Failed(2f);
        m_FearGo.SetActive(true);
        SoundManager.Instance.PlayEffect(SoundName.effect_scissor);
    }
    public void DragBlinder()
    {
        Success(3f);
        m_HandAnim.Stop();
        m_BlinderBig.enabled = true;
        // The big blinder grows to full scale in 0.25 s. Only when the tween ends do the crow
        // sound and shock appear, and one second later the monitor switch happens.
        m_BlinderBig.rectTransform.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_crow);
            m_Shock.enabled = true;
            CoroutineManager.Instance.DelayStart(1f, () =>
            {
                m_BlinderBig.enabled = false;
                m_MonitorGos[0].SetActive(false);
                m_MonitorGos[1].SetActive(true);
            });
        });
    }
    public void DragBlinderReverse()
    {
        Failed(2f);
        m_HandAnim.Stop();
        m_Shock.enabled = m_BlinderEffect.enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_hitHand);
        MyUtility.Shake(1);
        // The nested delays add up, so the monitor switch comes 0.6 s after the call. The flash
        // effect is hidden separately at 0.25 s.
        CoroutineManager.Instance.DelayStart(0.1f, () =>
        {
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[0].SetActive(false);
                m_MonitorGos[2].SetActive(true);
            });
        });
        CoroutineManager.Instance.DelayStart(0.25f, () => 
        {
            m_BlinderEffect.enabled = false;
        });


    }
}
