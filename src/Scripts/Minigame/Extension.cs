/*
 * Extension methods for UGUI Text and Image that set a Text from the language manager by ID, fade
 * alpha to 1 or 0 over one second with DOTween, snap alpha instantly, optionally set
 * raycastTarget, and scramble a Text into a check mark. Each fade and alpha method first completes
 * any tweens already running on the target, so an older fade cannot overwrite the new value.
 */
using DG.Tweening;
using UnityEngine.UI;

public static class Extension
{
    public static void SetText(this Text Text, LanguageID LanguageID)
    {
        Text.text = LanguageManager.Instance.GetString(LanguageID);
    }

    public static void SetText(this Text Text, string ID)
    {
        Text.text = LanguageManager.Instance.GetString(ID);
    }

    public static Tweener Show(this Image Image)
    {
        // DOComplete(false) jumps any running tweens on this image to their end without firing
        // their callbacks, so the returned fade starts from that finished alpha.
        Image.DOComplete(false);
        return Image.DOFade(1, 1);
    }
    public static Tweener Hide(this Image Image)
    {
        Image.DOComplete(false);
        return Image.DOFade(0, 1);
    }

    public static Tweener Show(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete(false);
        // raycastTarget changes at once, not when the fade ends, so Hide(false) stops catching
        // clicks while the image is still fading out.
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(1, 1);
    }
    public static Tweener Hide(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete(false);
        Image.raycastTarget = RaycastTarget;
        return Image.DOFade(0, 1);
    }

    public static void InVisiable(this Image Image)
    {
        Image.DOComplete(false);
        // Color is a struct, so the alpha is edited on a copy and the whole color is assigned
        // back.
        var color = Image.color;
        color.a = 0;
        Image.color = color;
    }
    public static void InVisiable(this Image Image , bool RaycastTarget)
    {
        Image.DOComplete(false);
        var color = Image.color;
        color.a = 0;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }
    public static void Visiable(this Image Image)
    {
        Image.DOComplete(false);
        var color = Image.color;
        color.a = 1;
        Image.color = color;
    }
    public static void Visiable(this Image Image, bool RaycastTarget)
    {
        Image.DOComplete(false);
        var color = Image.color;
        color.a = 1;
        Image.color = color;
        Image.raycastTarget = RaycastTarget;
    }

    public static Tweener Show(this Text Text)
    {
        Text.DOComplete(false);
        return Text.DOFade(1, 1);
    }
    public static Tweener Hide(this Text Text)
    {
        Text.DOComplete(false);
        return Text.DOFade(0, 1);
    }
    public static Tweener Show(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete(false);
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(1, 1);
    }
    public static Tweener Hide(this Text Text, bool RaycastTarget)
    {
        Text.DOComplete(false);
        Text.raycastTarget = RaycastTarget;
        return Text.DOFade(0, 1);
    }
    public static void InVisiable(this Text Text)
    {
        Text.DOComplete(false);
        var color = Text.color;
        color.a = 0;
        Text.color = color;
    }
    public static void Visiable(this Text Text)
    {
        Text.DOComplete(false);
        var color = Text.color;
        color.a = 1;
        Text.color = color;
    }

    public static Tweener PasswordRight(this Text Text)
    {
        Text.DOComplete(false);
        // Scrambles all characters toward a check mark over half a second, with rich text enabled.
        return Text.DOText("✓", 0.5f, true, ScrambleMode.All, null);
    }
}
