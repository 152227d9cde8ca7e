using UnityEngine;
namespace UGUITween
{
    /// <summary>
    /// Describe the common tween animation type
    /// </summary>
    public enum ExeType
    {
        /// <summary>
        /// normal,maxtrix has translation
        /// </summary>
        Once,
        /// <summary>
        /// continuity,maxtrix has translation
        /// </summary>
        Loop,
        /// <summary>
        /// normal,ping-pong,maxtrix has translation
        /// </summary>
        PinpPong,
    }

    /// <summary>
    /// Describe the common tween animation coordinate system
    /// </summary>
    public enum CoordinateType
    {
        Local,      //Local Coordinates
        World,      //World Coordinate
    }

    /// <summary>
    /// the common tween animation class
    /// </summary>
    [System.Serializable]
    public struct TweenerClass
    {
        /// <summary>
        /// A default TweenerClass has AnimType Once, Local coordinates, and zero duration and
        /// delay.
        /// </summary>
        public ExeType          AnimType;
        public CoordinateType   AnimCoordType;
        /// <summary>
        /// The struct is Serializable, so Unity stores these fields and shows them in the
        /// inspector.
        /// </summary>
        public float            DurationTime;
        public float            DelayTime;
    }
}
