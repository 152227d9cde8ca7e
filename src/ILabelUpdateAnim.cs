using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// How a resource label shows its next change from one count to another.
/// </summary>
public interface ILabelUpdateAnim
{
    void Run(ZUserResLabel owner, Text label, long from, long to);
}

/// <summary>
/// Shows the new count at once.
/// </summary>
public class LableUpdateAnimNone : ILabelUpdateAnim
{
    public void Run(ZUserResLabel owner, Text label, long from, long to)
    {
        label.text = GameUtils.ToLocalizedString(to, "F0");
    }
}

/// <summary>
/// Counts the label from the old value to the new one over a short time.
/// </summary>
public class LabelUpdateAnimCommon : ILabelUpdateAnim
{
    public float duration = 0.5f;

    public void Run(ZUserResLabel owner, Text label, long from, long to)
    {
        owner.OnRunLabelSyncAnim();
        owner.StartCoroutine(Count(label, from, to));
    }

    private IEnumerator Count(Text label, long from, long to)
    {
        float elapsed = 0f;
        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            long value = from + (long)((to - from) * Mathf.Clamp01(elapsed / duration));
            label.text = GameUtils.ToLocalizedString(value, "F0");
            yield return null;
        }
        label.text = GameUtils.ToLocalizedString(to, "F0");
    }
}
