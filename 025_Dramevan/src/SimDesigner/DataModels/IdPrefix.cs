namespace SimDesigner.DataModels
{
    /// <summary>The prefixes of drug event ids in scenarios and logs ("Zalrevel.Drug.ACETYLSALICYLIC").</summary>
    public static class IdPrefix
    {
        public const string ZalrevelDrug = "Zalrevel.Drug.";
        public const string ZalrevelInfusionStopDrug = "Zalrevel.InfusionStopDrug.";

        public static bool IsDrugInfusionStopEvent(string id) => id != null && id.StartsWith(ZalrevelInfusionStopDrug);

        /// <summary>The id without its drug prefix (unchanged when it has none).</summary>
        public static string RemovePrefix(string id)
        {
            if (id == null) return null;
            if (id.StartsWith(ZalrevelDrug)) return id.Substring(ZalrevelDrug.Length);
            if (id.StartsWith(ZalrevelInfusionStopDrug)) return id.Substring(ZalrevelInfusionStopDrug.Length);
            return id;
        }
    }
}
