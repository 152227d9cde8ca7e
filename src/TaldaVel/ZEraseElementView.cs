/*
 * Base view for a board element. It keeps the ZEraseElement it shows, converts board coordinates
 * into local positions, plays a short landing bounce through DOTween, and marks the element's
 * cells on an optional ground layer. InitElement has to run before SetGroundLayer or Release,
 * since both read the element's coordinate and Release also reads its prefab.
 */
using UnityEngine;
using DG.Tweening;

namespace TaldaVel
{
    public class ZEraseElementView : MonoBehaviour
    {
        #region 图片资源
        protected string iconPath = "match3/texture/elements/";

        //set elementImg
        protected void SetElementImg(ZEraseElement element, SpriteRenderer sprite)
        {
            // Loads the sprite named by the table resource and sets the sorting order from the
            // element layer even if loading fails. The renderer is disabled when either the table
            // row or the sprite is missing.
            ZTableM3Element.Entry entry = ZTableManager.Instance.GetM3ElementByID(element.name);

            if (entry != null)
            {
                Sprite icon = ZResourceManager.Instance.CreateSync<Sprite>(iconPath + entry.Resource, false);
                Debug.Log(iconPath + entry.Resource);
                sprite.sortingOrder = ZEraseDefine.ElementLayerToOrder(entry.Layer);
                if (icon != null)
                {
                    sprite.sprite = icon;
                    sprite.enabled = true;
                }
                else
                {
                    sprite.enabled = false;
                }
            }
            else
            {
                sprite.enabled = false;
            }
        }
        #endregion

        protected ZEraseElement _element;
        protected SpriteRenderer _icon;

        public virtual void InitElement(ZEraseElement element)
        {
            this._element = element;
        }

        private Sequence _bounceSequence;

        protected ZEraseSpliceElementLayer _elementGroundLayer;

        public ZEraseSpliceElementLayer elementViewLayer
        {
            get
            {
                return _elementGroundLayer;
            }
        }
        
        public void SetGroundLayer(ZEraseSpliceElementLayer layer)
        {
            _elementGroundLayer = layer;
            ShowInGroundLayer(_element.coordinate, true);
        }


        public virtual void ShowInGroundLayer(ZCoordinate co, bool value)
        {
            if (_elementGroundLayer != null)
            {
                _elementGroundLayer.UpdateCoordinate(co, value);
            }
        }

        #region 转化成实际坐标
        /// <summary>
        /// Each cell is 128 units wide and the result is the cell's center, so (2,3) maps to (320,
        /// 448).
        /// </summary>
        protected Vector2 CoordinateToPostion(ZCoordinate co)
        {
            return new Vector2((co.x + 0.5f) * 128f, (co.y + 0.5f) * 128f);
        }

        public void SetPosition(ZCoordinate co)
        {
            SetPosition(CoordinateToPostion(co));
        }
        public void SetVisiable(bool value)
        {
            
                this.gameObject.SetActive(value);
        }
        #endregion

        #region 物理表现 
        public void SetPosition(Vector2 vec)
        {
            transform.localPosition = new Vector3(vec.x, vec.y, 0);
        }

        /// <summary>
        /// Clears the element's cells on the ground layer, then hands the view back to the pool
        /// under the element's prefab name.
        /// </summary>
        public void Release()
        {
            ShowInGroundLayer(_element.coordinate, false);
            ZEraseElementPool.Instance.Put(this, _element.prefab);
        }

        /// <summary>
        /// Any running bounce is stopped first. The view moves down to targetY - bounceDown in 0.15
        /// s, sends the m_drop sound event, then returns to targetY in 0.1 s. With targetY 256 and
        /// bounceDown 20, it dips to 236 and settles at 256.
        /// </summary>
        public void DoBounce(float targetY, float bounceDown)
        {
            EndBounce();
            Sequence s = DOTween.Sequence();
            s.Append(transform.DOLocalMoveY(targetY - bounceDown, 0.15f).SetEase(Ease.OutSine));
            s.AppendCallback(() =>
            {
                ZEventManager.Instance.Send(GameEvents.PlaySound.Create("m_drop"));
            });
            s.Append(transform.DOLocalMoveY(targetY, 0.1f).SetEase(Ease.OutSine));
            s.Play();
            _bounceSequence = s;
        }

        /// <summary>
        /// A finished sequence is only forgotten; an unfinished one is killed, so the view stays at
        /// whatever y it had reached.
        /// </summary>
        public void EndBounce()
        {
            if (_bounceSequence != null)
            {
                if (!_bounceSequence.IsComplete())
                    _bounceSequence.Kill();
                _bounceSequence = null;
            }
        }
        #endregion

        public void DebugColor(Color c)
        {
        }
    }
}
