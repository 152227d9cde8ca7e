using System;
using UnityEngine;

/// <summary>
/// Base of the game's components: the object's event component, animations with a callback at
/// their end, and delayed calls.
/// </summary>
public class ZComponentBase : MonoBehaviour
{
    private ZGameEventComponent _eventComp;

    public ZGameEventComponent GetEventComp()
    {
        if (_eventComp == null)
        {
            _eventComp = GetComponent<ZGameEventComponent>();
            if (_eventComp == null)
            {
                _eventComp = gameObject.AddComponent<ZGameEventComponent>();
            }
        }
        return _eventComp;
    }

    /// <summary>
    /// Plays the clip on this object's Animation and calls back after its length; returns the length.
    /// </summary>
    public float PlayAnimation(string clip, Action callback = null)
    {
        return PlayObjectAnimation(gameObject, clip, callback);
    }

    public float PlayObjectAnimation(GameObject go, string clip, Action callback)
    {
        float length = 0f;
        Animation anim = go != null ? go.GetComponent<Animation>() : null;
        if (anim != null && anim.GetClip(clip) != null)
        {
            anim.Play(clip);
            length = anim.GetClip(clip).length;
        }
        if (callback != null)
        {
            Delay(length, callback);
        }
        return length;
    }

    /// <summary>
    /// Calls the action after the given seconds; with none (an animation without a clip) at once.
    /// </summary>
    public void Delay(float seconds, Action action)
    {
        if (seconds <= 0f)
        {
            if (action != null)
            {
                action();
            }
            return;
        }
        MonoBehaviourExt.Delay(this, seconds, action);
    }
}
