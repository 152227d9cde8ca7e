/*
 * Shows a count as one or two digit sprites loaded by path, and centres a two-digit pair
 * horizontally using their texture widths.
 */
using UnityEngine;

public class ZEraseNumView : MonoBehaviour
{
    public SpriteRenderer tenDigit;
    public SpriteRenderer unitDigit;

    public void SetNum(int num)
    {
        // Values up to 10 use the unit renderer alone, so 10 loads the sprite path ending
        // "m3_num_10". Negative values are clamped to 0.
        if (num < 11)
        {
            tenDigit.gameObject.SetActive(false);
            if (num < 0)
            {
                num = 0;
            }
            unitDigit.sprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Match3/Texture/elements/m3_num_" + num.ToString());
            unitDigit.transform.localPosition = Vector3.zero;
        }
        else if (num >= 11)
        {
            tenDigit.gameObject.SetActive(true);
            // From 11 upward the value is split into digits; for example, 37 gives a tens digit of
            // 3 and a unit digit of 7.
            int one = num % 10;
            int ten = num / 10;
            Sprite oneSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Match3/Texture/elements/m3_num_" + one.ToString());
            Sprite tenSprite = Singleton<ZResourceManager>.Instance.CreateSync<Sprite>("Match3/Texture/elements/m3_num_" + ten.ToString());
            unitDigit.sprite = oneSprite;
            tenDigit.sprite = tenSprite;

            float tenWidth = tenSprite.texture.width * 1f;
            float oneWidth = oneSprite.texture.width * 1f;
            float totalWidth = tenWidth + oneWidth;
            // The pair is centred on the origin: with widths 40 and 30 the offset is 35, so the
            // tens digit sits at -15 and the unit digit at 20.
            float offset = totalWidth / 2;

            float x1 = -offset + tenWidth / 2;
            float x2 = -offset + tenWidth + oneWidth / 2;
            tenDigit.transform.localPosition = new Vector3(x1, 0, 0);
            unitDigit.transform.localPosition = new Vector3(x2, 0, 0);
        }
    }
}
