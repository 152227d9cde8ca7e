/*
 * Disables the attached Button for cdTime seconds after each click so repeated clicks are ignored
 * until the cooldown ends. Each click starts a coroutine that turns the button off, waits, then
 * turns it back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Button))]
public class ZButtonCoolDown : MonoBehaviour {
    public float cdTime = 1.0f;
    // Use this for initialization
    void Start () {
        GetComponent<Button>().onClick.AddListener(()=>
        {
            StartCoroutine(OnBtnClick());
        });        
    }

    /// <summary>
    /// Deactivating the GameObject stops its coroutines, so a cooldown cut short would leave the
    /// button disabled; re-enabling here recovers from that.
    /// </summary>
    void OnEnable()
    {
        Button btn = GetComponent<Button>();
        btn.enabled = true;
    }

    IEnumerator OnBtnClick()
    {
        Button btn = GetComponent<Button>();
        btn.enabled = false;
        yield return new WaitForSeconds(cdTime);
        btn.enabled = true;
    }
}
