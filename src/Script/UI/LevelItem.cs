/*
 * Holds the sign image, lock mask and name text for one level entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour
{
    public Image m_LevelSign;
    public Image m_LockMask;
    public Text m_LevelName;
    Window_Start m_WindowStart;

    public void Init(Window_Start WindowStart,LevelName LevelName)
    {
        
    }
}
