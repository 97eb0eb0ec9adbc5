/*
 * Shared effect of a scene operation: it plays a sound, adds items to the bag, removes items, then
 * sends m_OperationName with m_Parameters to the current level. The bag window must already exist,
 * since GetWindow returns null otherwise. Subclasses decide when Execute runs.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class OperationBase : MonoBehaviour
{
    public string m_OperationName;
    public string m_SelectItemName;
    public string[] m_GetItemNames;
    public string[] m_DeleteItemNames;
    public string m_Parameters;
    public string m_SoundName;

    protected virtual void Execute()
    {
        if (!string.IsNullOrEmpty(m_SoundName))
            {
            SoundManager.Instance.PlayEffect(m_SoundName);
            // With a named sound, the item sound also plays only when this operation grants items;
            // with no sound named, the item sound plays every time.
            if (m_GetItemNames.Length > 0)
                SoundManager.Instance.PlayEffect(SoundName.ui_item);
        }
        else
            SoundManager.Instance.PlayEffect(SoundName.ui_item);

            var bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        for (int i = 0; i < m_GetItemNames.Length; i++)
            bag.GetItem(GameDataManager.GetBagInfo(m_GetItemNames[i]), true, false);

        for (int i = 0; i < m_DeleteItemNames.Length; i++)
            bag.DeleteItem(m_DeleteItemNames[i]);

        LevelManager.Instance.m_LevelNow.SendMessage(m_OperationName, m_Parameters,SendMessageOptions.DontRequireReceiver);
    }
}
