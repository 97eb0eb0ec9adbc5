/*
 * Plays a level where a looping sequence swings the phone hand and the head, shows the happy face,
 * starts the leg animation and wiggles the pen. A head click ends it. Btn_HeadClick needs an item
 * selected in the bag window and stops the loop. It then picks one of three outcomes from the
 * chosen item and the hand's current x position, and uses up the item afterwards.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Level5 : LevelBase
{
    public Image m_Normal;
    public Image m_Happy;
    public Image m_Sad;
    public Image m_Angry;

    public RectTransform m_PhoneTrans;
    public RectTransform m_HandPhoneTrans;
    public RectTransform m_HeadTrans;
    public RectTransform m_PenTrans;
    public GameObject[] m_MonitorGos;
    public PlayFrameBySprites m_LegAnim;
    
    private Sequence m_Tweener;

    private void OnEnable()
    {
        // Per pass: from 0 to 0.5s the hand moves to x 35 while the head turns to 60°. From 0.5 to
        // 1.0s the head returns to 25° and the hand to x 5. Then come 1.6s of pen wiggle (16 yoyo
        // steps of 0.1s) and a 2s pause.
        m_Tweener = DOTween.Sequence()
            .Append(m_HandPhoneTrans.DOAnchorPosX(35, 0.5f))
            .Insert(0, m_HeadTrans.DORotate(new Vector3(0f, 0f, 60f), 0.5f))
            .AppendCallback(() =>
            {
                m_Happy.enabled = true;
            })
            .Append(m_HeadTrans.DORotate(new Vector3(0f, 0f, 25f), 0.5f))
            .Insert(0.5f, m_HandPhoneTrans.DOAnchorPosX(5, 0.5f))
            .AppendCallback(() =>
            {
                m_LegAnim.Play();
            })
            .Append(m_PenTrans.DOAnchorPosX( -50f, 0.1f).SetLoops(16, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_Happy.enabled = false;
            })
            .AppendInterval(2f)
            .SetLoops(-1);
    }

    private void OnDisable()
    {
        m_Tweener.Kill();
    }

    public void Btn_HeadClick()
    {
        Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (bag.m_SelectedItem == null)
        {
            // A click with no selected item does nothing and leaves the loop running.
            return;
        }
        
        m_Tweener.Kill();
        m_LegAnim.Stop();

        SoundManager.Instance.PlayEffect(SoundName.effect_stick);
        MyUtility.Shake();
        
        if (bag.IsSelect("L5Mop"))
        {
            // Snaps the hand and head to fixed values, since the loop was killed wherever it
            // happened to be.
            m_HandPhoneTrans.anchoredPosition = new Vector2(10.25f, -15f);
            m_HeadTrans.rotation = Quaternion.Euler(0f, 0f, 25f);
            
            m_Normal.enabled = m_Happy.enabled = false;
            m_Angry.enabled = true;
            
            CoroutineManager.Instance.DelayStart(0.5f, () => { m_MonitorGos[1].SetActive(true); });

            Failed();
        }
        else
        {
            // x 20 lies between the loop's rest position 5 and its peak 35, so this branch is
            // taken only when the click lands while the hand is raised toward the peak.
            if (m_HandPhoneTrans.anchoredPosition.x >= 20f)
            {
                m_HandPhoneTrans.GetComponent<Image>().enabled = m_Happy.enabled = false;
                m_PhoneTrans.GetComponent<Image>().enabled = m_Sad.enabled = true;
                // The phone flies right to x 55 while it falls to y -90 with a bounce ease, both
                // over 1s.
                m_PhoneTrans.DOAnchorPosX( 55f, 1f);
                m_PhoneTrans.DOAnchorPosY( -90, 1f).SetEase(Ease.OutBounce);

                CoroutineManager.Instance.DelayStart(0.5f, () => { m_MonitorGos[0].SetActive(true); });

                Success();
            }
            else
            {
                m_HandPhoneTrans.GetComponent<Image>().enabled = m_Happy.enabled = false;
                m_PhoneTrans.GetComponent<Image>().enabled = m_Sad.enabled = true;
                
                CoroutineManager.Instance.DelayStart(0.5f, () => { m_MonitorGos[1].SetActive(true); });

                Failed();
            }
        }
        
        // Reached by all three outcomes, so the selected item is spent whether the level succeeds
        // or fails.
        bag.UseItem();
    }
}
