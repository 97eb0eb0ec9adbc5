/*
 * Steps a UI Image's sprite through m_SpriteList in a coroutine, either as forward loops or as
 * ping-pong sweeps, waiting in scaled or unscaled time. When the repeat count runs out it disables
 * or destroys the GameObject. Play chooses the coroutine by m_RealTime, OnEnable calls it when
 * m_PlayOnEnable is set, and Stop and OnDisable halt all coroutines. The two coroutines differ
 * only in the wait type they use.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayFrameBySprites : MonoBehaviour
{
    /// <summary>
    /// 武器圖片
    /// </summary>
    private Image m_MyImage;

    /// <summary>
    /// 圖片陣列
    /// </summary>
    public Sprite[] m_SpriteList;

    /// <summary>
    /// 圖片播放模式
    /// </summary>
    public PlayFrameType m_PlayType;

    /// <summary>
    /// 圖片播放結束事件
    /// </summary>
    public PlayFrameEndType m_EndType;

    /// <summary>
    /// 開始的時候自動播放，反之則需要讓其他物件呼叫
    /// </summary>
    public bool m_PlayOnEnable = true;

    /// <summary>
    /// 重複次數
    /// </summary>
    public int m_RepeatTime = -1;

    /// <summary>
    /// 播放速度
    /// </summary>
    [Range(0, 1)]
    public float m_PlaySpd;

    /// <summary>
    /// 開始前延遲多久開始
    /// </summary>
    public float m_StartDelay;

    /// <summary>
    /// 循環間的延遲
    /// </summary>
    public float m_LoopDelay;

    /// <summary>
    /// 是否為RealTime
    /// </summary>
    public bool m_RealTime;

    /// <summary>
    /// 計時器
    /// </summary>
    private float m_Timer;

    /// <summary>
    /// Requires an Image on the same GameObject, since the coroutines write its sprite.
    /// </summary>
    private void Awake()
    {
        //初始元件
        m_MyImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        //開始就判斷自動播放
        if (m_PlayOnEnable) Play();
    }

    private void OnDisable()
    {
        // Stopping here means a re-enabled object restarts from the start delay and the first
        // sprite.
        StopAllCoroutines();
    }

    /// <summary>
    /// 播放
    /// </summary>
    public void Play()
    {
        // Play does not stop a running playback, so calling it again while one runs starts a
        // second coroutine on the same Image.
        if (m_RealTime)
            StartCoroutine("AnimStartRealTime");
        else
            StartCoroutine("AnimStart");
    }

    /// <summary>
    /// 停止（提供外部使用）
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 這次的播放結束
    /// </summary>
    private void End()
    {
        // Any other end type leaves the object active with the last sprite shown.
        switch (m_EndType)
        {
            case PlayFrameEndType.Disable:
                // Deactivating triggers OnDisable, which stops the coroutine that called End.
                gameObject.SetActive(false);
                break;

            case PlayFrameEndType.Destroy:
                Destroy(this.gameObject);
                break;
        }
    }

    /// <summary>
    /// 動畫播放
    /// </summary>
    /// <returns></returns>
    private IEnumerator AnimStart()
    {
        //等待設定的延遲時間
        yield return new WaitForSeconds(m_StartDelay);

        //等待多少時間
        switch (m_PlayType)
        {
            case PlayFrameType.Loop:
                // Counts down until zero, so a positive m_RepeatTime gives that many passes and 0
                // skips straight to End. A negative value, such as the default -1, keeps looping
                // in practice forever. The loop delay also follows the last pass, before End.
                for (int i = m_RepeatTime; i != 0; i--)
                {
                    for (int i2 = 0; i2 < m_SpriteList.Length; i2++)
                    {
                        m_MyImage.sprite = m_SpriteList[i2];
                        yield return new WaitForSeconds(m_PlaySpd);
                    }

                    //重複循環
                    yield return new WaitForSeconds(m_LoopDelay);
                }

                End();
                break;

            case PlayFrameType.PingPong:
                // With 4 sprites the order is 0,1,2,3,2,1,0,1 and so on: passing an end flips
                // direction and steps back two, so each end sprite is shown once per bounce. Each
                // one-way sweep uses one repeat.
                int direction = 1;
                var time = m_RepeatTime;
                var index = 0;

                while (time != 0)
                {
                    m_MyImage.sprite = m_SpriteList[index];

                    index += direction;

                    if (index > m_SpriteList.Length - 1)
                    {
                        direction = -direction;
                        // Max and Min keep the index valid for a one-sprite array, where stepping
                        // back two would leave the range.
                        index = Mathf.Max(0, index + 2 * direction);
                        time--;
                    }
                    else if (index < 0)
                    {
                        direction = -direction;
                        index = Mathf.Min(m_SpriteList.Length - 1, index + 2 * direction);
                        time--;
                        // The loop delay is waited only on bouncing off the first sprite, not the
                        // last.
                        yield return new WaitForSeconds(m_LoopDelay);
                    }

                    yield return new WaitForSeconds(m_PlaySpd);
                }

                End();
                break;

            // Other play types end right after the start delay without changing the sprite.
            default:
                End();
                break;
        }
    }

    /// <summary>
    /// 動畫播放 RealTime
    /// </summary>
    /// <returns></returns>
    private IEnumerator AnimStartRealTime()
    {
        //等待設定的延遲時間
        yield return new WaitForSecondsRealtime(m_StartDelay);

        //等待多少時間
        switch (m_PlayType)
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so this version keeps playing while
            // time is scaled to zero.
            case PlayFrameType.Loop:
                for (int i = m_RepeatTime; i != 0; i--)
                {
                    for (int i2 = 0; i2 < m_SpriteList.Length; i2++)
                    {
                        m_MyImage.sprite = m_SpriteList[i2];
                        yield return new WaitForSecondsRealtime(m_PlaySpd);
                    }

                    //重複循環
                    yield return new WaitForSecondsRealtime(m_LoopDelay);
                }

                End();
                break;

            case PlayFrameType.PingPong:
                int direction = 1;
                var time = m_RepeatTime;
                var index = 0;

                while (time != 0)
                {
                    m_MyImage.sprite = m_SpriteList[index];

                    index += direction;

                    if (index > m_SpriteList.Length - 1)
                    {
                        direction = -direction;
                        index = Mathf.Max(0, index + 2 * direction);
                        time--;
                    }
                    else if (index < 0)
                    {
                        direction = -direction;
                        index = Mathf.Min(m_SpriteList.Length - 1, index + 2 * direction);
                        time--;
                        yield return new WaitForSecondsRealtime(m_LoopDelay);
                    }

                    yield return new WaitForSecondsRealtime(m_PlaySpd);
                }

                End();
                break;

            default:
                End();
                break;
        }
    }
}
