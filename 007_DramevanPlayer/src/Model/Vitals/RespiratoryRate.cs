namespace DramevanPlayer.Model.Vitals
{
    public class RespiratoryRate:VitalsBase
	{
        /// <summary>
        /// Gets or sets the breaths per minute.
        /// </summary>
        /// <value>The breaths per minute.</value>
        public int BreathsPerMinute { get; set; }

		/// <summary>
		/// Produces a new RespiratoryRate with the same rate and time fields.
		/// </summary>
		public override VitalsBase Copy()
        {
			var target = new RespiratoryRate
                             {
                                 BreathsPerMinute = BreathsPerMinute
                             };
			
			CopyTo(target);
			return target;
		}
	}
}
