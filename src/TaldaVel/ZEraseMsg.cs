/*
 * Holds the data passed between the board logic and its animations for one erase step. ZEraseMsg
 * describes a matched pattern: its cells, centre, shape and segment values. ZEraseMsgResponse
 * collects everything a step produces through chainable methods that each return the same
 * instance. This covers animations, patterns, erased, modified and generated elements, blocked
 * cells, targets, score and the swap result. Responses are pooled as IEraseReusableItem, so Reuse
 * must return every field to the state the constructor gives.
 */
using System.Collections.Generic;

namespace TaldaVel
{
    public class ZEraseMsg
    {
        public uint group_id;
        public PatternName name;
        public string msg;
        public ZCoordinate[] elements;
        public ZCoordinate center;
        public ZCellShape shape;
        public uint segDelay;
        public uint segCount;
        public bool hasJam;
    }

    public class ZEraseMsgResponse : IEraseReusableItem
    {
        /// <summary>
        /// A pending change of one element to toName; onModify, when set, can supply the animations
        /// for replacing the old element with the new one after the delay.
        /// </summary>
        public struct ModifyData
        {
            public ZEraseElement element;
            public ZElementName toName;
            public float animDelay;
            public bool isErase;
            public ModifyElement onModify;
        }
        public delegate IEraseAnim[] ModifyElement(ZEraseElement oldElement, ZEraseElement newElement, float delay);

        /// <summary>
        /// A request to create a new element named name at co.
        /// </summary>
        public struct GenData
        {
            public ZCoordinate co;
            public ZElementName name;
            public float animDelay;
        }
        public delegate IEraseAnim[] GenElement(ZEraseElement e, float delay);

        public struct BlockCellData
        {
            public ZCoordinate co;
            public int segCount;
        }

        /// <summary>
        /// INVAILD is both the starting value and the value SwapBack sets.
        /// </summary>
        public enum SwapType
        {
            INVAILD,
            REVERSIBLE,
            IRREVERSIBLE
        }

        List<IEraseAnim> _anims;
        List<ZEraseMsg> _patterns;
        HashSet<ZEraseElement> _erases;
        List<ModifyData> _modifes;
        List<GenData> _gens;
        List<BlockCellData> _blockCells;
        List<ZElementName> _collectTarget;
        int _score;
        int _levelScore;
        int _genSpecial;
        SwapType _swapType;
        bool _isSpecialSwap;

        public List<IEraseAnim> anims { get { return _anims; } }
        public List<ZEraseMsg> patterns { get { return _patterns; } }
        public HashSet<ZEraseElement> erases { get { return _erases; } }
        public List<ModifyData> modifes { get { return _modifes; } }
        public List<GenData> gens { get { return _gens; } }
        public List<BlockCellData> blockCells { get { return _blockCells; } }
        public SwapType swapType { get { return _swapType; } }
        public List<ZElementName> targets { get { return _collectTarget; } }
        public int score { get { return _score; } }
        public int levelScore { get { return _levelScore; } }
        public int genSpecial { get { return _genSpecial; } }
        public bool isSpecialSwap { get { return _isSpecialSwap; } }

        public ZEraseMsgResponse()
        {
            _anims = new List<IEraseAnim>();
            _patterns = new List<ZEraseMsg>();
            _erases = new HashSet<ZEraseElement>();
            _modifes = new List<ModifyData>();
            _gens = new List<GenData>();
            _collectTarget = new List<ZElementName>();
            _blockCells = new List<BlockCellData>();
            _score = _levelScore = _genSpecial = 0;
            _isSpecialSwap = false;
            _swapType = SwapType.INVAILD;
        }

        /// <summary>
        /// Resets the same fields, to the same values, as the constructor. A field added to one
        /// must also be reset in the other, or pooled responses carry old values into the next
        /// step.
        /// </summary>
        public void Reuse()
        {
            _anims.Clear();
            _patterns.Clear();
            _erases.Clear();
            _modifes.Clear();
            _gens.Clear();
            _collectTarget.Clear();
            _blockCells.Clear();
            _score = _levelScore = _genSpecial = 0;
            _isSpecialSwap = false;
            _swapType = SwapType.INVAILD;
        }

