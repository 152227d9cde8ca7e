namespace TaldaVel
{
	public enum ETimelineSegmentType
	{
		None,

		/// <summary> 스왑 </summary>
		Swap,
		/// <summary> 그룹 탭 </summary>
		DoubleTap,
		/// <summary> 매칭 </summary>
		Match,

		/// <summary> 매직봉봉 </summary>
		MagicTurn,
		/// <summary> 매직봉봉 </summary>
		MagicExplore,
		/// <summary> 셀 블럭 </summary>
		CellBlock,
		/// <summary> 신규 박스 </summary>
		Drop,
		/// <summary> 애니메이션 후처리 </summary>
		Anims,
		/// <summary> 셀 블럭 </summary>
		BlockOperation,

		/// <summary> NT 처리 확인 </summary>
		NextTick
	}

	/// <summary>
	/// Each segment is both a min-heap element and a reusable item; its countdowns can be set from
	/// outside, unlike SegCount.
	/// </summary>
	public interface ITimelineSegment : IMinHeapElement, IEraseReusableItem
	{
		bool IsRunning { get; set; }
		uint SegCount { get; }
		uint SegCountDown { get; set; }
		uint SegFinishCountDown { get; set; }
		void OnSegmentTriggered();
		void OnSegmentEnd();
        ETimelineSegmentType SegType { get; }
		bool BlockAction { get; }
    }
}
