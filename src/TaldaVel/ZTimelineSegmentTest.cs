using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Empty scene component with no behaviour.
    /// </summary>
    public class ZTimelineSegmentTest : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
