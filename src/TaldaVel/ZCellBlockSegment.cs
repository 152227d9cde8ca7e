/*
 * Timeline segment that keeps one cell blocked while it lasts. Init increments the cell's
 * BlockCount and OnSegmentEnd decrements it, so the block starts at Init rather than at trigger
 * time. A coordinate with no cell blocks nothing.
 */
namespace TaldaVel
{
    public class ZCellBlockSegment : ZTimelineSegmentBase
    {
		private ZEraseCell _blockedCell;

        public ZCellBlockSegment() : base(ETimelineSegmentType.CellBlock)
        {
        }

        public override void Reuse()
        {
            base.Reuse();
            // Clearing the cell ensures a reused segment cannot decrement a cell it never blocked.
            _blockedCell = null;
        }

        public void Init(ZEraseFlow flow, ZCoordinate coordinate, int segCount)
        {
			_segCount = (uint)segCount;

			ZEraseCell cell = flow.eraseMap.GetCell(coordinate);
			if(cell != null)
			{
				_blockedCell = cell;
				_blockedCell.BlockCount++;
			}
        }

        public override void OnSegmentEnd()
        {
            if (_blockedCell != null)
			{
				_blockedCell.BlockCount--;
			}
        }
    }
}
