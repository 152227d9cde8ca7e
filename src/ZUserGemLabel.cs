/*
 * Gem count label. When a Text component is present it passes each Gem event's count to the base
 * Sync, and first shows any value given through SetInitValue.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserGemLabel : ZUserResLabel
{
    Text label;

    void Start()
    {          
        label = GetComponent<Text>();
        if (label != null)
        {
            Init();
            var ec = GetEventComp();
            ec.Listen<UserDataProps.Gem> (evt => 
			{               
				Sync(label, evt.count);
            });

            if (_hasInitValue)
            {
                Sync(label, _initValue);
            }
        }        
    }

	protected override ZUserData.ItemType GetItemType()
	{
		return ZUserData.ItemType.GEM;
	}

    public override void OnRunLabelSyncAnim()
    {
        base.OnRunLabelSyncAnim();
    }
}
