/*
 * Shows or hides the target object from the unlimited-energy flag whenever an energy event
 * arrives. Nothing is applied in Start itself, so the target keeps its scene state until the first
 * event.
 */
using UnityEngine;

public class ZUnlimitedEnergyComp : ZComponentBase {
	public  GameObject target;
	public bool activeWhenUnlimited;

	void Start()
	{
		ZGameEventComponent eventComp = GetEventComp (); 	
		eventComp.Listen<UserDataProps.Energy> ((UserDataProps.Energy e) => {
			if (target == null)
				return;
			bool isUnlimited = Singleton<ZGameRuntime>.Instance.userData.energyData.hasUnlimitedEnergy;
			// activeWhenUnlimited chooses which state shows the target: true shows it while energy
			// is unlimited, false shows it only while energy is limited.
			if (activeWhenUnlimited) {
				target.SetActive (isUnlimited);
			} else {
				target.SetActive (!isUnlimited);
			}
		});
	}
}
