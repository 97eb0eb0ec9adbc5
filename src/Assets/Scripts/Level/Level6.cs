/*
 * Runs a level built on a heat counter. L6Hot, MoveWindowReverse and L6MoveClound raise m_HotStep,
 * MoveWindowPositive lowers it, and CheckHot maps the count to one of three faces. When the count
 * reaches 2, CheckHot sets m_DropJackets, drops the jackets after 1s and ignores later changes.
 * L6Cold and L6Rain end the level through Failed, and SetL6Fire through Success, with delayed
 * swaps of body parts and objects.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level6 : LevelBase
{
    public Image[] m_Face;
    public Image[] m_Body;
    public Image[] m_Arm;
    public Image[] m_AirConSign;
    public Image[] m_Jackets;
    public Image m_Flash;
    public RectTransform[] m_PenTrans;
    public GameObject[] m_Portangonist;
    public GameObject m_Monitor;

    private bool m_AirHot;
    private bool m_DropJackets;
    /// <summary>
    /// Heat level read by CheckHot: 0 or less shows face 0, exactly 1 shows face 1, and 2 or more
    /// drops the jackets.
    /// </summary>
    private int m_HotStep;
    /// <summary>
    /// Makes L6Hot take effect once; later calls return early.
    /// </summary>
    private bool m_IsHot;

    private void OnEnable()
    {
        m_PenTrans[0].DOAnchorPosX( -30, 0.25f).SetLoops(-1, LoopType.Yoyo);
        m_PenTrans[1].DOAnchorPosX( -45, 0.25f).SetLoops(-1, LoopType.Yoyo);
    }

    public void L6Cold()
    {
        Failed();
        m_AirConSign[0].enabled = m_Face[2].enabled = m_Face[1].enabled = m_Face[0].enabled = false;
        m_AirConSign[1].enabled = m_Face[3].enabled = true;
        
        LevelManager.Instance.CloseAllPop();
    }
    
    public void L6Hot()
    {
        if(m_IsHot) return;
        
        // Example: after L6MoveClound the count is 1, so a first L6Hot makes it 2 and CheckHot
        // drops the jackets at once. Without the cloud the count only reaches 1 and face 1 shows.
        m_HotStep += 1;
        CheckHot();
        
        m_AirConSign[0].enabled = m_AirHot = true;
        m_IsHot = true;
        
        LevelManager.Instance.CloseAllPop();
    }

    public void MoveWindowPositive()
    {
        m_HotStep -= 1;
        CheckHot();
    }

    public void MoveWindowReverse()
    {
        m_HotStep += 1;
        CheckHot();
    }

    public void L6MoveClound()
    {
        // Changes the count without calling CheckHot, so the face only updates at the next call
        // that does.
        m_HotStep += 1;
    }
    
    public void L6Rain()
    {
        Failed(3f);
        m_Face[0].enabled = m_Face[2].enabled = m_Face[1].enabled = false;
        m_Face[3].enabled = true;
        SoundManager.Instance.PlayEffect(SoundName.effect_rain);
        
        // Flash keeps looping until the coroutine stops, as it does when this object is
        // deactivated. The flash image shows for one frame, then stays off for a random 0.5 to 1s.
        StartCoroutine(Flash());
    }

    public void SetL6Fire()
    {
        Success(4f);
        m_Face[2].enabled = true;
        m_Face[1].enabled = false;
        SoundManager.Instance.PlayEffect(SoundName.effect_burn);
        SoundManager.Instance.PlayEffect(SoundName.effect_pant);
        // Two nested 1s delays. At 1s the body and arm switch to index 2 and the second pen is
        // hidden. At 2s the protagonist objects swap and the monitor appears.
        CoroutineManager.Instance.DelayStart(1, () =>
        {
            m_Body[0].enabled = m_Arm[0].enabled = false;
            m_Body[2].enabled = m_Arm[2].enabled = true;
            m_PenTrans[1].gameObject.SetActive(false);
            
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                m_Portangonist[0].SetActive(false);
                m_Portangonist[1].SetActive(true);
                m_Monitor.SetActive(true);
            });
        });
    }

    private void CheckHot()
    {
        // Once the jackets have dropped, later count changes no longer alter the faces.
        if(m_DropJackets) return;
        
        if (m_HotStep <= 0)
        {
            m_Face[0].enabled = true;
            m_Face[1].enabled = m_Face[2].enabled = false;
        }
        else if (m_HotStep == 1)
        {
            m_Face[0].enabled = m_Face[2].enabled = false;
            m_Face[1].enabled = true;
        }
        else
        {
            m_Face[0].enabled = m_Face[1].enabled = false;
            m_DropJackets = m_Face[2].enabled = true;

            SoundManager.Instance.PlayEffect(SoundName.effect_pant);
            // After 1s the panting face gives way to face 1. The jacket images appear, with body 0
            // and arm 0 in place of body 1 and arm 1.
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                m_Face[2].enabled = m_Arm[1].enabled = m_Body[1].enabled = false;
                m_Face[1].enabled = m_Jackets[1].enabled = m_Jackets[0].enabled = m_Arm[0].enabled = m_Body[0].enabled = true;
            });
        }
    }

    private IEnumerator Flash()
    {
        while (true)
        {
            m_Flash.enabled = true;
            yield return null;
            m_Flash.enabled = false;
            yield return new WaitForSeconds(Random.Range(0.5f, 1f));
        }
    }
}
