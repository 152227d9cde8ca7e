// Stand-in for DigitalRubyShared's (the Fingers gesture asset's) FingersScript: the one component that reads the touches and drives the gestures.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Each frame, while enabled, it reads the touches the host fed to Input (Input.touchCount,
    /// GetTouch) and gives every gesture the fingers down, sorted by id. A finger is down from its
    /// Began touch until its Ended or Canceled touch, or until a frame in which it is not fed any
    /// more. Disabling it ends the running gestures.
    /// </summary>
    public class FingersScript : MonoBehaviour
    {
        internal List<GestureRecognizer> gestures = new List<GestureRecognizer>();
        Dictionary<int, GestureTouch> down = new Dictionary<int, GestureTouch>();
        int ownerId;

        /// <summary>The FingersScript of the game, once one exists.</summary>
        public static FingersScript Instance { get; private set; }

        /// <summary>Makes the FingersScript (a copy of the prefab, or a new object) unless there is one; it outlives scene loads.</summary>
        public static void CreateSingletonFromPrefabIfNeeded(GameObject prefab)
        {
            if (Instance != null) return;
            var go = prefab != null ? Instantiate(prefab) : new GameObject("FingersScript");
            var script = go.GetComponent<FingersScript>() ?? go.AddComponent<FingersScript>();
            if (!go.activeSelf) go.SetActive(true);
            DontDestroyOnLoad(go);
            Instance = script;
        }

        /// <summary>Starts feeding the gesture the touches.</summary>
        public void AddGesture(GestureRecognizer gesture)
        {
            if (gesture == null) return;
            Own();
            if (!gestures.Contains(gesture)) gestures.Add(gesture);
            gesture.owner = this;
        }

        void Awake()
        {
            Own();
            if (Instance == null) Instance = this;
        }

        void Update()
        {
            Own();
            var fed = new HashSet<int>();
            for (int i = 0; i < Input.touchCount; i++)
            {
                var t = Input.GetTouch(i);
                fed.Add(t.fingerId);
                var previous = down.TryGetValue(t.fingerId, out var was) ? new Vector2(was.X, was.Y)
                    : t.phase == TouchPhase.Began ? t.position : t.position - t.deltaPosition;
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) down.Remove(t.fingerId);
                else down[t.fingerId] = new GestureTouch(t.fingerId, t.position.x, t.position.y, previous.x, previous.y);
            }
            foreach (var id in new List<int>(down.Keys)) if (!fed.Contains(id)) down.Remove(id);
            var touches = new List<GestureTouch>(down.Values);
            touches.Sort((a, b) => a.Id.CompareTo(b.Id));
            foreach (var gesture in gestures.ToArray()) gesture.ProcessTouches(touches);
        }

        void OnDisable()
        {
            Own();
            down.Clear();
            foreach (var gesture in gestures.ToArray()) gesture.Reset();
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        // A copy of the object (Instantiate) gets a copy of this component, not its gestures.
        void Own()
        {
            int id = gameObject.GetInstanceID();
            if (ownerId == id) return;
            ownerId = id;
            gestures = new List<GestureRecognizer>();
            down = new Dictionary<int, GestureTouch>();
        }
    }
}
