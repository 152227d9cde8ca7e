using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SuperScrollView
{
    /// <summary>
    /// The member docs describe this progression: no target, then target set, then moving, then
    /// destination reached.
    /// </summary>
    public enum SnapStatus
    {
        /// <summary>
        /// No snap target.
        /// </summary>
        NoTargetSet,

        /// <summary>
        /// There is a snap target.
        /// </summary>
        TargetHasSet,

        /// <summary>
        /// SnapTarget is moving.
        /// </summary>
        SnapMoving,

        /// <summary>
        /// SnapTarget move finish,destionation reached.
        /// </summary>
        SnapMoveFinish
    }
}
