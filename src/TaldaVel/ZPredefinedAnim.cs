/*
 * Builds the board's visual effects for a match-three style erase game: swaps, erases, item
 * transformations, rocket lines, flying pieces that fly off to the level goal, drops and shuffles.
 * Most public methods assemble a DOTween Sequence of callbacks and timed tweens and hand it back
 * wrapped in ZTweenAnim for the caller to play, sometimes as an array that plays side by side.
 * Pooled particle effects all go through FxWithDuration, which takes one from ZEraseElementPool,
 * holds it for a set time and returns it. Element views are released through ReleaseElementView
 * and created through CreateElementView, so the element's view field stays in step with the board.
 * Init must run before any method that touches the game dialog or runtime goal data, and an
 * instance built for a bot skips nearly all visual work.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaVel
{

  public class ZPredefinedAnim
  {
    /// <summary>
    /// Board that converts coordinates to positions, creates element views and supplies the effect
    /// root that pooled effects are parented to.
    /// </summary>
    ZEraseMapBoard _mapBoard;
    /// <summary>
    /// Game dialog that gives target icon positions and sizes for flying pieces, plus the energy
    /// and limit labels; null until Init is called.
    /// </summary>
    ZEraseGameDialog _gameUI;
    /// <summary>
    /// Runtime level data; NeedFlyTarget reads its goal list, and BonusModeTurnSpecial reads its
    /// mode.
    /// </summary>
    ZEraseRuntimeData _runtimeData;
    /// <summary>
    /// When true, nearly every animation method returns null at once, so a simulated game can run
    /// the same flow with no views, effects or audio.
    /// </summary>
    bool _isBot;

    /// <summary>
    /// 消除动画集合
    /// </summary>
    public ZPredefinedAnim(ZEraseMapBoard mapBoard, bool isBot = false)
    {
      // The board is required from construction because even the coordinate helpers used by
      // RocketLineH and RocketLineV depend on it.
      _mapBoard = mapBoard;
      _isBot = isBot;
    }

    /// <summary>
    /// Must be called before FlyToTarget, EnergySpade, BonusModeTurnSpecial or anything else that
    /// dereferences _gameUI or _runtimeData; NeedFlyTarget alone tolerates a missing runtime by
    /// returning false.
    /// </summary>
    public void Init(ZEraseGameDialog ui, ZEraseRuntimeData runtime)
    {
      this._gameUI = ui;
      this._runtimeData = runtime;
    }

    #region 工具方法

    /// <summary>
    /// Decides whether an erased element should fly to the goal panel rather than just vanish. It
    /// returns true only when the element maps to a real target, the runtime is set, the goal is
    /// not yet finished, and that target appears in the goal's target list. SAND and JAM are
    /// excluded here because SandErase and SimpleGen bump their counters directly through
    /// IncreaseTargetDisplay.
    /// </summary>
    private bool NeedFlyTarget(ZEraseElement e)
    {
      ZLvTarget target = ZTargetHelper.GetTarget(e.name);
      if (target == ZLvTarget.NONE || target == ZLvTarget.SAND || target == ZLvTarget.JAM)
      {
        return false;
      }
      if (_runtimeData == null) return false;
      if (this._runtimeData.goal.IsTargetFinished()) return false;
      foreach (var it in this._runtimeData.goal.targets)
      {
        if (it.target == target)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Sends an event that asks the goal display to count one more collected target; it is sent at
    /// the end of a flight or directly for SAND and JAM.
    /// </summary>
    private void IncreaseTargetDisplay(ZLvTarget target)
    {
      Singleton<ZEventManager>.Instance.Send(GameEvents.EraseIncreaseTargetDisplay.Create(target));
    }

    /// <summary>
    /// Passing Vector3.zero means the flying copy starts at the element's own cell, because the
    /// overload below treats zero as "no birth position".
    /// </summary>
    private IEraseAnim FlyToTarget(ZEraseElement e, bool removeOldView)
    {
      return FlyToTarget(e, removeOldView, Vector3.zero);
    }

    /// <summary>
    /// Flies a copy of the element from its cell to the goal icon, then sends the sound and the
    /// display-increment event when it lands. It returns null for bots, so callers that add the
    /// result to a list may be adding null.
    /// </summary>
    private IEraseAnim FlyToTarget(ZEraseElement e, bool removeOldView, Vector3 birthPos)
    {
      if (_isBot) return null;

      ZLvTarget target = ZTargetHelper.GetTarget(e.name);
      float distance = Vector3.Distance(_mapBoard.Coordinate2WordPos(e.coordinate), _gameUI.GetTargetPosition(target));
      // Flight time is distance over 1500, clamped to the range 1 to 1.5 seconds. For example, 900
      // units gives 0.6 and is raised to 1; 2000 gives about 1.33; 3000 gives 2 and is capped at
      // 1.5.
      float flyTime = Math.Max(Math.Min(distance / 1500f, 1.5f), 1);
      Vector3 toPos = _gameUI.GetTargetPosition(target);
      Vector2 targetSize = _gameUI.GetTargetSize(target);

      float baseScale = 128f;
      if (e.name == ZElementName.PLANT) baseScale = 100f;
      // The final scale makes the flying sprite match the target icon's height. For example, an
      // icon 64 high on a board with contentScale 1 gives 64 / 128 = 0.5, and the plant's 100 base
      // gives 0.64 instead.
      float endScale = targetSize.y / (baseScale * this._mapBoard.contentScale);

      var seq = DOTween.Sequence();
      seq.AppendCallback(() =>
      {
        // The effect is held for the full flyTime, while the inner sequence takes flyTime - 0.2 +
        // 0.1 + 0.05 = flyTime - 0.05, so the landing sound and event fire just before the object
        // returns to the pool.
        FxWithDuration("fx_fly_target", e.coordinate, flyTime, 0f, (go) =>
        {
          // A non-zero birthPos is a world position, for example the bread effect's child in
          // BreadCollect, and replaces the cell position set by FxWithDuration.
          if (birthPos != Vector3.zero)
          {
            go.transform.position = birthPos;
          }
          ZEraseFlyElement element = go.GetComponent<ZEraseFlyElement>();
          element.SetElement(e);
          // The upward arc from FlyUpWithDuration and the Bezier move below both last flyTime -
          // 0.2, so the lift and the travel finish together before the scale pop.
          element.FlyUpWithDuration(flyTime - 0.2f, 128f * 2, _mapBoard);
          var c = go.transform.position;
          var secondSeq = DOTween.Sequence();
          // The Bezier control point keeps the start x and uses the target's y, so the path first
          // bends toward the target's height and then runs sideways into it.
          secondSeq.Append(go.transform.DoBezier(new Vector3(c.x, toPos.y, 0), toPos, flyTime - 0.2f));
          secondSeq.Append(go.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.1f).SetEase(Ease.OutSine));
          secondSeq.Append(go.transform.DOScale(new Vector3(endScale, endScale, endScale), 0.05f).SetEase(Ease.OutBack));
          secondSeq.AppendCallback(() =>
          {
            Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_target_collect", 1));
          });
          secondSeq.AppendCallback(() =>
          {
            IncreaseTargetDisplay(target);
          });
          secondSeq.Play();

          // The board view is released only after the flying copy exists, so the piece never
          // vanishes from the screen between the two; callers pass false when they still need the
          // view for their own tween.
          if (removeOldView)
          {
            ReleaseElementView(e);
          }

        });
      });
      return new ZTweenAnim(seq);
    }

    #endregion

    #region 公共动画

    /// <summary>
    /// Fire-and-forget sound request through the event manager; it does not check _isBot, so
    /// callers that must stay silent in bot mode guard it themselves.
    /// </summary>
    public void PlayAudio(string audioName)
    {
      Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create(audioName, 1));
    }

    /// <summary>
    /// 交换动作
    /// </summary>
    public IEraseAnim Swap(ZEraseElement e)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }
      Vector2 toPos = _mapBoard.Coordinate2Pos(e.coordinate);

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_exchange");
        }
      );
      // The view slides to the element's new cell with an overshoot ease; the element's coordinate
      // has already been updated by the time this runs.
      seq.Append(e.view.transform.DOLocalMove(toPos, 0.25f).SetEase(Ease.OutBack));
      seq.AppendCallback(
        () =>
        {
          // The view can be released during the 0.25 s move, for example by an erase started in
          // the same step, so the snap to the exact cell position is skipped when it is gone.
          if (e.view != null)
          {
            e.view.SetPosition(e.coordinate);
          }
        }
      );
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Plays the merge effect for swapping two special pieces. It is placed at the destination cell
    /// and turned 90 degrees when both cells share an x, meaning a vertical swap.
    /// </summary>
    public IEraseAnim SpecialSwapEffect(ZCoordinate from, ZCoordinate to)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_combine_special");
          FxWithDuration("fx_ronghe", from, 2f, 0f, (fxObj) =>
          {
            if (from.x == to.x)
            {
              fxObj.transform.localRotation = Quaternion.Euler(0, 0, 90);
            }
            else
            {
              fxObj.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
            // Overrides the position FxWithDuration gave from the from coordinate, so the effect
            // sits on to while still being named after from.
            fxObj.transform.localPosition = to.ToMapPosition();
          }, null);
        }
      );
      return new ZTweenAnim(seq);
    }


    /// <summary>
    /// Shrinks the view to zero over 0.25 s, then releases it. Nothing is appended when the view is
    /// already gone, so the sequence may end up with only the caller's own steps.
    /// </summary>
    private void AppendCommonErase(ZEraseElement e, Sequence sequence)
    {
      if (e.view != null)
      {
        // The view is captured now because e.view may be cleared by another release before the
        // callback runs.
        var view = e.view;
        sequence.Append(e.view.transform.DOScale(new Vector3(0f, 0f, 0f), 0.25f).SetEase(Ease.InBack, 3f));
        sequence.AppendCallback(
          () =>
          {
            // If someone else released the element meanwhile, the captured object is still at
            // scale zero from this tween, so its scale is reset to one before it can be reused.
            if (e.view == null && view != null)
            {
              view.transform.localScale = Vector3.one;
            }
            ReleaseElementView(e);
          }
        );
      }
    }

    /// <summary>
    /// Runs a callback after a delay on its own sequence, which is not returned;
    /// BonusModeTurnSpecial uses it to return a pooled effect two seconds later.
    /// </summary>
    private void DoTweenDelay(TweenCallback callback, float duration)
    {
      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(duration);
      seq.AppendCallback(callback);
      seq.Play();
    }

    /// <summary>
    /// Either sends the element flying to the goal, which skips the named effect and sound
    /// entirely, or plays the effect for 2 s and releases the view after eraseDelay.
    /// </summary>
    public IEraseAnim[] EraseWithFx(ZEraseElement e, string fxName, float eraseDelay = 0f, string soundName = "")
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }
      if (NeedFlyTarget(e))
      {
        var an = FlyToTarget(e, true);
        return new IEraseAnim[] { an };
      }
      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          if (!string.IsNullOrEmpty(soundName))
          {
            PlayAudio(soundName);
          }
          FxWithDuration(fxName, e.coordinate, 2f, 0f, null, null);
        }
      );
      seq.AppendInterval(eraseDelay);
      seq.AppendCallback(
        () =>
        {
          ReleaseElementView(e);
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    /// <summary>
    /// Pairs a SimpleModify view swap with an effect and sound at the old cell. Both the swap and
    /// the effect wait the same delay, so they appear together, but the sound plays as soon as the
    /// second sequence starts.
    /// </summary>
    private IEraseAnim[] ModifyWithFx(ZEraseElement oldElement, ZEraseElement newElement, string fxName, float delay = 0f, string soundName = "")
    {
      if (_isBot) return null;

      List<IEraseAnim> ret = new List<IEraseAnim>();
      IEraseAnim[] anims = SimpleModify(oldElement, newElement, delay);
      foreach (var anim in anims)
      {
        ret.Add(anim);
      }
      {
        Sequence seq = DOTween.Sequence();
        seq.AppendCallback(
          () =>
          {
            if (!string.IsNullOrEmpty(soundName))
            {
              PlayAudio(soundName);
            }
            // The delay goes into FxWithDuration rather than into this sequence, so the sound is
            // not held back by it.
            FxWithDuration(fxName, oldElement.coordinate, 2f, delay, null);
          }
        );
        ret.Add(new ZTweenAnim(seq));
      }
      return ret.ToArray();
    }

    /// <summary>
    /// Shared effect lifecycle: wait delay, take the named effect from the pool under the board's
    /// effect root, place it at the cell with unit scale, run onBegin, restart its particles, wait
    /// duration, run onFinish, and return it. The total lifetime is delay + duration.
    /// </summary>
    private void FxWithDuration(string fxName, ZCoordinate co, float duration,
      float delay = 0f, Action<GameObject> onBegin = null, Action<GameObject> onFinish = null)
    {
      // Captured by both callbacks and assigned only when the delayed callback runs, which is why
      // the completion handler checks it for null.
      GameObject fxObj = null;
      var seq = DOTween.Sequence();
      seq.AppendInterval(delay);
      seq.AppendCallback(() =>
      {
        fxObj = Singleton<ZEraseElementPool>.Instance.GetFx(fxName, _mapBoard.currentMapGrid.effectRoot);
        fxObj.SetActive(true);
        fxObj.transform.localPosition = co.ToMapPosition();
        fxObj.transform.localScale = Vector3.one;
        // onBegin usually repositions or rotates the object, or starts its motion; exceptions from
        // it are swallowed so the effect still plays and goes back to the pool.
        if (onBegin != null)
        {
          try
          {
            onBegin.Invoke(fxObj);
          }
          catch (Exception)
          {
          }
        }
        // Pooled objects may keep particles from their last use, so every particle system is
        // stopped and restarted and every trail is cleared before the effect is shown.
        var pta = fxObj.GetComponentsInChildren<ParticleSystem>();
        foreach (var it in pta)
        {
          it.Stop();
          it.Play();
        }
        var traiRenderer = fxObj.GetComponentsInChildren<TrailRenderer>();
        foreach (var item in traiRenderer)
        {
          item.Clear();
        }
      });
      seq.AppendInterval(duration);
      // OnComplete is attached after Play, so it also covers a sequence whose delay and duration
      // are both zero.
      seq.Play().OnComplete(
        () =>
        {
          if (onFinish != null)
          {
            try
            {
              onFinish.Invoke(fxObj);
            }
            catch (Exception)
            {
            }
          }
          if (fxObj != null)
          {
            Singleton<ZEraseElementPool>.Instance.PutFx(fxName, fxObj);
          }
        }
      );
    }

    /// <summary>
    /// Creates, shows and places a board view for the element. It returns null for bots, null
    /// elements and elements that are not in a cell, and callers check the result before tweening
    /// it.
    /// </summary>
    private ZEraseElementView CreateElementView(ZEraseElement e)
    {
      if (_isBot) return null;

      if (e == null || !e.isInCell)
      {
        return null;
      }
      var view = _mapBoard.CreateElement(e);
      view.SetVisiable(true);
      view.SetPosition(e.coordinate);
      return view;
    }

    /// <summary>
    /// Releases the view and always clears e.view, so a second call on the same element does
    /// nothing further; AppendCommonErase and Swap depend on this null to detect an earlier
    /// release.
    /// </summary>
    private void ReleaseElementView(ZEraseElement e)
    {
      if (_isBot) return;

      if (e.view != null)
      {
        e.view.Release();
      }
      e.view = null;
    }

    #endregion
    #region 完全幕布

    /// <summary>
    /// The following three wrappers, like the component-change ones below, differ only in effect
    /// name and sound; all go through ModifyWithFx.
    /// </summary>
    public IEraseAnim[] ModifyHanoi(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      return ModifyWithFx(oldElement, newElement, "FX_HANOI1", delay, "m_hanno");
    }

    public IEraseAnim[] ModifyCirrus(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      return ModifyWithFx(oldElement, newElement, "FX_CIRRUS2_3", delay, "m_window");
    }

    public IEraseAnim[] ModifyBulb(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      return ModifyWithFx(oldElement, newElement, "FX_BULB1", delay, "m_bulb_light");
    }


    #endregion
    #region 组件变化

    public IEraseAnim[] ModifyJelly(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      return ModifyWithFx(oldElement, newElement, "Fx_ice_A", delay, "m_ice");
    }

    public IEraseAnim[] ModifyIce(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      return ModifyWithFx(oldElement, newElement, "FX_fengmi_A", delay, "m_honey");
    }

    public IEraseAnim[] ModifyStone(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      return ModifyWithFx(oldElement, newElement, "fx_obj_stone1", delay, "m_stone");
    }

    /// <summary>
    /// Replaces the old view with the new one after delay, pops the new view from zero to full
    /// scale in 0.4 s, then plays the explosion effect at the old cell.
    /// </summary>
    public IEraseAnim[] ModifyBooster(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0)
    {
      if (_isBot)
      {
        return null;
      }
      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(delay);
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_booster_put");
          this.ReleaseElementView(oldElement);
          var view = CreateElementView(newElement);
          if (view != null)
          {
            var tran = view.transform;
            tran.localScale = Vector3.zero;
            tran.DOScale(new Vector3(1, 1, 1), 0.4f).SetEase(Ease.OutBack, 3);
          }
        }
      );
      seq.AppendCallback(() =>
      {
        FxWithDuration("fx_shizi_baozha", oldElement.coordinate, 2f);
      });
      var a = new ZTweenAnim(seq);

      return new IEraseAnim[] { a };
    }
    #endregion

    #region 消除动画

    /// <summary>
    /// Plays the erase sound for the element's group, then either sends it flying to the goal or
    /// shows the erase effect and shrinks the view after delay.
    /// </summary>
    public IEraseAnim NormalErase(ZEraseElement e, float delay = 0f, bool isPatternMatch = false, int combo = 1)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }

      // The combo sound index is clamped to 1 through 7. For example, combo 9 plays m_combo_7 and
      // combo 0 plays m_combo_1. Only normal pieces in a pattern match get a combo sound.
      if (isPatternMatch && e.group == ZElementGroup.NORMAL)
      {
        combo = System.Math.Max(1, System.Math.Min(combo, 7));
        var soundName = "m_combo_" + combo;

        PlayAudio(soundName);

      }
      else if (e.group == ZElementGroup.BULB)
      {
        PlayAudio("m_bulb_disappear");
      }
      else if (e.group == ZElementGroup.COLLECTION)
      {
        PlayAudio("m_drop_collect");
      }

      // A flying element skips the delay, the erase effect and the shrink, because FlyToTarget
      // releases the view itself.
      if (NeedFlyTarget(e))
      {
        return FlyToTarget(e, true);
      }

      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(delay);
      seq.AppendCallback(
        () =>
        {
          FxWithDuration("fx_erase_A", e.coordinate, 1f);
        }
      );
      AppendCommonErase(e, seq);
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// In bonus mode a coin never flies to the goal; it shows the erase effect and sends
    /// EraseCoinExplore so other code can react, then shrinks and releases like a normal piece.
    /// </summary>
    public IEraseAnim CoinErase(ZEraseElement e, bool bonusMode = false)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }
      if (NeedFlyTarget(e) && !bonusMode)
      {
        return FlyToTarget(e, true);
      }
      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          FxWithDuration("fx_erase_A", e.coordinate, 1f);
          if (bonusMode)
          {
            Singleton<ZEventManager>.Instance.Send(GameEvents.EraseCoinExplore.Create(e));
          }
        }
      );
      AppendCommonErase(e, seq);
      return new ZTweenAnim(seq);
    }
    /// <summary>
    /// 碎裂动画
    /// </summary>
    public IEraseAnim[] BomnErase(ZEraseElement e)
    {
      if (_isBot) return null;

      if (e == null)
      {
        return null;
      }

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_double_bomb");
          FxWithDuration("Fx_baozha", e.coordinate, 2f);
        }
      );
      AppendCommonErase(e, seq);
      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    /// <summary>
    /// Plays the cross effect and sound only; the piece's view is not released here, so the caller
    /// releases it through another animation.
    /// </summary>
    public IEraseAnim SmallCrossErase(ZEraseElement e)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          string fxName = "fx_shizi_A";

          PlayAudio("m_cross_1");
          FxWithDuration(fxName, e.coordinate, 4f);
        }
      );

      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// 2*2三消中心消除
    /// </summary>
    public IEraseAnim SquareErase(ZEraseElement e)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          string fxName = "fx_shizi_A";
          FxWithDuration(fxName, e.coordinate, 4f);
        }
      );
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// 3*3三消中心消除
    /// </summary>
    public IEraseAnim Square3x3Erase(ZEraseElement e)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          string fxName = "fx_shizi_C";
          FxWithDuration(fxName, e.coordinate, 4f);
        }
      );
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// 盘子消除（植物）
    /// </summary>
    public IEraseAnim[] DishErase(ZEraseElement e, float delay = 0f)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }

      List<IEraseAnim> animList = new List<IEraseAnim>();
      // Level must be 1 to 4 to index the offset table. For example, level 1 uses (1, 0), so the
      // last plant sits one cell right of the dish's coordinate, and level 3 uses (1, 1).
      int level = e.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
      ZCoordinate[] t = new ZCoordinate[]
        {
                new ZCoordinate(1, 0),
                new ZCoordinate(0, 0),
                new ZCoordinate(1, 1),
                new ZCoordinate(0, 1),
        };
      // A temporary plant element exists only to give FlyToTarget and the effect a position and a
      // name; it is never placed on the board.
      var plant = new ZEraseElement(ZElementName.PLANT, ZCellShape.CENTER);
      plant.SetCoordinate(t[level - 1] + e.coordinate);

      if (NeedFlyTarget(plant))
      {
        animList.Add(FlyToTarget(plant, false));
      }
      (e.view as ZEraseDishView).ActiveChild(level - 1, false);

      var seq = DOTween.Sequence();

      seq.AppendCallback(() =>
      {
        string fxName = "fx_dish";
        FxWithDuration(fxName, plant.coordinate, 2f);
        if (level <= 1)
        {
          PlayAudio("m_plant_2");
        }
        else
        {
          PlayAudio("m_plant_1");
        }
      });


      // On the last plant the dish is moved to the Effect sorting layer with order -1 and plays
      // its own Animation, and the view is released 1.5 s later to let that animation finish.
      if (level <= 1)
      {
        seq.AppendCallback(() =>
        {
          var dish = (e.view as ZEraseDishView).dish;
          dish.sortingLayerName = "Effect";
          dish.sortingOrder = -1;
          dish.GetComponent<Animation>().Play();
        });
        seq.AppendInterval(1.5f);
        seq.AppendCallback(
          () =>
          {
            ReleaseElementView(e);
          }
        );
      }

      animList.Add(new ZTweenAnim(seq));

      return animList.ToArray();
    }

    /// <summary>
    /// 木板，黑子，玩偶消除
    /// </summary>
    public IEraseAnim NoEffectErase(ZEraseElement e, bool immediate)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      if (immediate)
      {
        seq.AppendInterval(0.05f);
        seq.AppendCallback(
          () =>
          {
            ReleaseElementView(e);
          }
        );
      }
      else
      {
        AppendCommonErase(e, seq);
      }
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// 面包收集动作
    /// </summary>
    public IEraseAnim BreadCollect(ZEraseElement e)
    {
      if (_isBot) return null;

      var bread = new ZEraseElement(ZElementName.BREAD, ZCellShape.CENTER);
      bread.SetCoordinate(e.coordinate);
      float duration = 0.833f;
      Transform fxBread = null;
      Sequence seq = DOTween.Sequence();
      var eco = e.coordinate;
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_bread");
          // The effect is held 0.016 s longer than the wait below, so it is still active when the
          // flight reads fxBread's position.
          FxWithDuration("fx_bread", eco, duration + 0.016f, 0f, (fxObject) =>
          {
            fxBread = fxObject.transform.Find("fx_bread");
          }, null);
        });
      seq.AppendInterval(duration);
      seq.AppendCallback(() =>
      {
        if (NeedFlyTarget(bread))
        {
          // fxBread is set in onBegin, which runs when the effect starts; the flight is played
          // right here rather than returned, so it is not part of the returned animation.
          var an = FlyToTarget(bread, false, fxBread.position);
          an?.Play();
        }
      });
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Sends a plane effect from the element's cell to the target cell along a curling path, and
    /// explodes at the target when the effect's time ends.
    /// </summary>
    public IEraseAnim FlyPlane(ZEraseElement e, string flyFxName, ZCoordinate target, ZEraseFlow bundle)
    {
      if (_isBot) return null;

      var targetElement = bundle.eraseMap.GetElement(target, ZElementLayer.OBJECT, ZCellShape.CENTER);
      // A dish target is redirected to the plant cell that goes next, using the same
      // level-to-offset table as DishErase.
      if (targetElement != null && targetElement.name == ZElementName.DISH)
      {
        var t = new ZCoordinate[]
         {
          new ZCoordinate(1, 0),
          new ZCoordinate(0, 0),
          new ZCoordinate(1, 1),
          new ZCoordinate(0, 1),
         };
        int level = targetElement.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
        target = targetElement.coordinate + t[level - 1];
      }

      if (target != ZCoordinate.invalid)
      {
        Sequence seq = DOTween.Sequence();
        var co = e.coordinate;
        Vector3 from = _mapBoard.Coordinate2Pos(co);
        Vector3 to = _mapBoard.Coordinate2Pos(target);
        // Flight time in seconds is a segment count from config times seconds per segment.
        float duration = ZEraseConfig.segConfig.Square_Plane_Seg * ZEraseConfig.segConfig.SecPerSeg;
        seq.AppendCallback(() =>
        {
          float angle = 2f;
          float radius = 15f;
          FxWithDuration(flyFxName, co, duration, 0, fxObj =>
                  {
                    var shadow = fxObj.GetComponent<ZErasePlaneElement>();
                    shadow.SetShadow(duration);
                    // The plane turns clockwise when the target lies to its left and
                    // counter-clockwise otherwise, so it curls toward the target.
                    bool turnWise = to.x < from.x;

                    List<Vector3> ps = new List<Vector3>();
                    var tran = fxObj.transform;
                    var oldq = shadow.main.localRotation;
                    // The heading starts at 52 degrees before the path is traced.
                    oldq.eulerAngles = new Vector3(0, 0, 52);
                    shadow.main.localRotation = oldq;
                    // Traces the path by stepping the real transform 15 units along the heading
                    // and turning it each step. The turn starts at 2.05 degrees, grows by 0.05 and
                    // caps at 5, reached after 60 steps. Tracing stops once more than 46 steps are
                    // done and the heading nearly faces the target (dot above 0.94), or after 180
                    // steps at most.
                    for (int i = 0; ; i++)
                    {
                        Vector3 r = shadow.main.right * radius;
                        Vector3 cur = tran.localPosition;
                        tran.localPosition = new Vector3(cur.x + r.x, cur.y + r.y, cur.z);
                        ps.Add(tran.localPosition);

                        Vector3 xd = (to - tran.localPosition);
                        Vector3 xd2 = xd.normalized;
                        if (i > 46 && Vector3.Dot(xd2, shadow.main.right) > 0.94f || i >= 180)
                        {
                          break;
                        }
                        angle += 0.05f;
                        float angleOffset = Math.Min(5, angle);
                        if (turnWise)
                        {
                          angleOffset = -angleOffset;
                        }
                        shadow.main.Rotate(new Vector3(0, 0, angleOffset));
                    }
                    // The transform is put back at the start before tweening, since the tracing
                    // loop moved it.
                    tran.localPosition = from;
                    tran.localRotation = oldq;
                    ps.Add(to);
                    var tween = fxObj.transform.DOLocalPath(ps.ToArray(), duration).SetEase(Ease.InSine, 5f);
                    Vector3 lastPos = shadow.main.position;
                    // Each frame the heading is pointed along the movement since the last frame,
                    // and the shadow copies that rotation, so the plane faces the way it flies.
                    tween.OnUpdate(() =>
                    {
                        var ss = (fxObj.transform.position - lastPos).normalized;
                        shadow.main.right = ss;
                        shadow.shadow.rotation = shadow.main.rotation;
                        lastPos = shadow.main.position;
                    });
                  }, (fxObj) =>
                  {
                    PlayAudio("m_cross_2");
                    FxWithDuration("fx_shizi_baozha", target, 2f);
                  });
        });
        return new ZTweenAnim(seq);

      }

      return null;
    }

    /// <summary>
    /// Fires two rockets outward from one cell left and one cell right of center toward the row's
    /// ends. Each rocket waits delay, then travels at secPerCell per cell and is held removeDelay
    /// longer before it goes back to the pool.
    /// </summary>
    public IEraseAnim RocketLineH(ZCoordinate center, ZCoordinate leftEnd, ZCoordinate rightEnd, float delay = 0, int color = -1)
    {
      uint spd = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
      float secPerCell = spd * ZEraseConfig.segConfig.SecPerSeg;
      float removeDelay = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_REMOVE_DELAY;
      ZCoordinate begin = center;
      // Travel times are proportional to distance. For example, center x 4, left end x 0 and 0.05
      // s per cell give 0.2 s to the left; a right end at x 8 also gives 0.2 s.
      float timeLeft = (begin.x - leftEnd.x) * secPerCell;
      float timeRight = (rightEnd.x - begin.x) * secPerCell;
      Sequence seq = DOTween.Sequence();
      string fxRocketName = ZEraseDefine.GetRocketFxByColor(color);
      seq.AppendCallback(() =>
      {
        FxWithDuration(fxRocketName, begin + ZDirection.LEFT, delay + timeLeft + removeDelay, 0, (fxObj) =>
                {
                  fxObj.transform.localRotation = Quaternion.Euler(0f, 0, 180);
                  fxObj.transform.DOLocalMove(leftEnd.ToMapPosition(), timeLeft).SetDelay(delay);
                });
        // The landing burst is shown only when the end lies inside the board, since ends can sit
        // one past the edge. It waits timeLeft, measured from when the callback runs.
        if (leftEnd.x >= 0)
        {
          FxWithDuration("fx_dj_daodan_b", leftEnd, 1f, timeLeft);
        }

        FxWithDuration(fxRocketName, begin + ZDirection.RIGHT, delay + timeRight + removeDelay, 0, (fxObj) =>
                {
                  fxObj.transform.localRotation = Quaternion.Euler(0f, 0, 0);
                  fxObj.transform.DOLocalMove(rightEnd.ToMapPosition(), timeRight).SetDelay(delay);
                });
        if (rightEnd.x < _mapBoard.currentMapGrid.width)
        {
          FxWithDuration("fx_dj_daodan_b", rightEnd, 1f, timeRight);
        }
      });
      // The line-erase sound waits the same delay as the rockets' start.
      seq.AppendInterval(delay);
      seq.AppendCallback(() =>
      {
        PlayAudio("m_line_erase");
      });
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Vertical twin of RocketLineH, with up meaning increasing y: rockets leave one cell above and
    /// below center, rotated 90 and -90 degrees.
    /// </summary>
    public IEraseAnim RocketLineV(ZCoordinate center, ZCoordinate upEnd, ZCoordinate downEnd, float delay = 0, int color = -1)
    {
      uint spd = ZEraseConfig.segConfig.LINE_ERASE_GAP_SEG;
      float secPerCell = spd * ZEraseConfig.segConfig.SecPerSeg;
      float removeDelay = ZEraseConfig.segConfig.LINE_ERASE_EFFECT_REMOVE_DELAY;
      ZCoordinate begin = center;
      // As in RocketLineH, each rocket is held for delay plus travel plus removeDelay so it does
      // not return to the pool before it arrives.
      float timeUp = (upEnd.y - begin.y) * secPerCell;
      float timeDown = (begin.y - downEnd.y) * secPerCell;
      Sequence seq = DOTween.Sequence();
      string fxRocketName = ZEraseDefine.GetRocketFxByColor(color);
      seq.AppendCallback(() =>
      {
        FxWithDuration(fxRocketName, begin + ZDirection.TOP, delay + timeUp + removeDelay, 0, (fxObj) =>
                {
                  fxObj.transform.localRotation = Quaternion.Euler(0f, 0, 90);
                  fxObj.transform.DOLocalMove(upEnd.ToMapPosition(), timeUp).SetDelay(delay);
                });
        // Landing bursts appear only for ends inside the board's height, or at y 0 and above for
        // the lower end.
        if (upEnd.y < _mapBoard.currentMapGrid.height)
        {
          FxWithDuration("fx_dj_daodan_b", upEnd, 1f, timeUp);
        }
        FxWithDuration(fxRocketName, begin + ZDirection.BOTTOM, delay + timeDown + removeDelay, 0, (fxObj) =>
                {
                  fxObj.transform.localRotation = Quaternion.Euler(0f, 0, -90);
                  fxObj.transform.DOLocalMove(downEnd.ToMapPosition(), timeDown).SetDelay(delay);
                });
        if (downEnd.y >= 0)
        {
          FxWithDuration("fx_dj_daodan_b", downEnd, 1f, timeDown);
        }
      });
      seq.AppendInterval(delay);
      seq.AppendCallback(() =>
      {
        PlayAudio("m_line_erase");
      });
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Returns two animations meant to play together: an explosion at the piece, which releases the
    /// view after wait when removeView is true, and the horizontal rockets delayed by the same
    /// wait, so they launch as the piece disappears.
    /// </summary>
    public IEraseAnim[] LineHErase(ZEraseElement e, ZCoordinate leftEnd, ZCoordinate rightEnd, int color = -1, bool removeView = true)
    {
      if (_isBot) return null;

      float wait = ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
      var seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          FxWithDuration("fx_dj_daodan_boom", e.coordinate, 4, 0f, (fxObj) =>
                  {
                    fxObj.transform.localRotation = Quaternion.Euler(0f, 0, 0);
                  });
        }
      );
      if (removeView)
      {
        seq.AppendInterval(wait);
        seq.AppendCallback(
          () =>
          {
            ReleaseElementView(e);
          }
        );
      }

      return new IEraseAnim[] { new ZTweenAnim(seq), RocketLineH(e.coordinate, leftEnd, rightEnd, wait, color) };
    }

    /// <summary>
    /// Vertical counterpart of LineHErase; the explosion effect is rotated 90 degrees.
    /// </summary>
    public IEraseAnim[] LineVErase(ZEraseElement e, ZCoordinate upEnd, ZCoordinate downEnd, int color = -1, bool removeView = true)
    {
      if (_isBot) return null;

      float wait = ZEraseConfig.segConfig.LINE_ERASE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
      var seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          FxWithDuration("fx_dj_daodan_boom", e.coordinate, 4, 0f, (fxObj) =>
                  {
                    fxObj.transform.localRotation = Quaternion.Euler(0f, 0, 90);
                  });
        }
      );
      if (removeView)
      {
        seq.AppendInterval(wait);
        seq.AppendCallback(
          () =>
          {
            ReleaseElementView(e);
          }
        );
      }

      return new IEraseAnim[] { new ZTweenAnim(seq), RocketLineV(e.coordinate, upEnd, downEnd, wait, color) };
    }

    /// <summary>
    /// Clears three rows and then three columns around the center. The rows come first, then both
    /// views are released after wait, then the columns follow after a further interval.
    /// </summary>
    public IEraseAnim[] ThreeLineErase(ZEraseElement center, ZEraseElement other, int[,] edges)
    {
      if (_isBot) return null;

      float wait = ZEraseConfig.segConfig.LINE_ERASE_THREE_WAIT_SEG * ZEraseConfig.segConfig.SecPerSeg;
      float spd = ZEraseConfig.segConfig.LINE_ERASE_THERR_INTERVAL * ZEraseConfig.segConfig.SecPerSeg;
      var co = center.coordinate;
      // edges holds end positions per line: [0,k] and [1,k] are the left and right x for rows y-1,
      // y and y+1 at k = 0, 1 and 2; [3,k] and [2,k] are the up and down y for columns x-1, x and
      // x+1.
      Sequence CreateFxSeq(float waitInteval)
      {
        var seq = DOTween.Sequence();
        seq.AppendCallback(
                  () =>
                  {
                    FxWithDuration("FX_QY_heng_bao", co, 2f);
                  }
              );
        seq.AppendCallback(
                  () =>
                  {
                    // The rocket animations are started directly with Play inside the callback, so
                    // only the outer sequence is returned to the caller.
                    RocketLineH(new ZCoordinate(co.x, co.y - 1), new ZCoordinate(edges[0, 0], co.y - 1), new ZCoordinate(edges[1, 0], co.y - 1), wait).Play();
                    RocketLineH(new ZCoordinate(co.x, co.y), new ZCoordinate(edges[0, 1], co.y), new ZCoordinate(edges[1, 1], co.y), wait).Play();
                    RocketLineH(new ZCoordinate(co.x, co.y + 1), new ZCoordinate(edges[0, 2], co.y + 1), new ZCoordinate(edges[1, 2], co.y + 1), wait).Play();
                  }
              );
        seq.AppendInterval(wait);
        seq.AppendCallback(
                  () =>
                  {
                    ReleaseElementView(center);
                    ReleaseElementView(other);
                  }
              );
        seq.AppendInterval(waitInteval);
        seq.AppendCallback(
                  () =>
                  {
                    FxWithDuration("FX_QY_heng_bao", co, 2f);
                  }
              );
        seq.AppendCallback(
                  () =>
                  {
                    RocketLineV(new ZCoordinate(co.x - 1, co.y), new ZCoordinate(co.x - 1, edges[3, 0]), new ZCoordinate(co.x - 1, edges[2, 0]), wait).Play();
                    RocketLineV(new ZCoordinate(co.x, co.y), new ZCoordinate(co.x, edges[3, 1]), new ZCoordinate(co.x, edges[2, 1]), wait).Play();
                    RocketLineV(new ZCoordinate(co.x + 1, co.y), new ZCoordinate(co.x + 1, edges[3, 2]), new ZCoordinate(co.x + 1, edges[2, 2]), wait).Play();
                  }
              );
        return seq;
      }

      return new IEraseAnim[] { new ZTweenAnim(CreateFxSeq(spd)) };
    }

    /// <summary>
    /// Releases both swapped views at once and plays one full-screen effect at the from cell.
    /// </summary>
    public IEraseAnim[] FullScreenErase(ZEraseElement from, ZEraseElement to)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_color_color");
          ReleaseElementView(from);
          ReleaseElementView(to);
          FxWithDuration("FX_ts_C", from.coordinate, 2f, 0);
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    /// <summary>
    /// Rays from the magic piece to each target. Each target has its own start delay and travel
    /// time in segments, and all of them share one total duration. A null or empty target list only
    /// releases the magic view and returns null.
    /// </summary>
    public IEraseAnim[] MagicErase(ZEraseElement center, ZEraseElement magic, ZCoordinate[] targets, uint[] delayTimes, uint[] rayTimes, uint duration)
    {
      if (_isBot) return null;

      if (targets == null || targets.Length <= 0)
      {
        ReleaseElementView(magic);
        return null;
      }
      Sequence seq = DOTween.Sequence();
      if (targets.Length > 0)
      {
        seq.AppendCallback(
          () =>
          {
            FxWithDuration("fx_ts_B", center.coordinate, (float)duration * ZEraseConfig.segConfig.SecPerSeg, 0);
          }
        );
        seq.AppendCallback(
          () =>
          {
            PlayAudio("m_color_erase");
            // delayTimes and rayTimes are indexed per target, so both arrays need at least
            // targets.Length entries.
            for (int i = 0; i < targets.Length; i++)
            {
              var item = targets[i];
              float delay = (float)delayTimes[i] * ZEraseConfig.segConfig.SecPerSeg;
              float time = (float)rayTimes[i] * ZEraseConfig.segConfig.SecPerSeg;
              // The trail starts at the center after its delay, moves to the target over its
              // travel time, and is held one second longer than that move.
              FxWithDuration("FX_ts_tuowei", center.coordinate, time + 1, delay, (fxObj) =>
                      {
                        fxObj.transform.DOLocalMove(item.ToMapPosition(), time);
                      });
              // The hit effect shows from arrival until the shared end. For example, with 0.02 s
              // per segment, duration 100 (2 s), delay 10 (0.2 s) and ray 20 (0.4 s), it appears
              // at 0.6 s and is held 1.4 s, ending at 2 s, when FX_ts_D plays.
              FxWithDuration("FX_ts_A", item, (float)duration * ZEraseConfig.segConfig.SecPerSeg - delay - time, delay + time);
              FxWithDuration("FX_ts_D", item, 1f, (float)duration * ZEraseConfig.segConfig.SecPerSeg);
            }
          }
        );
        seq.AppendInterval((float)duration * ZEraseConfig.segConfig.SecPerSeg);
        seq.AppendCallback(
          () =>
          {
            ReleaseElementView(magic);
          }
        );
      }
      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    #endregion

    #region 合成特殊道具动画

    /// <summary>
    /// 合成动作
    /// </summary>
    public IEraseAnim[] CombieToSpecial(ZEraseElement e, ZCoordinate to)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }
      Vector2 toPos = _mapBoard.Coordinate2Pos(to);
      // The move is 0.05 s shorter than the configured merge time, so the piece is released just
      // before the special piece finishes appearing.
      float duration = (float)ZEraseConfig.segConfig.Combie_Special_Seg * ZEraseConfig.segConfig.SecPerSeg - 0.05f;

      float t1 = 0.06f;
      float t2 = 0.1f;
      // The squash sequence lasts t1 + t2 + (t3 - t2) = duration, while the move starts after t1,
      // so the squash ends t1 before the slide does.
      float t3 = duration - t1;

      List<IEraseAnim> l = new List<IEraseAnim>();
      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(t1);
      seq.AppendCallback(() =>
      {
        PlayAudio("m_combine");
      });
      seq.Append(e.view.transform.DOLocalMove(toPos, duration).SetEase(Ease.InSine).OnComplete(() =>
      {
        ReleaseElementView(e);
      }));

      l.Add(new ZTweenAnim(seq));

      var co = e.coordinate;
      // Same column means vertical travel, so the piece is stretched tall and then flattened; same
      // row does the reverse. Diagonal travel gets no squash.
      if (co.x == to.x)
      {
        seq = DOTween.Sequence();
        seq.Append(e.view.transform.DOScale(new Vector3(0.8f, 1.1f, 1f), t1));
        seq.AppendInterval(t2);
        seq.Append(e.view.transform.DOScale(new Vector3(0.8f, 0.5f, 1f), t3 - t2));
        l.Add(new ZTweenAnim(seq));
      }
      else if (e.coordinate.y == to.y)
      {
        seq = DOTween.Sequence();
        seq.Append(e.view.transform.DOScale(new Vector3(1.1f, 0.8f, 1f), t1));
        seq.AppendInterval(t2);
        seq.Append(e.view.transform.DOScale(new Vector3(0.5f, 0.8f, 1f), t3 - t2));
        l.Add(new ZTweenAnim(seq));
      }
      if (NeedFlyTarget(e))
      {
        // removeOldView is false because the slide above releases the view when it completes.
        l.Add(FlyToTarget(e, false));
      }
      return l.ToArray();
    }

    /// <summary>
    /// Shrinks and releases the old piece after 0.15 s and grows the new special piece in from zero
    /// with a flash effect. If the old piece counts as a goal target, a flying copy is added too.
    /// </summary>
    public IEraseAnim[] CombieTurnSpecial(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0)
    {
      if (_isBot) return null;

      float duration = (float)ZEraseConfig.segConfig.Combie_Special_Seg * ZEraseConfig.segConfig.SecPerSeg;
      List<IEraseAnim> anims = new List<IEraseAnim>();
      Sequence seq;
      // Uses Unity's object truth test, so a destroyed view counts as missing as well as a null
      // one.
      if (oldElement.view)
      {
        seq = DOTween.Sequence();
        seq.AppendInterval(0.15f);
        seq.Append(oldElement.view.transform.DOScale(0f, 0.15f));
        seq.OnComplete(
          () =>
          {
            ReleaseElementView(oldElement);
          }
        );
        anims.Add(new ZTweenAnim(seq));
      }
      var newElementView = CreateElementView(newElement);
      if (newElementView != null)
      {
        // The new view is zeroed right away so it does not appear at full size before its sequence
        // starts.
        newElementView.transform.localScale = Vector3.zero;
        Sequence seq2 = DOTween.Sequence();
        float flashTime = 0.15f;
        seq2.AppendCallback(
          () =>
          {
            FxWithDuration("fx_ronghe_A", newElement.coordinate, 2f);
          }
        );
        seq2.AppendInterval(flashTime);
        // Growth lasts duration - 0.15 + 0.1, so the flash time plus the growth totals 0.1 s more
        // than the configured merge time.
        seq2.Append(newElement.view.transform.DOScale(1f, duration - flashTime + 0.1f).SetEase(Ease.OutBack, 3.5f));
        anims.Add(new ZTweenAnim(seq2));
      }
      if (NeedFlyTarget(oldElement))
      {
        anims.Add(FlyToTarget(oldElement, false));
      }

      return anims.ToArray();
    }

    /// <summary>
    /// Swaps the sand view for its next, lower level in one callback, with the crumble effect and
    /// the ceramic sound.
    /// </summary>
    public IEraseAnim[] SandLevelDown(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          string fxName = "fx_sand" + ((int)oldElement.name - 23 + 1);
          PlayAudio("m_ceramic");
          FxWithDuration(fxName, oldElement.coordinate, 4f);
          ReleaseElementView(oldElement);
          CreateElementView(newElement);
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };

    }

    /// <summary>
    /// Final sand removal: the goal counter is raised directly, because NeedFlyTarget excludes
    /// SAND, then the view is released and the crumble effect plays.
    /// </summary>
    public IEraseAnim[] SandErase(ZEraseElement e)
    {
      if (_isBot) return null;

      if (e == null)
      {
        return null;
      }
      string fxName = "fx_sand" + ((int)e.name - 23 + 1);

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          IncreaseTargetDisplay(ZLvTarget.SAND);
          PlayAudio("m_ceramic");
          ReleaseElementView(e);
          FxWithDuration(fxName, e.coordinate, 4f);
        }
      );

      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    /// <summary>
    /// 数据变更，直接显示新View
    /// </summary>
    public IEraseAnim[] SimpleModify(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(delay);
      seq.AppendCallback(
        () =>
        {
          ReleaseElementView(oldElement);
          CreateElementView(newElement);
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    public IEraseAnim[] CollectionGenModify(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(delay);
      seq.AppendCallback(
        () =>
        {
          FxWithDuration("FX_collection_gen", newElement.coordinate, 1f);
          PlayAudio("m_drop_basket");
          ReleaseElementView(oldElement);
          CreateElementView(newElement);
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };

    }

    /// <summary>
    /// 奖励模式合成道具
    /// </summary>
    public IEraseAnim[] BonusModeTurnSpecial(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      if (_isBot) return null;

      Vector3 fromPos = Vector3.zero;

      if (_runtimeData.mode == ZMapMode.TIME)
      {
        fromPos = _mapBoard.World2Local(_gameUI.limitLabelTime.transform.position);
      }
      else
      {
        fromPos = _mapBoard.World2Local(_gameUI.limitLabelMove.transform.position);
      }
      Vector3 toPos = _mapBoard.Coordinate2Pos(newElement.coordinate);
      // The path's middle point is halfway across in x and 70 percent of the way down in y, giving
      // a curved CatmullRom path through it to the cell.
      Vector3 handlePos = new Vector3((fromPos.x + toPos.x) * 0.5f, fromPos.y + (toPos.y - fromPos.y) * 0.7f, toPos.z);
      // One second per 1200 units, capped at one second; for example, 600 units gives 0.5 s, and
      // the swap callback below waits exactly this long.
      float duration = Math.Min(1.0f, Vector3.Distance(fromPos, toPos) / 1200.0f);

      Sequence seq = DOTween.Sequence();
      seq.AppendInterval(delay);
      seq.AppendCallback(
        () =>
        {
          string fxName = "FX_jiesuan_tuowei";
          PlayAudio("m_steps_return");
          // The pool is used directly here rather than through FxWithDuration, because the trail
          // needs its own path tween; it is returned 5 s after it arrives.
          GameObject fxObject = Singleton<ZEraseElementPool>.Instance.GetFx(fxName, _mapBoard.currentMapGrid.effectRoot);
          fxObject.transform.localPosition = fromPos;
          var ps = fxObject.GetComponent<ParticleSystem>();
          if (ps != null)
          {
            ps.Stop();
            ps.Play();
          }
          fxObject.SetActive(true);
          Sequence sequence = DOTween.Sequence();
          sequence.Append(fxObject.transform.DOLocalPath(new Vector3[] { handlePos, toPos }, duration, PathType.CatmullRom));
          sequence.AppendInterval(5.0f);
          sequence.Play().OnComplete(
            () =>
            {
              Singleton<ZEraseElementPool>.Instance.PutFx(fxName, fxObject);
            }
          );
        }
      );
      seq.AppendInterval(duration);
      seq.AppendCallback(
        () =>
        {
          string fxName = "fx_shizi_baozha";
          PlayAudio("m_booster_put");
          GameObject fxObject = Singleton<ZEraseElementPool>.Instance.GetFx(fxName, _mapBoard.currentMapGrid.effectRoot);
          fxObject.transform.localPosition = toPos;
          // The explosion is not activated or restarted here and is returned to the pool after 2 s
          // through a separate delayed sequence.
          DoTweenDelay(() =>
                  {
                    Singleton<ZEraseElementPool>.Instance.PutFx(fxName, fxObject);
                  }, 2f);
          ReleaseElementView(oldElement);
          CreateElementView(newElement);
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };

    }

    /// <summary>
    /// 魔法棒
    /// </summary>
    public IEraseAnim[] MagicTurnElement(ZEraseElement oldElement, ZEraseElement newElement, float delay = 0f)
    {
      if (_isBot) return null;

      PlayAudio("m_booster_put");
      ReleaseElementView(oldElement);
      CreateElementView(newElement);
      return null;
    }

    /// <summary>
    /// 提示动作
    /// </summary>
    public IEraseAnim Hint(ZEraseElement e, bool canSwap)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }
      var seq = DOTween.Sequence();
      // A swappable piece gets a shrinking pulse that settles at scale 1; otherwise it wobbles by
      // 10 degrees each way and returns to 0.
      if (canSwap)
      {
        seq.Append(e.view.transform.DOScale(1.2f, 0.2f));
        seq.Append(e.view.transform.DOScale(0.8f, 0.2f).SetEase(Ease.InBack));
        seq.Append(e.view.transform.DOScale(1.1f, 0.2f));
        seq.Append(e.view.transform.DOScale(0.9f, 0.2f).SetEase(Ease.InBack));
        seq.Append(e.view.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBounce));
      }
      else
      {
        seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.15f).SetEase(Ease.InSine));
        seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, 10), 0.3f).SetEase(Ease.InSine));
        seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.3f).SetEase(Ease.InSine));
        seq.Append(e.view.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.15f).SetEase(Ease.InSine));
      }
      return null;
    }

    /// <summary>
    /// Both bomb views go at once with the big explosion effect, and the sound follows 0.4 s later.
    /// </summary>
    public IEraseAnim[] SuperBombErase(ZEraseElement center, ZEraseElement another)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          ReleaseElementView(center);
          ReleaseElementView(another);
          FxWithDuration("FX_baozha_C", center.coordinate, 4f, 0f);
        }
      );
      seq.AppendInterval(0.4f);
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_double_bomb");
        }
      );
      return new IEraseAnim[] { new ZTweenAnim(seq) };
    }

    #endregion

    #region 掉落生成动作

    /// <summary>
    /// 掉落动画
    /// </summary>
    public IEraseAnim DropGen(ZEraseElement e)
    {
      if (_isBot) return null;

      if (e.view == null && e.isInCell)
      {
        _mapBoard.CreateElement(e);
      }
      return null;
    }

    /// <summary>
    /// 简单出现动画
    /// </summary>
    public IEraseAnim SimpleGen(ZEraseElement e, float delay = 0f, System.Action prepend = null)
    {
      if (_isBot) return null;

      if (e.name == ZElementName.JAM)
      {
        var duration = (float)ZEraseConfig.segConfig.JAM_GEN_SEG * ZEraseConfig.segConfig.SecPerSeg;
        Sequence sequence = DOTween.Sequence();
        sequence.AppendCallback(() =>
        {
          IncreaseTargetDisplay(ZLvTarget.JAM);
          PlayAudio("m_carpet");
          FxWithDuration("fx_jam", e.coordinate, duration);
        });
        sequence.AppendInterval(duration * 3f / 4);
        sequence.AppendCallback(() =>
        {
          CreateElementView(e);
        });
        return new ZTweenAnim(sequence);
      }
      else
      {
        CreateElementView(e);
      }
      return null;
    }

    /// <summary>
    /// Launches the energy rocket from the energy bar to a cell. duration reports the full time,
    /// preparation plus 2 s of flight, so the caller can wait for it; it stays 0 for bots.
    /// </summary>
    public IEraseAnim EnergySpade(ZEraseFlow bundle, ZCoordinate co, out float duration)
    {
      duration = 0;
      if (_isBot) return null;

      var targetElement = bundle.eraseMap.GetElement(co, ZElementLayer.OBJECT, ZCellShape.CENTER);
      if (targetElement != null && targetElement.name == ZElementName.DISH)
      {
        var t = new ZCoordinate[]
         {
          new ZCoordinate(1, 0),
          new ZCoordinate(0, 0),
          new ZCoordinate(1, 1),
          new ZCoordinate(0, 1),
         };
        int level = targetElement.GetCommonValue(ZEraseElement.CommonIntKey.LEVEL);
        co = targetElement.coordinate + t[level - 1];
      }
      Vector3 toPos = _mapBoard.Coordinate2WordPos(co);
      Vector3 fromPos = _gameUI.energyRoot.transform.position;
      fromPos.z = toPos.z;
      float tempDuration = 2;
      float prepareTime = _gameUI.ENERGY_PREPARE_TIME;
      // For example, a preparation time of 0.5 s gives duration 2.5.
      duration = tempDuration + prepareTime;
      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(() =>
      {
        float angle = 2f;
        float radius = 15f;
        PlayAudio("m_airplane_start");
        _gameUI.EnergyPrepare();
        // The preparation time is used as the effect's start delay, so the rocket appears only
        // after EnergyPrepare's build-up.
        FxWithDuration("fx_energy_rocket", co, tempDuration, prepareTime, (fxObj) =>
                {
                  PlayAudio("m_airplane_fly");
                  var shadow = fxObj.GetComponent<ZErasePlaneElement>();
                  // Unlike FlyPlane, this path is traced in world space from the energy root, and
                  // the turn offset is always negated, so the rocket always curls clockwise.
                  fxObj.transform.position = fromPos;
                  shadow.SetShadow(tempDuration);
                  List<Vector3> ps = new List<Vector3>();
                  var tran = fxObj.transform;
                  var oldq = shadow.main.rotation;
                  for (int i = 0; ; i++)
                  {
                      Vector3 r = shadow.main.right * radius;
                      Vector3 cur = tran.position;
                      tran.position = new Vector3(cur.x + r.x, cur.y + r.y, cur.z);
                      ps.Add(tran.position);

                      Vector3 xd = (toPos - tran.position);
                      Vector3 xd2 = xd.normalized;
                      if (i > 46 && Vector3.Dot(xd2, shadow.main.right) > 0.94f || i >= 180)
                      {
                        break;
                      }
                      angle += 0.05f;
                      float angleOffset = Math.Min(5, angle);
                      angleOffset = -angleOffset;
                      shadow.main.Rotate(new Vector3(0, 0, angleOffset));
                  }
                  tran.position = fromPos;
                  ps.Add(toPos);
                  var tween = fxObj.transform.DOPath(ps.ToArray(), tempDuration).SetEase(Ease.InSine);
                  Vector3 lastPos = shadow.main.position;
                  tween.OnUpdate(() =>
                  {
                      var ss = (fxObj.transform.position - lastPos).normalized;
                      shadow.main.right = ss;
                      shadow.shadow.rotation = shadow.main.rotation;
                      lastPos = shadow.main.position;
                  });
                }, (fxObj) =>
                {
                  // The end of the effect's lifetime counts as impact: the energy UI is closed and
                  // the explosion plays at the target cell.
                  _gameUI.EnergyEnd();
                  PlayAudio("m_cross_2");

                  FxWithDuration("fx_shizi_baozha", co, 2f);
                });
      });
      return new ZTweenAnim(seq);

    }

    /// <summary>
    /// The hammer effect outlives the given duration by 0.5 s, and the hit sound lands at 80
    /// percent of it.
    /// </summary>
    public IEraseAnim Hammer(ZCoordinate co, float duration)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(
        () =>
        {
          string fxName = "fx_chuizi";
          FxWithDuration(fxName, co, duration + 0.5f);
        }
      );
      seq.AppendInterval(duration * 0.8f);
      seq.AppendCallback(
        () =>
        {
          Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_one_erase", 1));
        }
      );
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Sends a generated collectible from the basket to a cell. delay returns the flight length in
    /// segments so the caller can plan logic steps around it; it stays 0 for bots.
    /// </summary>
    public IEraseAnim CollectionGen(ZEraseElement e, ZCoordinate co, ZElementName gen, out int delay)
    {
      delay = 0;
      if (_isBot) return null;

      Vector3 toPos = _mapBoard.Coordinate2Pos(co);
      // Reads the current view position, so e.view must still exist when this is called.
      Vector3 currelPos = e.view.transform.localPosition;
      float distance = Vector3.Distance(currelPos, toPos);
      float seg = distance / 128f;
      seg = seg * ZEraseConfig.segConfig.Collection_Fly_Seg;
      // Segments scale with distance in 128-unit cells and are clamped to 40 to 80. For example,
      // 256 units with a factor of 30 gives 60; a very short hop is raised to 40.
      delay = Mathf.CeilToInt(seg);
      delay = Mathf.Clamp(delay, 40, 80);
      float duration = (float)delay * ZEraseConfig.segConfig.SecPerSeg;
      Sequence seq = DOTween.Sequence();
      seq.AppendCallback(() =>
      {
        ReleaseElementView(e);
        PlayAudio("m_drop_basket");
        FxWithDuration("FX_collection_gen", e.coordinate, 1f);

        FxWithDuration("fx_fly_target", e.coordinate, duration + 0.1f, 0f, (fxObj) =>
                {
                  ZEraseFlyElement element = fxObj.GetComponent<ZEraseFlyElement>();
                  element.SetElement(new ZEraseElement(gen, ZCellShape.CENTER));
                  // The flying copy is a new element of the generated kind; its move and its
                  // upward arc share duration - 0.1, and the effect is held 0.2 s longer than
                  // that.
                  element.transform.DOLocalMove((Vector2)toPos, duration - 0.1f);
                  element.FlyUpWithDuration(duration - 0.1f, 128f * 2, _mapBoard);
                  Singleton<ZEventManager>.Instance.Send(GameEvents.PlaySound.Create("m_drop_jump", 1));
                });
      });
      seq.AppendInterval(duration);
      seq.AppendCallback(
        () =>
        {
          PlayAudio("m_drop_landing");
        }
      );
      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Runs at once and returns null; the view must be a ZEraseEnergyBombView, since it is cast and
    /// called without a check.
    /// </summary>
    public IEraseAnim IncreaseEnergy(ZEraseElement e, float delay = 0f)
    {
      if (_isBot) return null;

      string fxName = "fx_dj_dingshi_A";
      FxWithDuration(fxName, e.coordinate, 1f);
      PlayAudio("m_energy_num");
      (e.view as ZEraseEnergyBombView).EnergyChanged();
      return null;
    }
    #endregion

    #region 核心刷新

    /// <summary>
    /// Moves a piece to its new cell during a shuffle along a curve that swings out around the
    /// board's center.
    /// </summary>
    public IEraseAnim Shuffle(ZEraseElement e)
    {
      if (_isBot) return null;

      if (e == null || e.view == null)
      {
        return null;
      }

      // The curve passes a point offset by 2 units from the board center, with the view's own z
      // kept.
      Vector3 beizer = _mapBoard.GetMapBoardCenter();
      beizer.x = beizer.x + 2;
      beizer.y = beizer.y + 2;
      beizer.z = e.view.transform.localPosition.z;
      Vector3 selfVector = e.view.transform.localPosition - beizer;
      Vector3 z = new Vector3(0, 0, -1);

      // Crossing the piece's offset with -z gives a sideways direction in the board plane, and the
      // first control point sits at the offset's midpoint pushed sideways by half its length, so
      // the path bows out instead of cutting straight through.
      Vector3 circleCenter = Vector3.Cross(selfVector.normalized, z);

      Vector3 circleCenterWord = beizer + selfVector / 2 + circleCenter * selfVector.magnitude / 2;

      // A random 5 to 19 segments is added to the wait and taken off the move, so pieces start at
      // different times but all land at the same total of Shuff_Animation_Waite_Seg +
      // Shuff_Animation_Seg segments.
      uint offset = (uint)UnityEngine.Random.Range(5, 20);
      float wait = (ZEraseConfig.segConfig.Shuff_Animation_Waite_Seg + offset) * ZEraseConfig.segConfig.SecPerSeg;
      var seq = DOTween.Sequence();
      seq.AppendInterval(wait);
      Vector3 pos2 = _mapBoard.Coordinate2Pos(e.coordinate);
      pos2.z = e.view.transform.localPosition.z;
      wait = (ZEraseConfig.segConfig.Shuff_Animation_Seg - offset) * ZEraseConfig.segConfig.SecPerSeg;
      seq.Append(e.view.transform.DoBezier(circleCenterWord, beizer, pos2, wait, Space.Self).SetEase(Ease.OutBack, 0.8f));

      return new ZTweenAnim(seq);
    }

    /// <summary>
    /// Plays the shuffle sound and a centre effect held for the full shuffle time, matching the end
    /// time in Shuffle. The effect is moved to the board center in onBegin, so the coordinate given
    /// is only a placeholder; null is returned.
    /// </summary>
    public IEraseAnim ShuffleFx()
    {
      if (_isBot) return null;

      Vector3 worldCenter = _mapBoard.GetMapBoardCenter();
      float duration = (ZEraseConfig.segConfig.Shuff_Animation_Seg + ZEraseConfig.segConfig.Shuff_Animation_Waite_Seg) * ZEraseConfig.segConfig.SecPerSeg;
      PlayAudio("m_shuffle");
      FxWithDuration("fx_ui_dj_A", new ZCoordinate(0, 0), duration, 0f, (fxObject) =>
      {
        fxObject.transform.localPosition = worldCenter;
      });
      return null;
    }

    /// <summary>
    /// Grows the view from zero while fading every child sprite from transparent to its current
    /// colour, all over the same second; the delay is applied to the whole sequence.
    /// </summary>
    public IEraseAnim Appearance(ZEraseElement e, float delay)
    {
      if (_isBot) return null;

      Sequence seq = DOTween.Sequence();
      // Scale and alpha are set immediately, so the piece is invisible during the delay.
      e.view.transform.localScale = Vector3.zero;
      seq.Append(e.view.transform.DOScale(Vector3.one * 1f, 1f).SetEase(Ease.OutBack, 2.6f));
      var spriteRenderers = e.view.GetComponentsInChildren<SpriteRenderer>();
      foreach (var item in spriteRenderers)
      {
        var oldColor = item.color;
        var a = oldColor;
        a.a = 0;
        item.color = a;
        seq.Join(item.DOColor(oldColor, 1f));
      }
      seq.SetDelay(delay);
      return new ZTweenAnim(seq);
    }
    #endregion
  }

}
