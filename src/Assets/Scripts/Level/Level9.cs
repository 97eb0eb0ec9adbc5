/*
 * Plays the outcomes of a level in which cola or water is dragged onto targets, each outcome
 * chosen by which public method the scene calls. Four handlers report failure and one,
 * DragL9Water2, reports success, all through LevelBase. The drink handlers swap the man's images
 * and restore them one second later. The other handlers change the black character's image or
 * enlarge the cola, then show monitor object 1 on failure or 0 on success after 0.5 s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level9 : LevelBase
{
    public Image m_BlackNormal;
    public Image m_BlackDoubt;
    public Image m_ManNormal;
    public Image m_ManShocked;
    public Image m_RightHand;
    public Image m_DrinkWater;
    public Image m_DrinkCola;
    public Image m_ColaBig;
    public GameObject[] m_MonitorGo;
    public void DragL9Cola0()
    {
        Failed(2f);
        m_DrinkCola.enabled = true;
        m_RightHand.enabled = m_ManNormal.enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink);
        // After the one-second drinking image, the normal man and his right hand come back, so the
        // level is shown as it was before.
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_DrinkCola.enabled = false;
            m_RightHand.enabled = m_ManNormal.enabled = true;
        });
    }
    public void DragL9Cola1()
    {
        Failed(2f);
        m_BlackNormal.enabled = false;
        m_BlackDoubt.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[1].SetActive(true);
        });
    }
    public void DragL9Water0()
    {
        Failed(2f);
        m_DrinkWater.enabled = true;
        m_RightHand.enabled = m_ManNormal.enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_drink);
        CoroutineManager.Instance.DelayStart(1f, () =>
        {
            m_DrinkWater.enabled = false;
            m_RightHand.enabled = m_ManNormal.enabled = true;
        });
    }
    public void DragL9Water1()
    {
        Failed(2f);
        m_BlackNormal.enabled = false;
        m_BlackDoubt.enabled = true;
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[1].SetActive(true);
        });
    }
    public void DragL9Water2()
    {
        Success(2f);
        m_ColaBig.enabled = true;
        m_ManShocked.enabled = true;
        // Only this handler shows monitor object 0. The failing handlers show index 1 instead.
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo[0].SetActive(true);
        });
    }
}
