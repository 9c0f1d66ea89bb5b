namespace SimMan
{
    /// <summary>
    /// The CO2 field of the vital signs: stored in mmHg, shown in mmHg or, when UseKPa is set, in kPa.
    /// </summary>
    public static class CO2Helper
    {
        private const decimal KPaPerMmHg = 0.133322m;

        public static bool UseKPa = false;

        public static string CO2UnitText { get { return UseKPa ? "kPa" : "mmHg"; } }
        public static decimal Minimum { get { return 0; } }
        public static decimal Maximum { get { return storageToPresentation(100); } }
        public static decimal DefaultValue { get { return decimal.Round(storageToPresentation(34), DecimalPlaces); } }
        public static decimal Step { get { return UseKPa ? 0.1m : 1m; } }
        public static int DecimalPlaces { get { return UseKPa ? 1 : 0; } }

        public static decimal presentationToStorage(decimal value)
        {
            return UseKPa ? value / KPaPerMmHg : value;
        }

        public static decimal storageToPresentation(decimal value)
        {
            return UseKPa ? value * KPaPerMmHg : value;
        }
    }
}
