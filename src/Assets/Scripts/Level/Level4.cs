/*
 * Runs a level where a looping sequence sends a wave along m_WaveToPlayer[1]: it fills the image,
 * then drains it from the opposite end. Two handlers replace that loop with a one-shot sequence.
 * SetL4Helmet1 reports failure, plays a longer wave exchange, then restarts the loop and kills it
 * once 6 seconds have passed since the click. SetL4Helmet2 reports success, kills the loop and
 * plays the helmet-breaking ending. Every step that flips a wave image's fillOrigin to 1 is
 * followed by a reset to 0 before that image fills again.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Level4 : LevelBase
{
    public Image m_Shock;
    public Image m_Angry;
    public Image m_Face;

    public Image[] m_Eyes;

    public Image[] m_WaveToPlayer;
    public Image[] m_WaveBrust;

    public PlayFrameBySprites m_HandAnim;
    public PlayFrameBySprites m_PlayerHelmetAnim;
    public PlayFrameBySprites m_XHelmetAnim;
    
    private Sequence m_Tweener;

    private void OnEnable()
    {
        // One pass plays the sound, fills over 0.5s, then switches fillOrigin to 1 so the 0.5s
        // drain empties from the far end. It then resets the origin, plays the hand animation,
        // waits 3s and repeats forever.
        m_Tweener = DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave);
            })
            .Append(m_WaveToPlayer[1].DOFillAmount(1f, 0.5f))
            .AppendCallback(() => m_WaveToPlayer[1].fillOrigin = 1)
            .Append(m_WaveToPlayer[1].DOFillAmount(0f, 0.5f))
            .AppendCallback(() => { m_WaveToPlayer[1].fillOrigin = 0; m_HandAnim.Play();})
            .AppendInterval(3)
            .SetLoops(-1);
    }

    private void OnDisable()
    {
        // Kills without completing, so the remaining callbacks of the pass are not run.
        m_Tweener.Kill(false);
    }

    public void SetL4Helmet1()
    {
        Failed(6f);
        // The one-shot sequence below restarts the loop at about 4.5s, so this delayed kill stops
        // it again roughly 1.5s later.
        CoroutineManager.Instance.DelayStart(6, () =>
        {
            m_Tweener.Kill();
        });
        
        // With auto-kill off, the rewound loop stays alive at its start so the last callback below
        // can Restart it. Its wave image is then zeroed by hand, and m_WaveToPlayer[0] starts with
        // origin 1.
        m_Tweener.SetAutoKill(false);
        m_Tweener.Rewind();
        m_WaveToPlayer[1].fillAmount = m_WaveToPlayer[1].fillOrigin = 0;
        m_WaveToPlayer[0].fillOrigin = 1;
        
        DOTween.Sequence()
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave);
            })
            .Append(m_WaveToPlayer[1].DOFillAmount(1f, 0.5f))
            .AppendCallback(() => m_WaveToPlayer[1].fillOrigin = 1)
            .Append(m_WaveToPlayer[1].DOFillAmount(0f, 0.5f))
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave);
            })
            .Insert(0.5f, m_WaveToPlayer[0].DOFillAmount(1f, 0.5f))
            .AppendCallback(() => m_WaveToPlayer[0].fillOrigin = m_WaveToPlayer[1].fillOrigin = 0)
            .Append(m_WaveToPlayer[0].DOFillAmount(0f, 0.5f))
            .Append(m_Angry.DOFillAmount(1f, 1f))
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_electricWave, 3f);
            })
            .Append(m_WaveToPlayer[0].DOFillAmount(1f, 0.5f))
            .Insert(2.5f, m_WaveToPlayer[1].DOFillAmount(1f, 0.5f))
            .Insert(2.5f, m_WaveToPlayer[2].DOFillAmount(1f, 0.5f))
            .AppendCallback(() =>
            {
                SoundManager.Instance.PlayEffect(SoundName.effect_broken);
                MyUtility.Shake();
                foreach (var image in m_WaveToPlayer)
                {
                    image.fillOrigin = 1;
                }
                m_PlayerHelmetAnim.Play();
                m_Angry.enabled = false;
            })
            .Append(m_WaveToPlayer[0].DOFillAmount(0f, 0.5f))
            .Insert(3f, m_WaveToPlayer[1].DOFillAmount(0f, 0.5f))
            .Insert(3f, m_WaveToPlayer[2].DOFillAmount(0f, 0.5f))
            .AppendCallback(() =>
            {
                m_Shock.enabled = false;
                m_WaveToPlayer[1].fillAmount = m_WaveToPlayer[1].fillOrigin = 0;
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                m_Tweener.SetAutoKill();
                m_Tweener.Restart();
            });
    }

    public void SetL4Helmet2()
    {
        Success(5f);
        // Rewinding before the kill puts the loop's wave image back to its starting fill, so it is
        // not left mid-animation.
        m_Tweener.Rewind();
        m_Tweener.Kill();
        DOTween.Sequence().Append(m_Angry.DOFillAmount(1f, 1))
            .AppendCallback(() => {m_XHelmetAnim.Play();SoundManager.Instance.PlayEffect(SoundName.effect_broken);MyUtility.Shake();})
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                m_Eyes[0].enabled = m_Eyes[1].enabled = m_Face.enabled = true;
                // Each eye spins -360° per second at a linear rate, forever. FastBeyond360 lets
                // the rotation pass a full turn instead of taking the shortest path.
                m_Eyes[0].rectTransform.DORotate(new Vector3(0f, 0f, -360f), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                m_Eyes[1].rectTransform.DORotate(new Vector3(0f, 0f, -360f), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
                // The three burst images fill together, flip origin, drain together, reset and
                // pause 0.5s. Each pass lasts 1.5s, and SetLoops(2) plays it twice.
                DOTween.Sequence()
                    .AppendCallback(() =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.effect_electricWave, 3f);
                    })
                    .Append(m_WaveBrust[0].DOFillAmount(1f, 0.5f))
                    .Insert(0, m_WaveBrust[1].DOFillAmount(1f, 0.5f)).Insert(0, m_WaveBrust[2].DOFillAmount(1f, 0.5f))
                    .AppendCallback(() => m_WaveBrust[0].fillOrigin = m_WaveBrust[1].fillOrigin = m_WaveBrust[2].fillOrigin = 1)
                    .Append(m_WaveBrust[0].DOFillAmount(0f, 0.5f))
                    .Insert(0.5f, m_WaveBrust[1].DOFillAmount(0f, 0.5f))
                    .Insert(0.5f, m_WaveBrust[2].DOFillAmount(0f, 0.5f))
                    .AppendCallback(() => m_WaveBrust[0].fillOrigin = m_WaveBrust[1].fillOrigin = m_WaveBrust[2].fillOrigin = 0)
                    .AppendInterval(0.5f)
                    .SetLoops(2);
            });

    }
}
