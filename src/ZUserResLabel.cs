/*
 * Base class for resource count labels. Subclasses call Init, then call Sync with each new count.
 * Sync skips one update after a pause event for this item type and ignores a count that is already
 * shown. Otherwise it plays an animation supplied by a UserResSyncAnim event, or writes the count
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserResLabel : ZUserResourceTarget
{
	protected bool _syncPause;
	protected bool _hasInitValue;
    protected long _initValue;
    protected ILabelUpdateAnim _anim;
    long _currentDisplayCount;

	/// <summary>
	/// Subclasses return their own item type, which the event listeners in Init use as a filter.
	/// </summary>
	protected virtual ZUserData.ItemType GetItemType()
    {
        return ZUserData.ItemType.INVALID;
    }

    public void SetInitValue(long value)
    {        
        _hasInitValue = true;
        _initValue = value;
    }

    protected void Init()
    {
        _syncPause = false;
        // Starts at a value that real counts are not expected to match, so the first Sync always
        // shows its count.
        _currentDisplayCount = -111111111L;

        var ec = GetEventComp();
        // A pause makes exactly the next Sync return early and clears itself. The shown count is
        // not recorded, so a later Sync with the same count still displays.
        ec.Listen<GameEvents.UserResSyncPause>(evt =>
            {
                if (evt.type == GetItemType())
                {
                    _syncPause = true;
                }
            });

        // The supplied animation applies to the next Sync only. When notify is set, a
        // UserResNotify for this type is sent at once.
        ec.Listen<GameEvents.UserResSyncAnim>(evt => 
            {          
                if (evt.type == GetItemType())
                {
                    _anim = evt.animInfo;
                    if (evt.notify)
                    {
                        ec.Send(GameEvents.UserResNotify.Create(GetItemType()));
                    }
                }
            });
    }

    protected void Sync(Text label, long count)
    {
        if (_syncPause)
        {
            _syncPause = false;
            return;
        }

        if (_currentDisplayCount == count)
        {
            return;
        }

        // A count-up still running from an earlier change stops here, so the label ends on this count.
        StopAllCoroutines();
        var lastCount = _currentDisplayCount;
        _currentDisplayCount = count;
        if (_anim != null)
        {            
            _anim.Run(this, label, lastCount, _currentDisplayCount);           
        }
        else
        {
            label.text = GameUtils.ToLocalizedString(count, "F0");
        }
        // Cleared after each use, so later updates write the text directly unless a new animation
        // arrives.
        _anim = null;
    }


    public virtual void OnRunLabelSyncAnim() { }

}
