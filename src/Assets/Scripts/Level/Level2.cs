/*
 * Runs a looping catch animation in which one character throws a ball to another, and the player
 * wins by tapping the ball mid-flight. OnEnable builds the loop and OnDisable kills it, so the
 * sequence is rebuilt each time the level is enabled. Btn_BallClick stops the loop and lets the
 * ball drop out of its current position.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Level2 : LevelBase
{
    public Image m_BallFly;
    public Image m_Ball;
    public Image[] m_Faces;
    public RectTransform[] m_HandTrans;
    public RectTransform m_PenTrans;
    public RectTransform m_HeadTrans;
    public PlayFrameBySprites m_LegAnim;
    public GameObject m_MonitorGo;

    private Sequence m_Tweener;

    /// <summary>
    /// On the timeline, hand 0 rotates from 0 to 0.25 s. The ball flies from 0.25 to 1.25 s while
    /// hand 1 and the head turn. The catch pose runs from 1.25 to 1.5 s, the pen yoyos for 16 × 0.1
    /// = 1.6 s, and a 2 s pause follows before the loop repeats without end.
    /// </summary>
    public void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
            .AppendCallback(() =>
            {
                m_BallFly.gameObject.SetActive(true);                
                m_BallFly.rectTransform.SetParent(m_HandTrans[0]);
                m_BallFly.rectTransform.anchoredPosition = new Vector2(-20, 37);
                m_BallFly.rectTransform.localRotation = Quaternion.identity;
            })
            .Append(m_HandTrans[0].DORotate(Vector3.zero, 0.25f))
            .AppendCallback(() =>
            {
                m_BallFly.enabled = true;
                // The ball accepts raycasts only during the flight, so a tap is only possible in
                // that window.
                m_Ball.raycastTarget = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_throw, 1);
            })
            .Append(m_BallFly.rectTransform.DOAnchorPosX(256, 1))
            .Insert(0.25f, m_HandTrans[1].DORotate(Vector3.zero, 0.25f))
            .Insert(0.25f, m_HeadTrans.DORotate(Vector3.zero, 0.25f))
            .AppendCallback(() =>
            {
                m_BallFly.enabled = false;
                m_Ball.raycastTarget = false;
                // The ball is re-parented to hand 1 so that it follows the catching hand's
                // rotation.
                m_BallFly.rectTransform.SetParent(m_HandTrans[1]);
                m_BallFly.rectTransform.anchoredPosition = new Vector2(-28, 33);
            })
            .AppendCallback(() =>
            {
                m_LegAnim.Play();
                m_Faces[0].enabled = false;
                m_Faces[1].enabled = true;
                SoundManager.Instance.PlayEffect(SoundName.effect_catch, 1);
            })
            .Append(m_HandTrans[1].DORotate(new Vector3(0, 0, 100), 0.25f))
            .Insert(1.25f, m_HandTrans[0].DORotate(new Vector3(0, 0, 90), 0.25f))
            .Insert(1.25f, m_HeadTrans.DORotate(new Vector3(0, 0, 25), 0.25f))
            .AppendCallback(() =>
            {
                m_BallFly.gameObject.SetActive(false);
            })
            .Append(m_PenTrans.DOAnchorPosX(-50, 0.1f).SetLoops(16, LoopType.Yoyo))
            .AppendCallback(() =>
            {
                m_LegAnim.Stop();
                m_Faces[1].enabled = false;
                m_Faces[0].enabled = true;
            })
            .AppendInterval(2).SetLoops(-1);
    }

    void OnDisable()
    {
        // Passing false kills the loop without jumping it to its end, so no pending callbacks
        // fire.
        m_Tweener.Kill(false);
    }

    public void Btn_BallClick()
    {
        Success(2f, true, false);
        MyUtility.Shake(1);
        SoundManager.Instance.PlayEffect(SoundName.effect_spring, 1);
        // The loop is stopped here so that no later callback re-parents or hides the ball while it
        // falls.
        m_Tweener.Kill(false);
        m_BallFly.enabled = false;
        // With worldPositionStays true, the ball keeps its on-screen spot when it leaves the hand.
        // SetAsLastSibling then draws it above the characters.
        m_BallFly.rectTransform.SetParent(transform, true);
        m_BallFly.rectTransform.SetAsLastSibling();
        m_BallFly.rectTransform.DOAnchorPosX(m_BallFly.rectTransform.anchoredPosition.x + 50, 0.5f);
        m_BallFly.rectTransform.DOAnchorPosY(-200, 0.5f).SetEase(Ease.OutBounce);
        m_Faces[0].enabled = false;
        m_Faces[2].enabled = true;

        // The 0.5 s delay matches the length of the bounce fall before the monitor appears.
        CoroutineManager.Instance.DelayStart(0.5f, () =>
        {
            m_MonitorGo.SetActive(true);
        });
    }
}
