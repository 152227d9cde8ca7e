using UnityEngine;

/// <summary>
/// Reacts to a game event by showing a dialog for choosing between two copies of the user's data.
/// </summary>
public class ZAccountLogic :ZLogicBase
{
#region const
#endregion
#region exports
#endregion

#region properties
#endregion
#region functions
	protected override void registerEvents ()
	{
		ZGameEventComponent eventComp = GetEventComp();
        // On a profile merge conflict, opens the data-change dialog.
        eventComp.Listen<GameEvents.UserProfilesMergeConflict>(evt =>
        {
            var diag = Singleton<ZUIManager>.Instance.PushDialog("Main_Data_Change_Dialog", null) as ZMainDataChangeDialog;
            // Passes the local runtime user data first and the server copy second.
            diag.Init(Singleton<ZGameRuntime>.Instance.userData, Singleton<ZAccountManager>.Instance.userDataServer);
        });
	}
#endregion
}
