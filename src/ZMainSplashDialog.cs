/*
 * Splash screen that sets the landscape orientation and, when Play is pressed, loads the "Main"
 * scene asynchronously. rootObj survives the load and is destroyed once loading is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ZMainSplashDialog : MonoBehaviour
{
    public Image logo;

    public Image bg;

    public GameObject rootObj;

    public GameObject but;

    private void Start()
    {
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // On Android, the sign of the accelerometer's y axis picks LandscapeRight (above 0) or
        // LandscapeLeft (0 or below). Other platforms autorotate between the two allowed landscape
        // modes.
        if(Application.platform == RuntimePlatform.Android) {
            Vector3 acc = Input.acceleration;
            if(acc.y > 0) {
                Screen.orientation = ScreenOrientation.LandscapeRight;
            } else {
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            }
        } else {
            Screen.orientation = ScreenOrientation.AutoRotation;
        }
        Debug.LogFormat("acceler: {0}", Input.acceleration.ToString() );
        DontDestroyOnLoad(rootObj);
        // The logo starts fully transparent.
        logo.color = new Color(1f, 1f, 1f, 0f);
    }

    public void OnClickPlay()
    {
        StartCoroutine(LoadAsyncScene());
        // The button is hidden so the scene load can't be started twice.
        but.SetActive(false);
    }

    /// <summary>
    /// Waits half a second, then polls each frame until "Main" has loaded before destroying the
    /// kept splash root.
    /// </summary>
    private IEnumerator LoadAsyncScene()
    {
        yield return new WaitForSeconds(0.5f);
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync("Main");
        while (!asyncLoad.isDone)
        {
            yield return null;
        }
        UnityEngine.Object.Destroy(rootObj);
    }
}
