/*
 * Keeps a Text label in step with the user's coin count. Start finds the Text, runs the base Init,
 * listens for coin events and applies any initial value the base class holds. Without a Text
 * component nothing is registered.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserCoinLabel : ZUserResLabel
{
	private Text label;
	
	void Start ()
	{
		label = GetComponent<Text> ();
		if (label != null) {
			
			Init ();
			
			ZGameEventComponent eventComp = GetEventComp ();
			eventComp.Listen<UserDataProps.Coin>((UserDataProps.Coin evt)=>{
				Sync (label, evt.count);
			});
				
			if(_hasInitValue)
			{
				Sync(label,_initValue);
			}
		}
	}
	
	override protected ZUserData.ItemType GetItemType ()
	{
		return ZUserData.ItemType.COIN;
	}
	
	public override void OnRunLabelSyncAnim ()
	{
		base.OnRunLabelSyncAnim ();
	}
}
