/*
 * Keypad lock: each trigger press appends its index to a typed code shown in m_Text. A code equal
 * to any entry of m_Keys opens the lock with that entry's index. Reaching the longest key's length
 * without a match flashes the text red and clears it. A back button removes the last digit.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;


public class LockClickBase : LockBase
{
    public Text m_Text;
    public string[] m_Keys;

    protected string m_MyKey;
    protected int m_MaxLength;

    /// <summary>
    /// Example: keys "12" and "345" give m_MaxLength 3.
    /// </summary>
    public override void Init(params object[] parameters)
    {
        base.Init(parameters);
        for(int i = 0; i < m_Keys.Length; i++)
        {
            if (m_Keys[i].Length > m_MaxLength)
                m_MaxLength = m_Keys[i].Length;
        }
    }
    /// <summary>
    /// Four 0.1 s yoyo steps flash red and back twice. Triggers are disabled for the flash, then
    /// re-enabled, and the entry is cleared.
    /// </summary>
    public virtual void Failed(string parameters = null)
    {
        m_Text.DOColor(Color.red, 0.1f).SetLoops(4, LoopType.Yoyo).OnStart(() =>
        {
            for (int i = 0; i < m_Triggers.Length; i++)
                m_Triggers[i].raycastTarget = false;
        }).OnComplete(() =>
        {
            for (int i = 0; i < m_Triggers.Length; i++)
                m_Triggers[i].raycastTarget = true;

            m_Text.text = m_MyKey = string.Empty;
        });
    }

    /// <summary>
    /// With keys "12" and "345", pressing 1 then 2 opens with "0". Pressing 3, 4, 6 reaches length
    /// 3 without a match and fails. The match check runs first, so a shorter key is accepted before
    /// the length check.
    /// </summary>
    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        m_MyKey += index;
        m_Text.text = m_MyKey + string.Empty;
        for (int i = 0; i < m_Keys.Length; i++)
        {
            if (m_MyKey.Equals(m_Keys[i]))
            {
                LockOpen(i + string.Empty);
                return;
            }
        }
        if (m_MyKey.Length >= m_MaxLength)
            Failed();
    }

    public virtual void Btn_Back()
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        if (string.IsNullOrEmpty(m_MyKey))
            return;

        m_Text.text = m_MyKey = m_MyKey.Substring(0, m_MyKey.Length - 1);
    }
}
