/*
 * A pooled balloon that floats up the screen with a label. It pops only when the bag's selected
 * pen matches its colour. Whether it drifts off the top or is popped and falls, it pushes itself
 * back onto the owning Level20's m_BalloonStacks for reuse.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class L20Balloon : MonoBehaviour
{
    public Image m_Balloon;
    public Image m_Boom;
    public Text m_Text;
    public RectTransform m_Trans;

    public Level20 m_Level;

    /// <summary>
    /// Resets a balloon taken from the pool. The integer Random.Range gives an x from -60 to 114.
    /// The balloon starts at y -150 and rises to 500 over 14 s.
    /// </summary>
    public void Init(string Title, Sprite BalloonSprite, Level20 Level)
    {
        m_Level = Level;
        m_Text.text = Title;
        m_Balloon.sprite = BalloonSprite;
        m_Boom.transform.localScale = Vector3.zero;
        m_Boom.enabled = m_Balloon.enabled = true;
        m_Trans.anchoredPosition = new Vector2(Random.Range(-60, 115), -150f);
        m_Trans.DOAnchorPosY(500f, 14f, false).OnComplete(() => 
        {
            // Returns the balloon to the pool when it leaves the top unpopped.
            m_Level.m_BalloonStacks.Push(this);
        });
        // Draws this balloon above the ones launched before it.
        m_Trans.SetAsLastSibling();
    }

    /// <summary>
    /// Killing the rise tween without completing it keeps its OnComplete from pushing the balloon.
    /// Only the fall's completion below pushes it. The burst image grows in 0.1 s, both images
    /// hide, and the empty balloon drops to -500 over 2 s.
    /// </summary>
    public void Boom()
    {
        SoundManager.Instance.PlayEffect(SoundName.effect_balloon, 1f);
        m_Trans.DOKill(false);
        m_Boom.rectTransform.DOKill(false);
        m_Boom.rectTransform.DOScale(Vector3.one, 0.1f).OnComplete(() => 
        {
            m_Boom.enabled = m_Balloon.enabled = false;
            m_Trans.DOAnchorPosY(-500f, 2f, false).OnComplete(() =>
            {
                m_Level.m_BalloonStacks.Push(this);
            });
        });
        
    }

    /// <summary>
    /// Colour is read from the balloon sprite's name. A click with no pen, or the wrong pen, does
    /// nothing.
    /// </summary>
    public void Btn_Click()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        Window_Bag myBag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        if (m_Balloon.sprite.name == "lv20RedBalloon" && myBag.IsSelect("L20RedPen"))
        {
                Boom();
        }
        else if (m_Balloon.sprite.name == "lv20BlueBalloon" && myBag.IsSelect("L20BluePen"))
        {
                Boom();
        }
        else if (m_Balloon.sprite.name == "lv20YellowBalloon" && myBag.IsSelect("L20YellowPen"))
        {
                Boom();

        }
        else if (m_Balloon.sprite.name == "lv20GreenBalloon" && myBag.IsSelect("L20GreenPen"))
        {
                Boom();
        }
    }
}
