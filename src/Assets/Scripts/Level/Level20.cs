/*
 * Spawns balloons with a random title and sprite every 1–3 seconds until the player uses a bag
 * item on the window. WindowClick checks the selected item: the plain bucket calls Failed and
 * sends a spinning bucket into the balloon layer, then raises the ghost and shows the monitor. The
 * water bucket calls Success, fills water, plays rain and swaps the normal face for the sad one.
 * Both branches stop the balloon loop and consume the item.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Level20 : LevelBase
{
    public Image m_Normal;
    public Image m_Sad;
    public Image m_Bucket;
    public Image m_WaterBucket;
    public Image m_Water;
    public RectTransform m_RainTrans; 
    public RectTransform m_BalloonParent;
    public RectTransform m_GhostTrans;
    public GameObject m_BalloonGo;
    public Sprite[] m_BalloonSprites;
    public GameObject m_MonitorGo;
    public PlayFrameBySprites m_LegAnim;

    private string[] m_Titles = new string[] { "高考加油！", "中考加油！", "金榜题名！", "名列前茅！", "独占鳌头！", "加官晋爵！", "蟾宫折挂！", };
    /// <summary>
    /// Balloons here are popped and reused before a new one is instantiated.
    /// </summary>
    public Stack<L20Balloon> m_BalloonStacks = new Stack<L20Balloon>();

    void Start()
    {
        StartCoroutine(BalloonLoop());
    }

    public void WindowClick()
    {
        var window = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (window.IsSelect("L20Bucket"))
        {
            Failed(4f, true, false);
            // Stops BalloonLoop, since it is this component's coroutine, so no balloons spawn
            // after the outcome.
            StopAllCoroutines();
            window.UseItem(true);

            m_Bucket.enabled = true;
            m_Bucket.rectTransform.SetAsLastSibling();
            // Loops forever, with a full turn every 0.1 seconds.
            m_Bucket.rectTransform.DORotate(new Vector3(0, 0, -360), 0.1f, RotateMode.FastBeyond360).SetLoops(-1);
            m_Bucket.rectTransform.DOAnchorPos(new Vector2(55, 170), 0.5f).OnComplete(() =>
            {
                // worldPositionStays true keeps the bucket's on-screen spot, so the next Y move is
                // measured in the balloon layer.
                m_Bucket.rectTransform.SetParent(m_BalloonParent, true);
                m_Bucket.rectTransform.DOAnchorPosY(-360, 0.5f).OnComplete(() =>
                {
                    m_GhostTrans.DOAnchorPosY(200, 6);
                    CoroutineManager.Instance.DelayStart(1, () =>
                    {
                        m_MonitorGo.SetActive(true);
                    });
                });
            });
        }
        else if (window.IsSelect("L20WaterBucket"))
        {
            Success(4f, true, false);
            StopAllCoroutines();
            window.UseItem(true);

            m_WaterBucket.enabled = true;
            m_Water.DOFillAmount(1, 0.25f);
            CoroutineManager.Instance.DelayStart(1, () =>
            {
                m_WaterBucket.enabled = m_Water.enabled = false;
                m_RainTrans.DOScale(Vector3.one, 0.25f).SetEase(Ease.OutBounce).OnComplete(() =>
                {
                    m_RainTrans.GetComponent<PlayFrameBySprites>().Play();
                    CoroutineManager.Instance.DelayStart(0.5f, () =>
                    {
                        m_Normal.enabled = false;
                        m_Sad.enabled = true;
                        m_LegAnim.Stop();
                    });
                });
            });
        }
    }

    IEnumerator BalloonLoop()
    {
        while (true)
        {
            GameObject go;
            if (m_BalloonStacks.Count > 0)
            {
                go = m_BalloonStacks.Pop().gameObject;
            }
            else
            {
                go = Instantiate(m_BalloonGo);
                // Passing false keeps the prefab's local layout under the new parent.
                go.GetComponent<RectTransform>().SetParent(m_BalloonParent, false);
            }

            // The int Random.Range excludes its max, so both indexes stay within the arrays.
            go.GetComponent<L20Balloon>().Init(m_Titles[Random.Range(0, m_Titles.Length)], m_BalloonSprites[Random.Range(0, m_BalloonSprites.Length)], this);

            yield return new WaitForSeconds(Random.Range(1f, 3f));
        }
    }
}
