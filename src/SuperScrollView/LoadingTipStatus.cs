/*
 * Loading tip states None, WaitRelease, WaitLoad and Loaded, with implicit values 0 to 3.
 */
using UnityEngine;

namespace SuperScrollView
{
    internal enum LoadingTipStatus
    {
        None,
        WaitRelease,
        WaitLoad,
        Loaded
    }
}
