/*
 * Puts the name from each Name event into this object's Text; no starting value is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZUserNameLabel : ZComponentBase
{
	private Text label;

	void Start ()
	{
		label = GetComponent<Text>();
		if (label != null)
		{
			var ec = GetEventComp();
			ec.Listen<UserDataProps.Name>(evt => 
			{
				label.text = evt.name;
			});
		}
	}
}
