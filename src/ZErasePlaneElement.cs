/*
 * Animates a shadow below a main transform in one DOTween sequence. The shadow slides 256 units
 * down while shrinking to 80% scale, holds, then slides back.
 */
using UnityEngine;
using DG.Tweening;

public class ZErasePlaneElement : MonoBehaviour
{
    public Transform shadow;
    public Transform main;
    public SpriteRenderer shadowSprite;

    void Start()
    {
        // Draws the shadow on the "Element" sorting layer, one order above the sand layer.
        shadowSprite.sortingLayerName = "Element";
        shadowSprite.sortingOrder = TaldaVel.ZEraseDefine.ElementLayerToOrder(TaldaVel.ZElementLayer.SAND) + 1;
    }

    public void SetShadow(float duration)
    {
        float status = 0f;
        // Each leg lasts 0.5 seconds whatever the duration argument is.
        float halfDuration = 1.0f / 2;
        Sequence sequence = DOTween.Sequence();
        // The shadow position is recomputed from main's current position at every step, so it
        // follows main as it moves; at status 1 it sits 256 units below at scale 0.8.
        Tween tween1 = DOTween.To(() => status, param =>
        {
            status = param;
            var pos = main.position;
            pos.y -= 256 * status;
            shadow.position = pos;
            float scale = 1 - 0.2f * status;
            shadow.localScale = new Vector3(scale, scale, 1);
        }, 1, halfDuration);
        sequence.Append(tween1);
        // The hold is duration minus 1, so the whole sequence spans the given duration; for
        // example, 3 gives 0.5 + 2 + 0.5.
        sequence.AppendInterval(duration - 1);

        float reStatus = 1f;
        Tween tween2 = DOTween.To(() => reStatus, param =>
        {
            reStatus = param;
            var pos = main.position;
            pos.y -= 256 * reStatus;
            shadow.position = pos;
            float scale = 1 - 0.2f * reStatus;
            shadow.localScale = new Vector3(scale, scale, 1);
        }, 0, halfDuration);
        sequence.Append(tween2);
    }
}
