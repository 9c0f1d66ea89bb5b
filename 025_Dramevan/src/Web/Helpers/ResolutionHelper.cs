/*
 * Classifies a resolution string such as "640x480" by the number before the first 'x'. Up to 320
 * gives "Low", 321–640 gives "Medium", and above 640 gives "High", so "640x480" is "Medium". A
 * width that does not parse returns the input unchanged.
 */
using System;
using System.Linq;

namespace Dramevan.Web.Helpers
{
    public class ResolutionHelper
    {
        public static string GetName(string resolution)
        {
            int xResolution = -1;
            if (int.TryParse(resolution.Split('x').First(), out xResolution))
            {
                if (xResolution <= 320) return "Low";
                if (xResolution > 320 && xResolution <= 640) return "Medium";
                if (xResolution > 640) return "High";
            }
            return resolution;
        }
    }
}
