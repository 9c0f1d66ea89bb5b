/*
 * Computes the greatest common divisor with Euclid's remainder loop.
 */
namespace DramevanPlayer.Helpers
{
    public static class RatioHelper
    {
        public static int GCD(int a, int b)
        {
            int Remainder;

            // Example: GCD(1920, 1080) goes through 840, 240, 120 and 0, then returns 120.
            while (b != 0)
            {
                Remainder = a % b;
                a = b;
                b = Remainder;
            }

            return a;
        }
    }
}
