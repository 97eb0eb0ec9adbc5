/*
 * Runs one puzzle level's scene. While the object is enabled, a looping DOTween sequence plays the
 * character's idle motion: the left hand swaps between two images as it rotates, the head and leg
 * frame animations run, and the pen wiggles. SetL8Key1 and head clicks made with a selected bag
 * item stop that loop and reset the hand pose. They then call Failed or Success, and one of the
 * monitor objects is shown after a short delay. A head click uses up the bag item only when the
 * selected item is one of the three it checks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Level8 : LevelBase
{
    public Image[] m_Faces;
    public Image[] m_LeftHands;
    public Image m_Blower;
    public RectTransform m_PenTrans;
    public RectTransform m_JokerTrans;
    public RectTransform m_BirdTrans;
    public PlayFrameBySprites m_HeadNormalAnim;
    public PlayFrameBySprites m_HeadBlowAnim;
    public PlayFrameBySprites m_LegAnim;
    public GameObject m_DizznessGo;
    public GameObject[] m_ManGos;
    public GameObject[] m_MonitorGos;
    public GameObject m_AnswerEffect;

    /// <summary>
    /// Shared by OnEnable, OnDisable and the outcome handlers; each outcome rewinds it before
    /// killing it, so tweened targets return to their start values instead of freezing mid-motion.
    /// </summary>
    Sequence m_Tweener;
    private void OnEnable()
    {
        // One cycle lasts 0.25 + 4×0.25 + 0.25 + 14×0.1 + 2 = 4.9 seconds. The final SetLoops(-1)
        // applies to the whole sequence, so the cycle repeats until the sequence is killed.
        m_Tweener = DOTween.Sequence()
            .Append(m_LeftHands[0].rectTransform.DORotate(new Vector3(0, 0, -36), 0.25f).SetEase(Ease.Linear))
            .AppendCallback(() =>
            {
                m_LeftHands[0].enabled = false;
                m_LeftHands[1].enabled = true;
                m_HeadNormalAnim.Play();
            })
            .Append(m_LeftHands[1].rectTransform.DORotate(Vector3.zero, 0.25f).SetLoops(4, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_LeftHands[0].enabled = true;
                m_LeftHands[1].enabled = false;
            })
            .Append(m_LeftHands[0].rectTransform.DORotate(Vector3.zero, 0.25f))
            .AppendCallback(()=> 
            {
                m_LegAnim.Play();
            })
            .Append(m_PenTrans.DOAnchorPosX(-45, 0.1f).SetLoops(14, LoopType.Yoyo))
            .AppendInterval(2).SetLoops(-1);
    }

    private void OnDisable()
    {
        // The sequence is killed without completing; OnEnable builds a new one, so re-enabling
        // restarts the idle loop from the beginning.
        m_Tweener.Kill(false);
    }
    public void SetL8Key1()
    {
        Failed(3f);
        SoundManager.Instance.PlayEffect(SoundName.effect_spring);
        SoundManager.Instance.PlayEffect(SoundName.effect_surprise);
        // Rewinding does not reverse the callbacks' enabled-flag changes, so the hand images,
        // their rotation and the frame animations are reset by hand below.
        m_Tweener.Rewind(true);
        m_Tweener.Kill(false);
        m_LegAnim.Stop();
        m_HeadNormalAnim.Stop();
        m_LeftHands[0].enabled = true;
        m_LeftHands[1].enabled = false;
        m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
        m_ManGos[0].SetActive(false); m_ManGos[1].SetActive(true);
        // The joker scales to full height in 0.2 s, and 0.5 s later the second monitor object
        // appears; this is the same object the failing head-click path shows.
        DOTween.Sequence()
            .Append(m_JokerTrans.DOScaleY(1, 0.2f))
            .AppendInterval(0.5f)
            .AppendCallback(()=> 
            {
                m_MonitorGos[1].SetActive(true);
            });

    }
    public void SetL8Bug()
    {
        // The bird waits 0.5 s, then moves to the target anchored position over 0.5 s.
        m_BirdTrans.DOAnchorPos(new Vector2(-94, 115), 0.5f).SetDelay(0.5f);
    }
    public void Btn_HeadClick()
    {
        var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        // Selecting the bug or the apple leads to Failed, and the bug is checked first when
        // choosing the reaction; selecting the blower leads to Success; any other selection
        // returns without using the item.
        if(bag.IsSelect("L8Apple") || bag.IsSelect("L8Bug"))
        {
            MyUtility.Shake(1);
            if(bag.IsSelect("L8Bug"))
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_surprise);

                m_ManGos[0].SetActive(false);
                m_ManGos[1].SetActive(true);
            }
            else
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_hitTable);
                m_Faces[0].enabled = false;
                m_DizznessGo.SetActive(true);
            }
            Failed(3f);
            m_Tweener.Rewind(true);
            m_Tweener.Kill(false);
            m_LegAnim.Stop();
            m_HeadNormalAnim.Stop();
            m_LeftHands[0].enabled = true;
            m_LeftHands[1].enabled = false;
            m_LeftHands[0].rectTransform.rotation = Quaternion.identity;

            // The second monitor object appears 0.5 s after the click.
            CoroutineManager.Instance.DelayStart(0.5f, () =>
            {
                m_MonitorGos[1].SetActive(true);
            });
        }
        else if(bag.IsSelect("L8Blower"))
        {
            Success(3f);
            SoundManager.Instance.PlayEffect(SoundName.effect_fan);
            m_Tweener.Rewind(true);
            m_Tweener.Kill(false);
            m_LegAnim.Stop();
            m_HeadNormalAnim.Stop();
            m_HeadBlowAnim.Play();
            m_LeftHands[0].enabled = true;
            m_LeftHands[1].enabled = false;
            m_LeftHands[0].rectTransform.rotation = Quaternion.identity;
            m_Blower.enabled = true;
            m_Faces[0].enabled = false;
            m_Faces[1].enabled = true;
            // The delays nest, so the answer effect shows 0.2 s after the click and the first
            // monitor object 0.2 + 0.8 = 1.0 s after it.
            CoroutineManager.Instance.DelayStart(0.2f, () =>
            {
                m_AnswerEffect.SetActive(true);
                CoroutineManager.Instance.DelayStart(0.8f, () =>
                {
                    m_MonitorGos[0].SetActive(true);
                });
            });
        }
        else return;
        // Only the two matching branches reach this line; the else-return keeps an unrelated
        // selected item from being used.
        bag.UseItem(true);
    }
}
