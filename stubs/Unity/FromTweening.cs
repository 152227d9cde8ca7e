// Stand-in for the Unity types that the DOTween tweening library stand-in (stubs/DOTween) needs and stubs/Unity lacked: they hold values only.
namespace UnityEngine
{
    /// <summary>The space a position is given in: world or the parent's local space.</summary>
    public enum Space { World = 0, Self = 1 }

    /// <summary>Holds the group's alpha, which DOFade tweens.</summary>
    public partial class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }
}
