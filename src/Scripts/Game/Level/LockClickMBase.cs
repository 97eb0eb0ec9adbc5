/*
 * Combination lock made of digit wheels. Each trigger index selects one wheel and steps it up by
 * one, wrapping 9 to 0. After every step, all wheel digits are joined into one string and checked
 * against m_Keys. A match opens the lock with the key's index, and there is no failure state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class LockClickMBase : LockBase
{
    public Text[] m_Text;
    public string[] m_Keys;

    protected int[] m_MyKey;

    public override void Init(params object[] parameters)
    {
        base.Init(parameters);
        m_MyKey = new int[m_Text.Length];
       
    }

    public override void Btn_TriggerClick(int index)
    {
        SoundManager.Instance.PlayEffect(SoundName.ui_item, 1f);
        // Example: wheels 0,0,9 and a click on wheel 2 give 0,0,0 and the string "000".
        m_Text[index].text = (m_MyKey[index] = (m_MyKey[index] + 1) % 10) + string.Empty;
        string myKey = string.Empty;
        for (int i = 0; i < m_MyKey.Length; i++)
            myKey += m_MyKey[i];
        for (int i = 0; i < m_Keys.Length; i++)
        {
            if (myKey.Equals(m_Keys[i]))
            {
                LockOpen(i + string.Empty);
                return;
            }
        }
    }
}
