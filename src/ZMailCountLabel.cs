/*
 * Drives the mail count badge from MailCount events. A count of zero hides numRoot; any other
 * count shows it with the number as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMailCountLabel : ZComponentBase
{
    public Text numLabel;
    public GameObject numRoot;
    private void Start()
    {
        var eventComp = GetEventComp();
        // Until the first event arrives, the badge keeps the state it was given in the scene.
        eventComp.Listen<GameEvents.MailCount>((GameEvents.MailCount evt) =>
           {
               var isZero = evt.count == 0;
               if (isZero)
               {
                   numRoot.SetActive(false);
               }
               else
               {
                   numRoot.SetActive(true);
                   numLabel.text = evt.count.ToString();
               }
           });
    }
}
