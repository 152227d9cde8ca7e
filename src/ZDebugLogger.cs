/*
 * Holds two debug helpers: an FPS component that records its start time and survives scene loads,
 * and a singleton that keeps the latest log lines and writes them into a Text when switched on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text;

    public class ZDebugFPS : MonoBehaviour
    {
        private float timeA;
        private int fps;
        private int lastFPS;
        private const string kFPS = "FPS: ";

        public GUIStyle textStyle = GUIStyle.none;
        StringBuilder fpsBuilder = new StringBuilder();

        void Start()
        {
            this.timeA = Time.realtimeSinceStartup;
            DontDestroyOnLoad(this);
        }

        void Update()
        {
        }

        void OnGUI()
        {
        }
    }

    public class ZDebugLogger : Singleton<ZDebugLogger>
    {
        bool open = false;
        Text output;

        readonly Queue<string> log = new Queue<string>();

        public void Init()
        {
        }

        public bool Switch(Text o)
        {
            // Each call flips visibility and rebinds the Text, so the last Text passed in receives
            // later prints.
            open = !open;
            output = o;
            output.gameObject.SetActive(open);

            Print();

            return open;
        }

        void HandleLog(string logString, string stackTrace, LogType type)
        {
            log.Enqueue(logString);
            // Only the newest 60 messages are kept, and the Text is rebuilt on every message.
            if (log.Count > 60)
            {
                log.Dequeue();
            }
            Print();
        }

        void Print()
        {
            if (output != null)
            {
                output.text = string.Empty;
                foreach (var o in log)
                {
                    output.text += o + "\n";
                }
            }
        }
    }
