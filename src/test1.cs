/*
 * Shows a placeholder object when this object's Image has no sprite shortly after it is enabled,
 * and hides it again on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class test1 : MonoBehaviour
{
    public GameObject TempImage;

    void OnEnable()
    {
        // The 0.1 second delay gives other code time to assign a sprite before the check runs.
        Invoke("ShowTempImage", 0.1f);
    }



    void ShowTempImage()
    {
        if (GetComponent<Image>().sprite == null)
        {
            TempImage.SetActive(true);
        }
    }



    private void OnDisable()
    {
        // The placeholder is hidden on every disable, so each enable starts the check again.
        TempImage.SetActive(false);
    }
}
