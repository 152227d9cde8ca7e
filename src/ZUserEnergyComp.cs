/*
 * Energy display built on the resource label base. The count goes through the base Sync. Every
 * frame it switches between the limited and unlimited heart icons and shows the plus button only
 * when energy is neither full nor unlimited. The countdown text shows the remaining unlimited
 * time, a full message, or the time until the next heart, in that order of priority.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserEnergyComp : ZUserResLabel
{
    public GameObject limitedHeartGo;
    public GameObject unlimitedHeartGo;
    public Text energyCurValue;
    public GameObject plus;

    public Text cdValue;    
	


	/// <summary>
	/// Without energyCurValue no listener is added, though Update still drives the icons. On each
	/// Energy event the count is re-read from energyData rather than taken from the event.
	/// </summary>
	void Start () 
    {
        if (energyCurValue != null)
        {
            Init();
            var ec = GetEventComp();
            ec.Listen < UserDataProps.Energy >(e =>
            {
                Sync(energyCurValue, energyData.curValue);
            });

            if (_hasInitValue)
            {
                Sync(energyCurValue, _initValue);
            }
        }
	}
		
	/// <summary>
	/// Does nothing until user data with energy data exists.
	/// </summary>
	void Update ()
    {
        if (energyData == null)
        {
            return;
        }
		limitedHeartGo.SetActive(!energyData.hasUnlimitedEnergy);
		unlimitedHeartGo.SetActive(energyData.hasUnlimitedEnergy);
		if (energyCurValue != null)
		    energyCurValue.gameObject.SetActive(!energyData.hasUnlimitedEnergy);
		if (plus != null)
		    plus.SetActive(!energyData.hasFullEnergy && !energyData.hasUnlimitedEnergy);

		if (energyData.hasUnlimitedEnergy) {
            ZEnergyTimeFormatUtils.UpdateUnlimitedRemainTime (cdValue);
		} else if (energyData.hasFullEnergy)
			ZLocalizeLabel.SetText (cdValue, "TID_UI_ENERGY_FULL_RES");
		else 
            ZEnergyTimeFormatUtils.UpdateHeartCdTime(cdValue);
	}


	public void OnClicked()
	{
		Singleton<ZEventManager>.Instance.Send<GameEvents.ShowEnergyDialog>();
	}
		
	protected override ZUserData.ItemType GetItemType()
	{
		return ZUserData.ItemType.ENERGY;
	}

	private ZTableGameConfig.Entry gameConfig
	{
		get {
			return ZTableManager.Instance.GetGameConfigByID(1);
		}
	}

	/// <summary>
	/// Returns null while the runtime has no user data or no energy data, so every caller must
	/// check for null.
	/// </summary>
	private EnergyData energyData
	{
		get {            
			if (Singleton<ZGameRuntime>.Instance.userData == null ||
				Singleton<ZGameRuntime>.Instance.userData.energyData == null)
			{
				return null;
			}
			return Singleton<ZGameRuntime>.Instance.userData.energyData;
		}
	}

    public override void OnRunLabelSyncAnim()
    {
        base.OnRunLabelSyncAnim();
    }
}
