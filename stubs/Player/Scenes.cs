// The host's part of Unity: builds each scene's root objects as the scene files would, wired
// as the inspector would have wired them.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Starts the player afresh: forgets every object and builds the first scene (the splash, or the level editor's).</summary>
        public static void Boot(string scene = "Splash")
        {
            PlayerLoop.Reset();
            PlayerPrefs.Reload();
            SceneManager.sceneBuilder = Build;
            Build(scene);
        }

        public static void Build(string scene)
        {
            switch (scene)
            {
                case "Splash":
                    Root<ZMainSplashDialog>("SplashCanvas", splash =>
                    {
                        // The play button, wired in the scene to OnClickPlay.
                        splash.rootObj = splash.gameObject;
                        splash.but = Child(splash.transform, "but");
                        splash.but.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(splash.OnClickPlay);
                    });
                    Root<GameController>("GameController");
                    Root<ProtocolController>("ProtocolController", protocol =>
                    {
                        // The consent dialog, its backdrop and the agreement text start hidden.
                        protocol.bg = Hidden(protocol.transform, "bg");
                        protocol.Dialog = Hidden(protocol.transform, "Dialog");
                        protocol.Content = Hidden(protocol.transform, "Content");
                    });
                    break;
                case "Main":
                    UICameraAndCanvas();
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
                case "Editor":
                    // The level editor's scene: the UI the play-test's game dialogs open in, and
                    // the editor, whose board is fitted into the map area left of its right panel.
                    UICameraAndCanvas();
                    Root<ZResourceManager>("ZResourceManager");
                    Root<ZUICommonConfig>("ZUICommonConfig");
                    Root<TaldaVelEditor.ZEditorEraseDialog>("Editor", editor =>
                    {
                        var area = (RectTransform)Child(editor.transform, "MapArea").transform;
                        area.sizeDelta = new Vector2(Screen.width - 700, Screen.height - 100);
                        area.position = new Vector3(-200, 0, 0);
                        editor.mapArea = area;
                    });
                    break;
                default:
                    Debug.LogError("No scene named " + scene);
                    break;
            }
        }

        /// <summary>The UI camera and the canvas the dialogs and prompts open in, as the Main and Editor scenes have them.</summary>
        static void UICameraAndCanvas()
        {
            Root<ZUICamera>("UICamera", cam =>
            {
                // The UI camera: orthographic, one screen pixel to one world unit, in front of the canvas.
                var camera = cam.gameObject.AddComponent<Camera>();
                camera.orthographic = true;
                camera.orthographicSize = Screen.height * 0.5f;
                cam.transform.position = new Vector3(0, 0, -100);
            });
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

        static GameObject Hidden(Transform parent, string name)
        {
            var go = Child(parent, name);
            go.SetActive(false);
            return go;
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.quitRequested; i++) PlayerLoop.Frame();
        }
    }
}
