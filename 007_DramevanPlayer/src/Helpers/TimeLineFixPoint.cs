/*
 * A value type recording one matching point between timeline time, the same timeline with
 * fast-forwards included, and model time. It also records whether the point is a fast-forward and
 * how many seconds that fast-forward lasts.
 */
namespace DramevanPlayer.Helpers
{
	public struct TimeLineFixPoint {

		public long timelineTime;
		public long timelineTimeIncludingFastForwards;
		public long modelTime;

		public bool isFastForward;
		public int fastForwardSeconds;

		public TimeLineFixPoint(long timelineTime, long timelineTimeIncludingFastForwards, long modelTime, bool isFastForward, int fastForwardSeconds) {
			this.timelineTime = timelineTime;
			this.timelineTimeIncludingFastForwards = timelineTimeIncludingFastForwards;
			this.modelTime = modelTime;
			this.isFastForward = isFastForward;
			this.fastForwardSeconds = fastForwardSeconds;
		}

	}

}
