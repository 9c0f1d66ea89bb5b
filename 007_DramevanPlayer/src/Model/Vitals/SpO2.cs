namespace DramevanPlayer.Model.Vitals
{
    /// <summary>
    /// Holds a fraction, not a percentage. Multiply by 100 to display it.
    /// </summary>
    public class SpO2 : VitalsBase
    {
        /// <summary>
        /// Gets or sets the SPO2 in decimal with a range from 0 - 1
        /// </summary>
        public double SPO2Percentage { get; set; }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        public override VitalsBase Copy()
        {
            // Copies the fraction and then the base time fields.
            var target = new SpO2
                             {
                                 SPO2Percentage = SPO2Percentage
                             };

            CopyTo(target);
            return target;
        }
    }
}
