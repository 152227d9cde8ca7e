using System.Collections.Generic;

namespace TaldaVel
{
	/// <summary>
	/// 보드로직 타임라인 라운드 인터페이스
	/// </summary>
	public interface ITimelineRound
	{
		/// <summary>
		/// 라운드에서 실행되는 세그먼트들을 반환합니다.
		/// </summary>
		/// <returns>세그먼트 리스트</returns>
		List<ITimelineSegment> GetSegments();

		/// <summary>
		/// 라운드 시작 전 작업
		/// </summary>
		void OnRoundBeforeBegin();

		/// <summary>
		/// 라운드 시작 후 작업
		/// </summary>
		void OnRoundBegin();

		/// <summary>
		/// 라운드의 모든 시퀀트 실행완료 시 실행
		/// </summary>
		void OnRoundBeforeEnd();

		/// <summary>
		/// 보드로직 타임라인 라운드 종료
		/// </summary>
		void OnRoundEnd();
	}
}
