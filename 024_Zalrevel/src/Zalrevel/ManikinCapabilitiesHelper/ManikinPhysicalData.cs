namespace Zalrevel.ManikinCapabilitiesHelper
{
    /// <summary>
    /// A manikin's default weight, age, length and sex.
    /// </summary>
    public class ManikinPhysicalData
    {
        public double weightKg;
        public double ageYear;
        public int lengthCm;
        public bool isMale;
    }
}
