using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's name: typed, or drawn at random from the player name table. A name that is empty
/// or holds a bad word is refused with a tip. From the settings it is the player's one rename; in
/// the first-time story it gives the player a name, and then it closes only with one.
/// </summary>
public class ZMainNameChangeDialog : ZGameDialogBase
{
    public InputField nameInput;
    public GameObject closeButton;

    private bool _isFte;

    private void Start()
    {
        nameInput.text = Singleton<ZGameRuntime>.Instance.userData.GetUserName();
    }

    public override void InitForFTE(string storyId)
    {
        _isFte = true;
        closeButton.SetActive(false);
        GetEventComp().Send(ZGameEventBase<GameEvents.StartChangeNameFte>.Create());
    }

    public void OnRandomName()
    {
        nameInput.text = ZUserDataUtils.GetRandomName();
    }

    public void OnConfirm()
    {
        string name = nameInput.text.Trim();
        if (name.Length == 0 || ZGameTableTools.IsNickNameBadWord(name))
        {
            GetEventComp().Send(GameEvents.PromptShowTip.Create(ZLocalizationManager.Instance.Translate("TID_CODE_NAME_ILLEGAL")));
            return;
        }

        var userData = Singleton<ZGameRuntime>.Instance.userData;
        if (_isFte)
        {
            // The first name is given, not changed: the one rename in the settings stays.
            userData.SetUserName(name);
            GetEventComp().Send(ZGameEventBase<GameEvents.EndChangeNameFte>.Create());
        }
        else
        {
            userData.UserChangedName(name);
        }
        CloseDialog();
    }
}
