using System;

/// <summary>
/// A step of the game's start that reports its progress and its end.
/// </summary>
public class InitTask
{
    private Action<float> _onProgress;
    private Action _onDone;

    public float progress { get; private set; }

    public bool isDone { get; private set; }

    public InitTask(Action<float> onProgress, Action onDone)
    {
        _onProgress = onProgress;
        _onDone = onDone;
    }

    public void SetProgress(float p)
    {
        progress = p;
        if (_onProgress != null)
        {
            _onProgress(p);
        }
    }

    public void Done()
    {
        isDone = true;
        if (_onDone != null)
        {
            _onDone();
        }
    }
}
