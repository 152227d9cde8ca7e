using UnityEngine;
using UnityEngine.UI;

public class MoreGameButton : MonoBehaviour
{
    void Start()
    {
        ButtonInit();
    }

    public void OnClickMoreGameButton()
    {
        CytarenSdk.JumpLeisureSubject();
    }

    void ButtonInit()
    {
        // The button stays visible only when the current ad SDK is OPPO; otherwise it hides itself
        // at start.
        gameObject.SetActive(CytarenSdk.Instance.CurrentSdkType == AdSdkType.OPPO);
    }

    void OnEnable()
    {
        // Hooks the click listener whenever the object is enabled.
        gameObject.GetComponent<Button>().onClick.AddListener(OnClickMoreGameButton);
    }

    void OnDisable()
    {
        // Unhooks the click listener added in OnEnable when the object is disabled.
        gameObject.GetComponent<Button>().onClick.RemoveListener(OnClickMoreGameButton);
    }
}
