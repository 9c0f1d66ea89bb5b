namespace DramevanPlayer.Model.Vitals
{
    public class HeartRate:VitalsBase
	{
        /// <summary>
        /// Gets or sets the beats per minute.
        /// </summary>
        /// <value>The beats per minute.</value>
        public int BeatsPerMinute { get; set; }

		/// <summary>
		/// Produces a new HeartRate with the same rate and time fields.
		/// </summary>
		public override VitalsBase Copy()
        {
			var target = new HeartRate
                             {
                                 BeatsPerMinute = BeatsPerMinute
                             };

			CopyTo(target);
			return target;
		}
	}
}
