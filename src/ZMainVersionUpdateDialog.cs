/*
 * Version update prompt: opens the store update link or plays a close animation and destroys
 * itself.
 */
using UnityEngine;

public class ZMainVersionUpdateDialog : ZComponentBase
{
    public AnimationClip animClose;

    public void OnUpdate()
    {
        Application.OpenURL(ZGameConfig.ShopUpdateUrl);
    }

    public void OnClose()
    {
        // The object is destroyed only after the animClose animation finishes.
        PlayAnimation(animClose.name, delegate
        {
            UnityEngine.Object.Destroy(base.gameObject);
        });
    }
}
