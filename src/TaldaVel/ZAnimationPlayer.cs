/*
 * Unity component that runs erase animations on its own clock. AddAnim stamps each animation with
 * the current elapsed time. Each frame, Update advances the clock and UpdateAnims starts
 * animations whose delay has passed and ends those whose delay plus duration has passed. Once none
 * remain, the callback registered through OnFinish is called once and then cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

namespace TaldaVel
{
    public class ZAnimationPlayer : MonoBehaviour
    {
		/// <summary>
		/// Kept parallel to _anims by index; the two lists are added to and removed from together.
		/// </summary>
		private struct AnimInfo
		{
			public float startTime;
			public bool isRunning;
		}
			
        private float _elpasedTime;
        private List<IEraseAnim> _anims;
		private List<AnimInfo> _animInfos;
        private Action _onFinish;

        public ZAnimationPlayer()
        {
            _elpasedTime = 0;
			_anims = new List<IEraseAnim>();
			_animInfos = new List<AnimInfo>();
		}

		public bool isRunning
		{
			get { return _anims.Count > 0; }
		}
        void Update()
        {
            _elpasedTime += Time.deltaTime;
            UpdateAnims();
        }

        public ZAnimationPlayer AddAnim(IEraseAnim anim)
        {
            if (anim != null)
            {
                _anims.Add(anim);
                _animInfos.Add(new AnimInfo{startTime=_elpasedTime, isRunning=false});
            }
			return this;
        }

        public ZAnimationPlayer AddAnim(IEraseAnim[] anims)
        {
            foreach (var anim in anims)
            {
                AddAnim(anim);
            }
			return this;
        }

		/// <summary>
		/// If nothing is running, the callback fires at once instead of waiting for a frame.
		/// </summary>
		public ZAnimationPlayer OnFinish(Action finish)
		{
			_onFinish = finish;
			if(!isRunning)
			{
				DoFinish();
			}
			return this;
		}

        private void UpdateAnims()
        {
            if (_anims.Count <= 0)
            {
                return;
            }
            var removeIdxs = new List<int>();
            for (int i = 0; i < _anims.Count; i++)
            {
				var animInfo = _animInfos[i];
				if(animInfo.isRunning)
				{
					// Example: an animation added at 2.0 with delay 0.5 and animTime 1.0 plays
					// from 2.5 and ends once the clock reaches 3.5.
					bool finish = animInfo.startTime + _anims[i].delayTime + _anims[i].animTime <= _elpasedTime;
					if (finish)
					{
						removeIdxs.Add(i);
					}
				}
				else
				{
					// An animation that starts in this pass is only checked for finishing on a
					// later frame, so even a zero-length animation lasts one extra Update.
					bool start = _animInfos[i].startTime + _anims[i].delayTime <= _elpasedTime;
					if(start)
					{
						_anims[i].Play();
						var info = _animInfos[i];
						info.isRunning = true;
						_animInfos[i] = info;
					}
				}
                
            }

            // Removing from the highest index down keeps the lower indices still waiting in
            // removeIdxs valid.
            for (int i = removeIdxs.Count - 1; i >= 0; i--)
            {
                int idx = removeIdxs[i];
                _anims[idx].OnEnd();
                _anims.RemoveAt(idx);
				_animInfos.RemoveAt(idx);
            }
			if (!isRunning)
            {
				DoFinish();
            }
        }

		private void DoFinish()
		{
			if(_onFinish != null)
			{
				// Clearing the field before invoking lets the callback register a new finish
				// handler without that handler being wiped afterwards.
				Action act = _onFinish;
				_onFinish = null;

				act();
			}
		}
    }
}
