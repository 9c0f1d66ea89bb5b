namespace DramevanPlayer.Model.Vitals
{
    /// <summary>
    /// A vital-sign sample taken at a point in scenario time. Subclasses add the measured value and
    /// implement Copy.
    /// </summary>
    public abstract class VitalsBase
    {
        /// <summary>
        /// Copies the base vital sign features to the destination.
        /// </summary>
        /// <param name="dst">The dst.</param>
        protected void CopyTo(VitalsBase dst)
        {
            // Only the two time fields are copied. InFastForward and Id are not carried over by
            // Copy.
            dst.Time = Time;
            dst.TimeIncludingFastForwardsMs = TimeIncludingFastForwardsMs;
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        public abstract VitalsBase Copy();

        /// <summary>
        /// Gets or sets the time based off of the scenario event time.
        /// </summary>
        public long  Time { get; set; }

        /// <summary>
        /// Gets or sets the time including fast forwards ms.
        /// </summary>
        /// <value>The time including fast forwards ms.</value>
        public long TimeIncludingFastForwardsMs { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="VitalsBase"/> is in fast forward.
        /// </summary>
        public bool InFastForward { get; set; }

        /// <summary>
        /// Gets or sets the id of the monitor.
        /// </summary>
        /// <value>The id.</value>
        public int Id { get; set; }
    }
}
