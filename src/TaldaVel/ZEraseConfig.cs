using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Where the board's timing settings are read from: the ZSegmentConfig in the scene, or one
    /// with its default values made on first use.
    /// </summary>
    public static class ZEraseConfig
    {
        private static ZSegmentConfig _segConfig;

        public static ZSegmentConfig segConfig
        {
            get
            {
                if (_segConfig == null)
                {
                    _segConfig = Object.FindObjectOfType<ZSegmentConfig>();
                }
                if (_segConfig == null)
                {
                    var go = new GameObject("ZSegmentConfig");
                    Object.DontDestroyOnLoad(go);
                    _segConfig = go.AddComponent<ZSegmentConfig>();
                }
                return _segConfig;
            }
        }
    }
}
