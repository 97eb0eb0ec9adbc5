/*
 * On each open, loads the current level's hint image, named Tip plus the level's numeric value,
 * sizes it natively and resets the content position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//提示
public class Window_Tip : WindowBase
{
    public Image m_TipPic;
    public RectTransform m_ContentTrans;

    public override void Open()
    {
        base.Open();
        m_TipPic.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, "Tip" + (int)LevelManager.Instance.m_LevelNow.m_LevelName);
        m_TipPic.SetNativeSize();
        m_ContentTrans.anchoredPosition = Vector2.zero;
    }
    public override void Close()
    {
        base.Close();
    }
}
