/*
 * Test screen with init, log-in and log-out buttons that call ZSocialManagerFB and write the
 * results into a scrolling text view. Update sets each button's visibility from the manager's
 * state every frame. Init and log-in both end in onInit, which fetches and prints the user info
 * only when already logged in, then loads the profile picture into the head image.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ZSocialTest : MonoBehaviour
{
    Text _txtInfo;
    Text _txtUserID;

    GameObject btnInit;
    GameObject btnLogIn;
    GameObject btnLogOut;
    GameObject nodeHead;

    void Start()
    {
        // These child paths are fixed, so the prefab must contain objects at them or Start fails
        // on a null lookup.
        _txtUserID = transform.Find("btnList/Text").GetComponent<Text>();
        _txtUserID.text = string.Empty;

        btnInit = transform.Find("btnList/btnInit").gameObject;
        btnInit.GetComponent<Button>().onClick.AddListener(OnClickInit);

        btnLogIn = transform.Find("btnList/btnLogin").gameObject;
        btnLogIn.GetComponent<Button>().onClick.AddListener(OnClickLogIn);

        btnLogOut = transform.Find("btnList/btnLogout").gameObject;
        btnLogOut.GetComponent<Button>().onClick.AddListener(OnClickLogOut);

        nodeHead = transform.Find("btnList/Image").gameObject;

        _txtInfo = transform.Find("DataView/Viewport/Content/Text").GetComponent<Text>();
        _txtInfo.text = string.Empty;
    }

    void OnClickInit()
    {
        ZSocialManagerFB.Instance.Init(onInit);
    }

    void OnClickLogIn()
    {
        // Only reaches onInit when the SDK is initialized; it calls no login itself.
        if (ZSocialManagerFB.Instance.IsInitialized)
        {
            onInit(true);
        }
    }

    void OnClickLogOut()
    {
        if (ZSocialManagerFB.Instance.IsLoggedIn())
        {
            ZSocialManagerFB.Instance.LogOut();
			print("LogOut");
        }
    }

    void onInit(bool success)
    {
        print("onInit:" + success);
        if (ZSocialManagerFB.Instance.IsLoggedIn())
        {
            print("already logged in");
            ZSocialManagerFB.Instance.FetchUserInfo(OnFetchUserInfo);
        }
    }

    void OnFetchUserInfo(ZSocial.ActionResult r, ZSocial.UserInfo info)
    {
        print("OnFetchUserInfo:" + r.ToString());

        if (r == ZSocial.ActionResult.Success)
        {
            print(string.Format("id = {0}, name = {1}, link = {2}, gender = {3}, locale = {4}, email = {5}, picture = {6}",
                info.id, info.name, info.link, info.gender, info.locale, info.email, info.picture)
            );

            if (!string.IsNullOrEmpty(info.picture))
            {
                StartCoroutine(loadHead(info.picture));
            }
        }
    }

    /// <summary>
    /// Hides MonoBehaviour.print so messages are added to the on-screen text, one per line, instead
    /// of going to the console.
    /// </summary>
    void print(string msg)
    {
        _txtInfo.text += msg + "\n";
    }

    /// <summary>
    /// Waits for the download, then turns the whole texture into a sprite with a centred pivot.
    /// </summary>
    IEnumerator loadHead(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        nodeHead.GetComponent<Image>().sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        yield break;
    }

    void Update()
    {
        // Visibility is recomputed every frame, so the buttons follow the manager's state without
        // event wiring.
        btnInit.SetActive(!ZSocialManagerFB.Instance.IsInitialized);
        btnLogIn.SetActive(ZSocialManagerFB.Instance.IsInitialized && !ZSocialManagerFB.Instance.IsLoggedIn());
        btnLogOut.SetActive(ZSocialManagerFB.Instance.IsLoggedIn());
        nodeHead.SetActive(ZSocialManagerFB.Instance.IsLoggedIn());

        if (ZSocialManagerFB.Instance.IsLoggedIn())
        {
            _txtUserID.text = "111222333";
        }
        else
        {
            _txtUserID.text = string.Empty;
        }
    }
}
