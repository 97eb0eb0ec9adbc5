/*
 * Level where the player must catch a hand at the right animation frame. While the level is
 * active, a looping tween shifts the eyes back and forth. A click counts only when the hand shows
 * the "answerHand3" sprite. It then reports success, stops all hand animations and eye movement,
 * and flashes an effect for 0.25 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class Level1 : LevelBase
{
    public Image m_Hand;
    public Image m_SadFace;
    public Image m_Monitor;
    public Image m_Effect;

    public PlayFrameBySprites[] m_HandAnims;


    public RectTransform m_EyeTrans;

    private Sequence m_Tweener;

    /// <summary>
    /// Eye loop is 0.3 + 0.45 + 0.2 + 0.3 = 1.25 s and repeats until killed, in OnDisable or on
    /// success.
    /// </summary>
    void OnEnable()
    {
        m_Tweener = DOTween.Sequence()
                            .Append(m_EyeTrans.DOAnchorPosX(0f, 0.3f, false))
                            .AppendInterval(0.45f)
                            .Append(m_EyeTrans.DOAnchorPosX(-2f, 0.2f, false))
                            .AppendInterval(0.3f)
                            .SetLoops(-1, LoopType.Restart);
    }

    void OnDisable()
    {
        m_Tweener.Kill(false);
    }

    public void CatchHand()
    {
        // Clicks on any other hand frame are ignored, with no failure.
        if (m_Hand.sprite.name == "answerHand3")
        {
            Success(2f, true);
            MyUtility.Shake(1);
            SoundManager.Instance.PlayEffect(SoundName.effect_hitHand, 1f);
            m_Tweener.Kill(false);
            for (int i = 0; i < m_HandAnims.Length; i++)
                m_HandAnims[i].Stop();
            m_SadFace.enabled = true;
            m_Monitor.enabled = true;
            m_Effect.enabled = true;
            CoroutineManager.Instance.DelayStart(0.25f, () => 
            {
                m_Effect.enabled = false;
            });
        }
    }
}
