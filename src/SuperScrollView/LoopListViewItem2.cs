using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace SuperScrollView
{
}
