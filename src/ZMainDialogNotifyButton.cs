/*
 * Lets a menu button register with ZMenuButtonManager under its id in Awake and unregister on
 * destroy. The manager can then set its red mark, visibility and new-feature badge through this
 * component. A click clears the new-feature state through the manager. The badge is an instance
 * cloned from a template the caller passes in, and at most one instance exists at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZMainDialogNotifyButton : ZComponentBase
{
    public GameObject goRedmark;
    public ZMenuButtonManager.MenuButtonId id;

    /// <summary>
    /// The single cloned new-feature badge, or null when none is shown.
    /// </summary>
    GameObject _newFeatureObj;

    private void Awake()
    {
        ZMenuButtonManager.Instance.RegisterButton(id, this);

        // The click hook is added only if a Button sits on the same object.
        Button button = GetComponent<Button>();

        if (button != null)
        {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    private void OnDestroy()
    {
        ZMenuButtonManager.Instance.UnregisterButton(id, this);
    }

    void OnButtonClick()
    {
        ZMenuButtonManager.Instance.SetNewFeature(id, false);
    }

    public void SetNotify(bool val)
    {
        if (goRedmark != null)
        {
            goRedmark.SetActive(val);
        }
    }

    public void SetVisible(bool val)
    {
        // Hides the whole button object, not just its red mark.
        gameObject.SetActive(val);
    }

    public void SetNewFeature(bool val, GameObject temp)
    {
        if (val)
        {
            // A new badge is cloned only when none exists and a template was given. Repeated true
            // calls keep the existing badge.
            if (_newFeatureObj == null && temp != null)
            {
                _newFeatureObj = Instantiate(temp, this.transform, false);
                _newFeatureObj.SetActive(true);
            }
        }
        else
        {
            if (_newFeatureObj != null)
            {
                // The field is cleared after Destroy, so a later true call can clone a fresh
                // badge.
                Destroy(_newFeatureObj);
                _newFeatureObj = null;
            }
        }
    }
}
