// The host's part of Unity: builds each scene's root objects as the scene files would, wired
// as the inspector would have wired them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Starts the player afresh: forgets every object and builds the splash scene.</summary>
        public static void Boot()
        {
            PlayerLoop.Reset();
            PlayerPrefs.Reload();
            SceneManager.sceneBuilder = Build;
            Build("Splash");
        }

        public static void Build(string scene)
        {
            switch (scene)
            {
                case "Splash":
                    Root<ZMainSplashDialog>("SplashCanvas", splash => splash.rootObj = splash.gameObject);
                    Root<GameController>("GameController");
                    Root<ProtocolController>("ProtocolController");
                    break;
                case "Main":
                    Root<ZUICamera>("UICamera", cam => cam.gameObject.AddComponent<Camera>());
                    Root<ZUIManager>("UICanvas", ui =>
                    {
                        ui.gameObject.AddComponent<Canvas>();
                        var content = new GameObject("Content", typeof(RectTransform));
                        content.transform.SetParent(ui.transform, false);
                        ui.contentTrans = content.transform;
                        ui.maskLayer = Child(content.transform, "MaskLayer");
                        ui.transMaskLayer = Child(content.transform, "TransMaskLayer");
                        var prompt = Child(ui.transform, "PromptLayer").AddComponent<ZCommonPromptLayer>();
                        prompt.promptLabel = Child(prompt.transform, "PromptLabel").AddComponent<UnityEngine.UI.Text>();
                    });
                    Root<ZResourceManager>("ZResourceManager");
                    Root<ZAssetBundleManager>("ZAssetBundleManager");
                    Root<ZUICommonConfig>("ZUICommonConfig");
                    Root<ADSManager>("ADSManager", ads =>
                    {
                        ads.CloseButton = Child(ads.transform, "CloseButton");
                        ads.CloseButton.AddComponent<UnityEngine.UI.Button>();
                    });
                    Root<ZGameRuntime>("ZGameRuntime");
                    break;
                default:
                    Debug.LogError("No scene named " + scene);
                    break;
            }
        }

        /// <summary>A scene root carrying T: wired before it wakes, as a loaded scene object is.</summary>
        public static T Root<T>(string name, Action<T> setup = null) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            Wiring.Wire(go);
            go.SetActive(true);
            return c;
        }

        static GameObject Child(Transform parent, string name)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.quitRequested; i++) PlayerLoop.Frame();
        }
    }
}
