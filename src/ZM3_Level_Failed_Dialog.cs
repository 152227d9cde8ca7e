/*
 * Level-failed dialog that shows its normal or unlimited panel, then after showtime seconds closes
 * itself and calls the callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZM3_Level_Failed_Dialog : ZGameDialogBase
{
    public GameObject normal;
    public GameObject unlimited;

    public void Init(float showtime, bool isUnlimited, System.Action callback)
    {
        this.normal.SetActive(!isUnlimited);
        this.unlimited.SetActive(isUnlimited);
        StartCoroutine(Wait(showtime, callback));
    }

    private IEnumerator Wait(float time, System.Action callback)
    {
        // WaitForSeconds counts scaled time. The coroutine stops if this GameObject is disabled or
        // destroyed first, and in that case callback never runs.
        yield return new WaitForSeconds(time);
        this.OnClose();
        callback();
    }
}
