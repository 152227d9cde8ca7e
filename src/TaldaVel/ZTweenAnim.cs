/*
 * Wraps a tween as an erase animation that is paused on creation and only runs when Play is
 * called.
 */
using DG.Tweening;

namespace TaldaVel
{
    public class ZTweenAnim : IEraseAnim
    {
        private Tween _tween;
        private float _delayTime;
        private float _animTime;

        public ZTweenAnim(Tween tween)
        {
            _tween = tween;
            tween.Pause();
            _delayTime = 0;
            // For example, a delay of 0.2 and a duration of 0.5 give 0.7.
            _animTime = tween.Delay() + tween.Duration();
        }

        public float delayTime => _delayTime;
        public float animTime => _animTime;

        public void Play()
        {
            _tween.Play();
        }
        public void OnEnd()
        {
        }
    }
}
