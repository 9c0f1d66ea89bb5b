using System;

namespace DramevanPlayer.Model.Vitals
{
    public class BloodPressure:VitalsBase
	{
        /// <summary>
        /// Gets or sets the diastolic.
        /// </summary>
        /// <value>The diastolic.</value>
        public double Diastolic { get; set; }

        /// <summary>
        /// Gets or sets the systolic.
        /// </summary>
        /// <value>The systolic.</value>
        public double Systolic { get; set; }

        /// <summary>
        /// Gets the MAP - Mean Arterial Pressure
        /// </summary>
        /// <value>The MAP.</value>
		public int MAP
		{
			get
            {
				// A weighted average, rounded first and then divided as integers. For example,
				// 120/80 gives (160+120)/3 = 93, with the fraction dropped.
				int aMap = ((2 * Convert.ToInt32(Math.Round(Diastolic, 0))) + Convert.ToInt32(Math.Round(Systolic, 0))) / 3;
				return aMap;
			}
		}

		/// <summary>
        /// Copies this instance.
        /// </summary>
		public override VitalsBase Copy()
        {
			var target = new BloodPressure
                             {
                                 Diastolic = Diastolic,
                                 Systolic = Systolic
                             };

			// Copies the base time fields after the subclass values are set.
			CopyTo(target);
			return target;
		}
	}
}
