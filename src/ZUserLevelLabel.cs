/*
 * Shows the player's level in a Text, either as the bare number or through the usedTid translation
 * key with the level as its argument. It sets the value at Start if user data already exists, then
 * refreshes on UserDataLoaded and on Level events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserLevelLabel : ZComponentBase
{
    private Text _levelText;
    public string usedTid;

    private void Awake()
    {
        _levelText = GetComponent<Text>();
    }

    private void SetLevel(int level)
    {
        // Without a Text component every update does nothing.
        if (_levelText == null)
        {
            return;
        }
        string text;
        if (string.IsNullOrEmpty(usedTid))
        {
            text = level.ToString();
        }
        else
        {
            text = Singleton<ZLocalizationManager>.Instance.Translate(usedTid, level);
        }
        if (_levelText.text != text)
        {
            _levelText.text = text;
        }
    }

    void Start()
    {        
        if (Singleton<ZGameRuntime>.Instance != null &&
            Singleton<ZGameRuntime>.Instance.userData != null)
        {
            SetLevel(Singleton<ZGameRuntime>.Instance.userData.GetLevel());
        }
       
        var ec = GetEventComp();
        ec.Listen<GameEvents.UserDataLoaded>(evt =>
        {
            SetLevel(Singleton<ZGameRuntime>.Instance.userData.GetLevel());
        });
        ec.Listen<UserDataProps.Level>(e => 
		{              
            SetLevel(e.level);
		});
    }    
}
