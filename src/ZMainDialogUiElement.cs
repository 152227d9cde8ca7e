using DG.Tweening;
using UnityEngine;

/// <summary>
/// One element of the main dialog (coin, gem, beauty, heart, match-3 button) that ZMainDialog
/// shows and hides: hidden, it sits hideOffset away from where the prefab placed it and is
/// inactive; shown, it is active at its own place.
/// </summary>
public class ZMainDialogUiElement : ZComponentBase
{
    /// <summary>
    /// Length of the slide in seconds. ZMainDialog waits this long before it reports that the
    /// elements finished.
    /// </summary>
    public float duration = 0.3f;

    /// <summary>
    /// Where the element goes when hidden, from its shown place, in its parent's space.
    /// </summary>
    public Vector3 hideOffset = new Vector3(0f, 300f, 0f);

    private bool _inited = false;
    private Vector3 _shownPosition;
    private Tweener _tween;

    private void Awake()
    {
        InitShownPosition();
    }

    /// <summary>
    /// The shown place is the one the element has the first time it is used, so an element first
    /// reached while inactive still gets it.
    /// </summary>
    private void InitShownPosition()
    {
        if (_inited)
        {
            return;
        }
        _inited = true;
        _shownPosition = transform.localPosition;
    }

    private Vector3 TargetPosition(bool isVisible)
    {
        return isVisible ? _shownPosition : _shownPosition + hideOffset;
    }

    private void KillTween()
    {
        if (_tween != null)
        {
            _tween.Kill();
            _tween = null;
        }
    }

    /// <summary>
    /// Puts the element in its shown or hidden state at once, stopping any slide.
    /// </summary>
    public void actImmediately(bool isVisible)
    {
        InitShownPosition();
        KillTween();

        transform.localPosition = TargetPosition(isVisible);
        gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// Slides the element to its shown or hidden place over duration. Showing activates it first;
    /// hiding deactivates it when the slide ends.
    /// </summary>
    public void actVisually(bool isVisible)
    {
        InitShownPosition();
        KillTween();

        if (isVisible)
        {
            gameObject.SetActive(true);
        }

        Vector3 target = TargetPosition(isVisible);
        if (duration <= 0f || !gameObject.activeInHierarchy)
        {
            transform.localPosition = target;
            if (!isVisible)
            {
                gameObject.SetActive(false);
            }
            return;
        }

        _tween = transform.DOLocalMove(target, duration)
            .SetEase(isVisible ? Ease.OutBack : Ease.InBack)
            .OnComplete(() =>
            {
                _tween = null;
                if (!isVisible)
                {
                    gameObject.SetActive(false);
                }
            });
    }

    private void OnDestroy()
    {
        KillTween();
    }
}
