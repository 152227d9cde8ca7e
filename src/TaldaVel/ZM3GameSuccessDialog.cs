/*
 * Success dialog that tallies the level's coin reward and animates coins flying into it. SyncCoin
 * recomputes the total from the level table's base reward, coins from exploded magic elements, and
 * ten per collected coin-goal unit. Init supplies the map controller, and the listeners set up in
 * Start sync the label or launch fly-in animations as elements explode. Finish closes the dialog,
 * waiting briefly while icons are still flying. The IncreaseGold coroutine instead counts the
 * total up by the run's multiplier before closing.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace TaldaVel
{
    public class ZM3GameSuccessDialog : ZGameDialogBase
    {
        public GameObject flyIcon;
        public GameObject coinObj;
        public GameObject coinObjBig;
        public Text coinLabel;
        public GameObject fxMul2;
        public GameObject fxMul3;

        public ParticleSystem collectCoinEffect;

        int _baseCoin = 0;
        int _exploreCoin = 0;

        int _totalCoin = 0;

        /// <summary>
        /// Count of fly-in animations still running; Finish waits while it is above zero.
        /// </summary>
        int _flyingIcon = 0;


        ZEraseMapController _mapController;

        Transform _flyTarget;

        System.Action _callback;
        
        
        
        public ZM3GameSuccessDialog()
        {
            _isIgnoreMask = true;
            
        }

        void Awake()
        {
            // The fly icon is a hidden template, cloned for each coin animation.
            flyIcon.gameObject.SetActive(false);
        }
        
        void Start()
        {
            GetEventComp().Listen<GameEvents.EraseIncreaseTargetDisplay>((evt) =>
            {
                if (evt.target == ZLvTarget.COIN)
                {
                    SyncCoin();
                }
            });
            GetEventComp().Listen<GameEvents.EraseMagicExplore>((evt) =>
            {
                var element = evt.element;
                int co = ZEraseDefine.MagicToCoin(element.name);
                // Magic elements that map to no coins are ignored; the others add to the explored
                // coins before the label updates.
                if (co > 0)
                {
                    _exploreCoin += co;
                    if (_mapController == null)
                    {
                        SyncCoin();
                    }
                    else
                    {
                        FlyCoinAndSync(element.coordinate);
                    }
                }
            });

            GetEventComp().Listen<GameEvents.EraseCoinExplore>((evt) =>
            {
                var element = evt.element;
                FlyCoinAndSync(element.coordinate);
            });

        }

        public void Init(ZEraseMapController mapController)
        {
            _mapController = mapController;

            // The base reward stays 0 when the level has no table entry.
            int levelId = mapController.eraseRuntime.levelId;
            ZTableM3Level.Entry entry = ZTableManager.Instance.GetM3LevelByID(levelId);
            _baseCoin = 0;
            if (entry != null)
            {
                _baseCoin = entry.RewardBasicCoin;
            }

            // Coins fly toward the regular coin icon.
            _flyTarget = coinObj.transform;
            GetEventComp().Send(GameEvents.PlaySound.Create("m_pass"));
            SyncCoin();
        }

        public void Finish(System.Action callback)
        {
            _callback = callback;
            var runtime = _mapController.eraseRuntime;

            // The 0.8-second delay gives in-flight icons time to land before the dialog pops.
            if (_flyingIcon > 0)
            {
                Delay(0.8f, CloseAndCallback);
            }
            else
            {
                CloseAndCallback();
            }
        }

        IEnumerator IncreaseGold()
        {

            if (_mapController.eraseRuntime.glodMultiply == 2)
            {
                fxMul2.SetActive(true);
            }
            else if (_mapController.eraseRuntime.glodMultiply == 3)
            {
                fxMul3.SetActive(true);
            }

            yield return new WaitForSeconds(1);


            int from = _totalCoin;
            // With a total of 55 and a multiplier of 2, the label counts from 55 to 110.
            int to = _totalCoin * _mapController.eraseRuntime.glodMultiply;



            Sequence sequence = DOTween.Sequence();

            float t = 0.0f;
            // Tweens t from 0 to 1 over one second and maps it onto the coin range. The callback
            // after it sets the exact final value, because the lerp result is truncated.
            var tween = DOTween.To(() => t, (param) =>
            {
                int cur = (int)Mathf.Lerp(from, to, param);
                coinLabel.text = cur.ToString();
            }, 1, 1).SetEase(Ease.InOutQuad);
            sequence.Append(tween);
            sequence.AppendCallback(() =>
            {
                coinLabel.text = to.ToString();
            });
            sequence.AppendInterval(0.5f);
            sequence.AppendCallback(() =>
            {
                CloseAndCallback();
            });

            sequence.Play();

            yield break;
        }

        void CloseAndCallback()
        {
            Singleton<ZUIManager>.Instance.PopDialog(this, () =>
            {
                if (_callback != null)
                    _callback();
            });
        }

        void FlyCoinAndSync(ZCoordinate co)
        {
            var icon = GameObject.Instantiate<GameObject>(flyIcon, flyIcon.transform.parent);
            icon.SetActive(true);

            icon.transform.position = _mapController.eraseMapBoard.Coordinate2WordPos(co);

            // The Bezier control point sits midway between start and target. It is raised to at
            // least three quarters of the screen height, or by 20 if already above that, so the
            // coin arcs upward.
            var mid = (icon.transform.position + _flyTarget.position) * 0.5f;
            if (mid.y < Screen.height * 0.75f)
            {
                mid.y = Screen.height * 0.75f;
            }
            else
            {
                mid.y += 20;
            }

            ++_flyingIcon;

            collectCoinEffect.transform.position = _flyTarget.position;
            icon.transform.DoBezier(mid, _flyTarget.position, 1.0f, Space.World).OnComplete(() =>
            {
                SyncCoin();
                if (!collectCoinEffect.gameObject.activeSelf)
                {
                    collectCoinEffect.gameObject.SetActive(true);
                }
                // Stopping before playing restarts the effect, so each arriving coin replays it
                // even while it is still running.
                collectCoinEffect.Stop(true);
                collectCoinEffect.Play(true);
                GetEventComp().Send(GameEvents.PlaySound.Create("ui_coin"));

                GameObject.Destroy(icon);

                // Decremented only when the flight completes, which is what Finish checks.
                --_flyingIcon;
            });
        }


        void SyncCoin()
        {
            var g = _mapController.eraseRuntime.goal;
            int coinCo = 0;
            if (g.IsCoinGoal)
            {
                for (int i = 0; i < g.targets.Length; ++i)
                {
                    var t = g.targets[i];
                    if (t.target == ZLvTarget.COIN)
                    {
                        coinCo += t.current * 10;
                    }
                }
            }

            // For example, 3 coin-goal units, 5 explored coins and a base of 20 give 30 + 5 + 20 =
            // 55.
            _totalCoin = coinCo + _exploreCoin + _baseCoin;
            coinLabel.text = _totalCoin.ToString();
        }
    }
}
