/*
 * Level-complete dialog that shows the coin reward and plays an opening animation, which is handed
 * a share step. On the first continue tap, it plays a closing animation and triggers a
 * coin-collect animation. After 1.5 seconds it pops itself, passing along the caller's callback.
 * Coin-goal levels with a multiplier above 1 use the big animation set and the big coin icon
 * throughout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace TaldaVel
{
    public class ZM3GameLevelCompleteDialog : ZGameDialogBase
    {
        public Text coinLabel;
        public Transform coinImg;
        public Transform coinImgBig;

        bool _isCoinLevel = false;

        /// <summary>
        /// Guards OnContinue so that repeated taps run the closing sequence once.
        /// </summary>
        bool _continueTaped = false;
        bool _shareChecked = false;
        System.Action _callback;
        
		static ZEventListenerForEvent<GameEvents.ShareShowM3WinConstantButton>.EventDelegate _getShareDelegate;

        public ZM3GameLevelCompleteDialog()
        {
        }

        public void Init(ZEraseRuntimeData runtime, int coin, int failedCount, System.Action callback)
        {
            Debug.Log ("成功——Vivo平台播放插屏广告，其他平台看情况");
            this._callback = callback;
            _continueTaped = false;
            _shareChecked = false;

            var usLabel = GetComponentInChildren<ZUserCoinLabel>();
            // Starts the balance label at the total before this reward: with 500 coins held and a
            // 50 reward, it starts at 450.
            usLabel.SetInitValue(Singleton<ZGameRuntime>.Instance.userData.GetCoins() - coin);
            coinLabel.text = "+ " + coin;

            var winC = Singleton<ZGameRuntime>.Instance.userData.m3UserData.GetWinCount();
            GetEventComp().Listen<GameEvents.ShareShowM3WinConstantButton>((evt) =>
            {
            });
            // Handed to the opening animation. It marks that sharing was tried and sends the run
            // and failure count with the share event.
            System.Action OnShare = () =>
            {
                _shareChecked = true;
                GetEventComp().Send(GameEvents.ShareTryM3Win.Create(runtime, failedCount));
            };

            // Chosen once here and reused by the continue step, so the opening and closing
            // animations match.
            _isCoinLevel = runtime.goal.IsCoinGoal && runtime.glodMultiply > 1;
            if (_isCoinLevel)
            {
                PlayAnimation("game_level_complete_open_big", OnShare);
                GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_3"));
            }
            else
            {
                PlayAnimation("game_level_complete_open", OnShare);
                GetEventComp().Send(GameEvents.PlaySound.Create("m_pass_reward"));
            }
        }

        public void OnContinue()
        {
            if (_continueTaped)
            {
                return;
            }
            _continueTaped = true;
            Action raiseLimitWindow = delegate ()
            {
                doCommonActionsWhenContinue();
            };
            Action lowerLimitWindow = delegate ()
            {
                doCommonActionsWhenContinue();
            };

            raiseLimitWindow();
  
        }
        void doCommonActionsWhenContinue()
        {
            if (_isCoinLevel)
            {
                PlayAnimation("game_level_complete_open_big_A");
                GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, 0, string.Empty, coinImgBig.position));
            }
            else
            {
                PlayAnimation("game_level_complete_open_A");
                GetEventComp().Send(GameEvents.UserAddItemWithAnim.Create(ZUserData.ItemType.COIN, 0, string.Empty, coinImg.position));
            }
            // The pop waits 1.5 seconds so the closing animation and the coin flight can play
            // first.
            Delay(1.5f, delegate ()
            {
                GetEventComp().Send(GameEvents.PlaySound.Create("m_coin_pass_4"));
                Singleton<ZUIManager>.Instance.PopDialog(this, _callback);
            });
        }

        public void OnShareWin()
        {
            GetEventComp().Send(GameEvents.ShareM3WinConstant.Create());
        }
    }
}
