/*
 * Shared waiting spinner with reference counting. Each ShowWaiting call raises a depth count and
 * shows one lazily loaded dialog; HideWaiting lowers the count and hides the dialog only when it
 * reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;


public class ZMainWaitingDialog : ZComponentBase
{
    private static int waitingDepth = 0;
    private static GameObject _currentDialog;

    public Transform rotateObj;

    public Text message;

    public float rotateSpeed = 360f;

    public static void ShowWaiting(string tid = null)
	{
        // Two shows then one hide leave the spinner visible; the second hide hides it.
        waitingDepth++;
        if (_currentDialog == null)
        {
            _currentDialog = Singleton<ZUIManager>.Instance.LoadPrefabToFront("Dialogs/Main_Waiting_Dialog");
        }
        _currentDialog.SetActive(true);
        _currentDialog.transform.SetAsLastSibling();
        // Each show replaces the message with the newest tid, or hides the message when tid is
        // null or empty.
        _currentDialog.GetComponent<ZMainWaitingDialog>().SetUp(tid);
	}

    public static void HideWaiting()
    {
        waitingDepth--;
        // Extra hides clamp the depth to 0, so a later show starts counting from 1 again.
        if (waitingDepth <= 0)
        {
            waitingDepth = 0;
            if (_currentDialog != null)
            {
                _currentDialog.SetActive(false);
            }
        }
    }

    public void SetUp(string tid)
    {
        if (string.IsNullOrEmpty(tid))
        {
            message.gameObject.SetActive(false);
        }
        else
        {
            message.gameObject.SetActive(true);
            ZLocalizeLabel.SetText(message, tid);
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (rotateObj != null)
        {
            // Spins around the z axis at rotateSpeed degrees per second, using smoothed frame
            // time.
            rotateObj.Rotate(Vector3.forward * Time.smoothDeltaTime * rotateSpeed);
        }
    }
}