        #region record data API
        public ZEraseMsgResponse Animate(IEraseAnim anim)
        {
            if (anim != null)
                _anims.Add(anim);
            return this;
        }

        public ZEraseMsgResponse Animate(IEraseAnim[] anims)
        {
            // Null entries inside the array are skipped by the single-item overload.
            if (anims == null || anims.Length == 0)
                return this;

            foreach (var anim in anims)
            {
                Animate(anim);
            }
            return this;
        }

        public ZEraseMsgResponse Erase(ZEraseElement e)
        {
            // Stored in a HashSet, so erasing the same element twice records it once.
            _erases.Add(e);
            return this;
        }

        public ZEraseMsgResponse Gen(ZCoordinate co, ZElementName name, float delay = 0f)
        {
            // A second request for the same coordinate and name is ignored and keeps the first
            // delay. The same name at another coordinate, or another name at the same coordinate,
            // is still added.
            foreach (var gen in _gens)
            {
                if (gen.co == co && gen.name == name)
                    return this;
            }
            var data = new GenData() { co = co, name = name, animDelay = delay };
            _gens.Add(data);
            return this;
        }

        public ZEraseMsgResponse Modify(ZEraseElement e, ZElementName n, float delay = 0f, ModifyElement onModify = null, bool isErase = false)
        {
            // Duplicates are judged on element plus target name; the first call's delay, callback
            // and isErase flag are kept.
            if (!ContainModifyData(e, n))
            {
                var data = new ModifyData() { element = e, toName = n, animDelay = delay, isErase = isErase, onModify = onModify };
                _modifes.Add(data);
            }

            return this;
        }

        private bool ContainModifyData(ZEraseElement e, ZElementName n)
        {
            for (int i = 0; i < _modifes.Count; i++)
            {
                ModifyData modifyData = _modifes[i];
                if (modifyData.element == e && n == modifyData.toName)
                    return true;
            }

            return false;
        }

        public ZEraseMsgResponse Pattern(ZEraseMsg pattern)
        {
            if (pattern == null)
                return this;
            _patterns.Add(pattern);
            return this;
        }

        public ZEraseMsgResponse Pattern(ZEraseMsg[] patterns)
        {
            if (patterns == null || patterns.Length == 0)
                return this;

            foreach (var pattern in patterns)
            {
                _patterns.Add(pattern);
            }
            return this;
        }

        /// <summary>
        /// The three swap calls overwrite each other, so the last one made decides swapType.
        /// </summary>
        public ZEraseMsgResponse SwapBack()
        {
            _swapType = SwapType.INVAILD;
            return this;
        }

        public ZEraseMsgResponse SwapReversible()
        {
            _swapType = SwapType.REVERSIBLE;
            return this;
        }

        public ZEraseMsgResponse SwapIrreversible()
        {
            _swapType = SwapType.IRREVERSIBLE;
            return this;
        }

        /// <summary>
        /// Adds the table entry's Score to both score and levelScore; a null key or a key with no
        /// entry leaves both unchanged.
        /// </summary>
        public ZEraseMsgResponse AddScore(string m3ScoreKey)
        {
            if (m3ScoreKey == null)
                return this;
            var entry = ZTableManager.Instance.GetM3ScoreByID(m3ScoreKey);
            if (entry == null)
                return this;
            _score += entry.Score;
            _levelScore += entry.Score;
            return this;
        }

        /// <summary>
        /// Counts calls; three calls give genSpecial = 3.
        /// </summary>
        public ZEraseMsgResponse GenSpecial()
        {
            _genSpecial += 1;
            return this;
        }

        /// <summary>
        /// Appended without any duplicate check, unlike Gen and Modify; Target behaves the same
        /// way.
        /// </summary>
        public ZEraseMsgResponse BlockCell(ZCoordinate co, int segCount)
        {
            _blockCells.Add(new BlockCellData() { co = co, segCount = segCount });
            return this;
        }

        public ZEraseMsgResponse Target(ZElementName target)
        {
            _collectTarget.Add(target);
            return this;
        }

        /// <summary>
        /// Set only here and cleared only by Reuse.
        /// </summary>
        public ZEraseMsgResponse SpecialSwap()
        {
            _isSpecialSwap = true;
            return this;
        }
        #endregion
    }
}
