/*
 * A four-digit phone keypad puzzle and a photo-taking sequence shown as a bag pop. Each digit
 * press fills one on-screen slot, and the fourth press checks the code. A correct code removes the
 * password item from the bag and shows the unlocked view. A wrong code shakes the pop, then clears
 * the entry. The photo button plays a timed flash and shake chain, then closes the pop and tells
 * Level14 the photo was taken.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class L14Phone : BagPopBase
{
    public Image m_Wink;
    public RectTransform m_Flash;
    public Text[] m_PhoneTexts;
    public GameObject m_OpenGo;
    public GameObject m_PurchaseGo;
    public GameObject m_PhotoGo;

    /// <summary>
    /// Digits typed so far; its length is also the index of the next slot to reveal.
    /// </summary>
    private string m_MyKey = string.Empty;
    /// <summary>
    /// Code that the four typed digits must equal exactly.
    /// </summary>
    private string m_Key = "9527";

    /// <summary>
    /// Called by each keypad button with its digit. For example, presses 1, 2, 3, 4 turn slots 0 to
    /// 3 black and build "1234". At length 4 that is compared with m_Key and, since it differs, the
    /// failure branch runs.
    /// </summary>
    public void Btn_NumberClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        // Colours the slot before the digit is appended, so slot i shows the i-th press.
        m_PhoneTexts[m_MyKey.Length].color = Color.black;
        m_MyKey += index;
        if (m_MyKey.Length > 3)
        {
            if (m_MyKey.Equals(m_Key))
            {
                WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).DeleteItem("L14Password");
                m_OpenGo.SetActive(true);
            }
            else
            {
                // Blocks all UI input while the shake plays, so no press can land in the middle of
                // the reset.
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                for (int i = 0; i < m_PhoneTexts.Length; i++)
                    m_PhoneTexts[i].color = Color.red;
                // A 0.5 s horizontal shake. Its completion hides every slot, empties the entry and
                // unblocks input, ready for a new attempt.
                transform.DOShakePosition(0.5f, new Vector3(15f, 0f, 0f), 100, 90, false, true).OnComplete(() =>
                {
                    for (int i = 0; i < m_PhoneTexts.Length; i++)
                        m_PhoneTexts[i].color = Color.clear;
                    m_MyKey = string.Empty;
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
        }
    }

    public void Btn_Purchase()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        m_PurchaseGo.SetActive(true);
    }

    /// <summary>
    /// Blocks input, then runs a nested chain of delays. At 0.5 s the flash shows and spins. Six
    /// screen shakes follow, 0.25/0.1 s apart, ending about 1.55 s after the click, when the pop
    /// closes and the level's LookPhoto runs.
    /// </summary>
    public void Btn_Photo()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        UIRoot.Instance.m_LoadingBg.raycastTarget = true;
        m_PhotoGo.SetActive(true);
        CoroutineManager.Instance.DelayStart(0.5f, () => 
        {
            SoundManager.Instance.PlayEffect(SoundName.effect_wink, 1f);
            m_Wink.enabled = true;
            // Scales the flash to full size in 0.25 s while the rotation below spins it one full
            // turn in 0.5 s.
            m_Flash.DOScale(Vector3.one, 0.25f);
            m_Flash.DORotate(new Vector3(0f, 0f, -360f), 0.5f, RotateMode.FastBeyond360);
            CoroutineManager.Instance.DelayStart(0.25f, () => 
            {
                m_Wink.enabled = false;
                MyUtility.Shake(3);
                CoroutineManager.Instance.DelayStart(0.1f, () => 
                {
                    MyUtility.Shake(3);
                    CoroutineManager.Instance.DelayStart(0.25f, () => 
                    {
                        MyUtility.Shake(3);
                        CoroutineManager.Instance.DelayStart(0.1f, () => 
                        {
                            MyUtility.Shake(3);
                            SoundManager.Instance.PlayEffect(SoundName.ui_success, 1f);
                            CoroutineManager.Instance.DelayStart(0.25f, () => 
                            {
                                MyUtility.Shake(3);
                                CoroutineManager.Instance.DelayStart(0.1f, () =>
                                {
                                    MyUtility.Shake(3);
                                    Btn_Close();
                                    (LevelManager.Instance.m_LevelNow as Level14).LookPhoto();
                                });
                            });
                        });
                    });
                });
            });
        });
        
    }
}
