/*
 * Models drug doses and their units on top of the drug file's admin infos. Unit symbols are parsed
 * into UnitElements (a unit, a prefix and an exponent). Unit groups these into a compound such as
 * mg/kg/h, with positive exponents as dividends and negative ones as divisors. Concentration wraps
 * one admin info, reading its strength and its default and max doses, and turns the drug file's
 * unit elements into UnitElements through the same symbol parser. normalizeUnit converts a value
 * to base units, reading the shared patient weight from DrugAdminInfo for per-kilogram units, so
 * that weight has to be set before values are normalized.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DrugLib.Enumerations;
using Zalrevel.DrugFileLib;
using DF = Zalrevel.DrugFileLib.Enumerations;

namespace DrugLib.Enumerations
{
    public enum UnitEnum { UnitEnum_Gram, UnitEnum_Kilogram, UnitEnum_Liter, UnitEnum_Mole, UnitEnum_InternationalUnit, UnitEnum_Second, UnitEnum_Minute, UnitEnum_Hour }

    public enum UnitPrefixEnum { UnitPrefixEnum_None, UnitPrefixEnum_Kilo, UnitPrefixEnum_Milli, UnitPrefixEnum_Micro, UnitPrefixEnum_Nano }

    /// <summary>The administration routes, numbered as the drug file's AdminTypeEnum (Invalid: none).</summary>
    public enum AdminTypeEnum
    {
        /// <summary>
        /// Routes are cast to and from the drug file's enumeration by their int value, so each
        /// member's number has to match there; Endotracheal is pinned to 13 and IntravenousPush
        /// follows as 14.
        /// </summary>
        AdminTypeEnum_Invalid = -1,
        AdminTypeEnum_Bolus = 0, AdminTypeEnum_Intravenous, AdminTypeEnum_IntravenousBolus, AdminTypeEnum_RectalGel, AdminTypeEnum_OrnSyringeInjection,
        AdminTypeEnum_Intramuscular, AdminTypeEnum_OralSolid, AdminTypeEnum_GastricTube, AdminTypeEnum_Subcutaneous, AdminTypeEnum_Nebulized,
        AdminTypeEnum_Gas, AdminTypeEnum_Spray, AdminTypeEnum_Endotracheal = 13, AdminTypeEnum_IntravenousPush,
    }

    public static class EnumerationExtensions
    {
        /// <summary>The route's id in scenarios and logs (the drug file's name, e.g. "IV"); "" for none.</summary>
        public static string AdminTypeEnumToString(this AdminTypeEnum route) =>
            route == AdminTypeEnum.AdminTypeEnum_Invalid ? "" : DF.AdminTypeEnumToString((DF.AdminTypeEnum)(int)route);

        public static AdminTypeEnum AdminTypeEnumFromString(this string routeId)
        {
            // Enum.IsDefined with a string is case-sensitive, so only exact names are accepted; an
            // empty, unknown or "Invalid" name gives AdminTypeEnum_Invalid instead of reaching
            // Enum.Parse.
            if (string.IsNullOrEmpty(routeId) || !Enum.IsDefined(typeof(DF.AdminTypeEnum), routeId) || routeId == nameof(DF.AdminTypeEnum.Invalid))
                return AdminTypeEnum.AdminTypeEnum_Invalid;
            return (AdminTypeEnum)(int)(DF.AdminTypeEnum)Enum.Parse(typeof(DF.AdminTypeEnum), routeId);
        }
    }
}

namespace DrugLib
{
    /// <summary>A unit raised to a power, e.g. kg^-1.</summary>
    public class UnitElement
    {
        /// <summary>
        /// Symbols and Prefixes serve both printing (Symbol) and parsing, where each prefix is
        /// tried in front of each unit symbol.
        /// </summary>
        private static readonly Dictionary<UnitEnum, string> Symbols = new Dictionary<UnitEnum, string>
        {
            { UnitEnum.UnitEnum_Gram, "g" }, { UnitEnum.UnitEnum_Kilogram, "kg" }, { UnitEnum.UnitEnum_Liter, "l" }, { UnitEnum.UnitEnum_Mole, "mol" },
            { UnitEnum.UnitEnum_InternationalUnit, "IU" }, { UnitEnum.UnitEnum_Second, "s" }, { UnitEnum.UnitEnum_Minute, "min" }, { UnitEnum.UnitEnum_Hour, "h" },
        };
        private static readonly Dictionary<UnitPrefixEnum, string> Prefixes = new Dictionary<UnitPrefixEnum, string>
        {
            { UnitPrefixEnum.UnitPrefixEnum_None, "" }, { UnitPrefixEnum.UnitPrefixEnum_Kilo, "k" }, { UnitPrefixEnum.UnitPrefixEnum_Milli, "m" },
            { UnitPrefixEnum.UnitPrefixEnum_Micro, "mc" }, { UnitPrefixEnum.UnitPrefixEnum_Nano, "n" },
        };

        public UnitElement(UnitEnum unit, UnitPrefixEnum prefix, int exponent) { Unit = unit; Prefix = prefix; Exponent = exponent; }

        public UnitEnum Unit { get; }
        public UnitPrefixEnum Prefix { get; }
        public int Exponent { get; }

        public bool IsTime => Unit == UnitEnum.UnitEnum_Second || Unit == UnitEnum.UnitEnum_Minute || Unit == UnitEnum.UnitEnum_Hour;
        /// <summary>
        /// Only a kilogram in the divisor, such as the kg of mg/kg/h, counts as per weight; a gram
        /// divisor or a kilogram dividend does not.
        /// </summary>
        public bool IsWeight => Unit == UnitEnum.UnitEnum_Kilogram && Exponent < 0;

        public string Symbol => Prefixes[Prefix] + Symbols[Unit];

        /// <summary>The factor to the ISO base (gram, litre, mole, unit, second) of one of this unit.</summary>
        public double Factor
        {
            get
            {
                var prefix = Prefix == UnitPrefixEnum.UnitPrefixEnum_Kilo ? 1e3 : Prefix == UnitPrefixEnum.UnitPrefixEnum_Milli ? 1e-3
                    : Prefix == UnitPrefixEnum.UnitPrefixEnum_Micro ? 1e-6 : Prefix == UnitPrefixEnum.UnitPrefixEnum_Nano ? 1e-9 : 1;
                var unit = Unit == UnitEnum.UnitEnum_Kilogram ? 1e3 : Unit == UnitEnum.UnitEnum_Minute ? 60 : Unit == UnitEnum.UnitEnum_Hour ? 3600 : 1;
                // Worked: mg gives (1e-3·1)^1 = 0.001, kg^-1 gives (1·1e3)^-1 = 0.001, and min^-1
                // gives 60^-1 ≈ 0.0167.
                return Math.Pow(prefix * unit, Exponent);
            }
        }

        /// <summary>"mg", "ml", "kg", "h", "mcg" (or "µg"), "IU", "mmol"...; null when it is not a unit.</summary>
        public static UnitElement Parse(string symbol, int exponent)
        {
            // "µg" is rewritten to "mcg", so both spellings reach the micro prefix.
            symbol = symbol.Trim().Replace("µ", "mc");
            // Longer symbols are tried first, so "kg" matches Kilogram with no prefix before Gram
            // with the kilo prefix; the kilo-gram branch below yields the same element in either
            // case, and IsWeight depends on that. Comparison is case-sensitive except for IU,
            // where the whole string, prefix included, ignores case, so "iu" or "miu" also parse.
            foreach (var unit in Symbols.OrderByDescending(u => u.Value.Length))
                foreach (var prefix in Prefixes)
                    if (string.Equals(symbol, prefix.Value + unit.Value, unit.Key == UnitEnum.UnitEnum_InternationalUnit ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal))
                        return unit.Key == UnitEnum.UnitEnum_Gram && prefix.Key == UnitPrefixEnum.UnitPrefixEnum_Kilo
                            ? new UnitElement(UnitEnum.UnitEnum_Kilogram, UnitPrefixEnum.UnitPrefixEnum_None, exponent)
                            : new UnitElement(unit.Key, prefix.Key, exponent);
            return null;
        }
    }

    /// <summary>A compound unit such as mg/kg/h: dividends (positive exponents) over divisors.</summary>
    public class Unit
    {
        public Unit(UnitElement element) : this(new[] { element }) { }

        public Unit(IEnumerable<UnitElement> elements) { Elements = elements.ToList(); }

        public List<UnitElement> Elements { get; }

        public string Dividend => string.Join("·", Elements.Where(e => e.Exponent > 0).Select(Name));
        public string Divisor => string.Join("/", Elements.Where(e => e.Exponent < 0).Select(Name));

        /// <summary>
        /// An exponent with a magnitude above 1 is appended to the symbol, so litre with exponent 2
        /// prints "l2"; the sign shows only in whether the element sits in Dividend or Divisor.
        /// </summary>
        private static string Name(UnitElement e) => e.Symbol + (Math.Abs(e.Exponent) > 1 ? Math.Abs(e.Exponent).ToString(CultureInfo.InvariantCulture) : "");

        /// <summary>
        /// mg, kg^-1 and h^-1 give "mg/kg/h"; h^-1 alone gives "1/h"; a unit with no divisors
        /// prints just its dividend.
        /// </summary>
        public string toString() => Divisor.Length == 0 ? Dividend : (Dividend.Length == 0 ? "1" : Dividend) + "/" + Divisor;

        public override string ToString() => toString();

        /// <summary>"mg/kg/h": the first part over the others; unknown parts are left out.</summary>
        public static Unit Parse(string text)
        {
            // A null text parses as "", which gives an empty Unit. Only the first part gets
            // exponent +1 and every later part gets -1, so "mg/kg/h" yields mg, kg^-1 and h^-1.
            var parts = (text ?? "").Split('/');
            return new Unit(parts.Select((part, i) => UnitElement.Parse(part, i == 0 ? 1 : -1)).Where(e => e != null));
        }
    }

    public class UnitValue
    {
        public UnitValue(double value, Unit unit) { this.value = value; this.unit = unit; }

        public double value;
        public Unit unit;
    }

    /// <summary>The patient weight that weight-relative doses are converted with (kilograms).</summary>
    public static class DrugAdminInfo
    {
        /// <summary>
        /// normalizeUnit reads only this value and uses it as kilograms whatever its unit, so
        /// setPatientWeight must be given a weight in kg. The initial 1 kg leaves per-kilogram
        /// values unchanged until a weight is set.
        /// </summary>
        public static UnitValue PatientWeight { get; private set; } = new UnitValue(1, new Unit(new UnitElement(UnitEnum.UnitEnum_Kilogram, UnitPrefixEnum.UnitPrefixEnum_None, 1)));

        public static void setPatientWeight(UnitValue weight) => PatientWeight = weight;
    }

    public static class Tools
    {
        /// <summary>
        /// A route missing from this table, such as AdminTypeEnum_Invalid, translates to "".
        /// </summary>
        private static readonly Dictionary<AdminTypeEnum, string> Names = new Dictionary<AdminTypeEnum, string>
        {
            { AdminTypeEnum.AdminTypeEnum_Bolus, "Bolus" }, { AdminTypeEnum.AdminTypeEnum_Intravenous, "Intravenous" },
            { AdminTypeEnum.AdminTypeEnum_IntravenousBolus, "Intravenous bolus" }, { AdminTypeEnum.AdminTypeEnum_RectalGel, "Rectal gel" },
            { AdminTypeEnum.AdminTypeEnum_OrnSyringeInjection, "Syringe injection" }, { AdminTypeEnum.AdminTypeEnum_Intramuscular, "Intramuscular" },
            { AdminTypeEnum.AdminTypeEnum_OralSolid, "Oral" }, { AdminTypeEnum.AdminTypeEnum_GastricTube, "Gastric tube" },
            { AdminTypeEnum.AdminTypeEnum_Subcutaneous, "Subcutaneous" }, { AdminTypeEnum.AdminTypeEnum_Nebulized, "Nebulized" },
            { AdminTypeEnum.AdminTypeEnum_Gas, "Inhaled gas" }, { AdminTypeEnum.AdminTypeEnum_Spray, "Spray" },
            { AdminTypeEnum.AdminTypeEnum_Endotracheal, "Endotracheal" }, { AdminTypeEnum.AdminTypeEnum_IntravenousPush, "Intravenous push" },
        };

        /// <summary>The route's display name.</summary>
        public static string Translate(AdminTypeEnum route) => Names.TryGetValue(route, out var name) ? name : "";
    }

    /// <summary>One way to give a drug (a route of the drug file's admin infos) with its strength and doses.</summary>
    public class Concentration
    {
        private readonly DrugAdminInfoType _info;

        internal Concentration(DrugAdminInfoType info) { _info = info; }

        /// <summary>
        /// Both units are rebuilt from the drug file on every read, and a missing value or unit
        /// gives an empty Unit.
        /// </summary>
        private Unit DefaultUnit => FromFile(_info.DefaultValue?.Unit);
        private Unit ConcentrationUnit => FromFile(_info.Concentration?.Unit);

        public AdminTypeEnum getRoute() => (AdminTypeEnum)(int)_info.AdminType;
        /// <summary>
        /// A missing concentration, default value or max value reads as 0.
        /// </summary>
        public double getValue() => _info.Concentration?.Value ?? 0;
        public string getConcentrationUnitDividend() => ConcentrationUnit.Dividend;
        public string getConcentrationUnitDivisor() => ConcentrationUnit.Divisor;
        public double getDefaultDose() => _info.DefaultValue?.Value ?? 0;
        public double getMaxDose() => _info.MaxValue?.Value ?? 0;

        /// <summary>The decimals the default dose is written with (at most 3).</summary>
        public int getDoseDecimals()
        {
            // 2.5 gives "2.5", one decimal, so getDoseIncrement is 0.1; 0.125 gives 0.001 and 10
            // gives 1. Beyond three decimals the text is rounded, so 0.12345 counts as three
            // decimals and 0.9999 becomes "1" with none. InvariantCulture keeps '.' as the
            // separator the search relies on.
            var text = getDefaultDose().ToString("0.###", CultureInfo.InvariantCulture);
            var point = text.IndexOf('.');
            return point < 0 ? 0 : text.Length - point - 1;
        }

        public double getDoseIncrement() => Math.Pow(10, -getDoseDecimals());

        /// <summary>The default dose is per kilogram of patient weight.</summary>
        public bool getDefaultValueIsRelativeWeight() => DefaultUnit.Elements.Any(e => e.IsWeight);

        /// <summary>The dose (amount) is adjusted first; false for a rate (a default per time).</summary>
        public bool getDefaultAdjustDividend() => !DefaultUnit.Elements.Any(e => e.IsTime);

        /// <summary>
        /// For mg/kg/h this is "h", the first time element; it is "" when the default unit has no
        /// time element.
        /// </summary>
        public string getRateTimeUnitName() => DefaultUnit.Elements.Where(e => e.IsTime).Select(e => e.Symbol).FirstOrDefault() ?? "";

        /// <summary>
        /// The default unit without its time elements, so mg/kg/h gives "mg/kg".
        /// </summary>
        public string getDoseUnitName() => new Unit(DefaultUnit.Elements.Where(e => !e.IsTime)).toString();

        public Unit getRateUnit() => DefaultUnit;

        public Unit getUnitFromString(string text) => Unit.Parse(text);

        /// <summary>The value in ISO base units (gram, litre, mole, unit, per second); a per-kilogram value is multiplied by the patient weight.</summary>
        public UnitValue normalizeUnit(UnitValue value)
        {
            // Worked: for 0.1 mg/kg/h and a 70 kg patient, mg multiplies by 1e-3, kg^-1 by 70 and
            // h^-1 by 1/3600, giving about 1.94e-6 g/s.
            var result = value.value;
            var elements = new List<UnitElement>();
            foreach (var element in value.unit.Elements)
            {
                if (element.IsWeight)
                {
                    // The kilogram divisor is replaced by the patient weight and leaves no element
                    // behind, so the result is per patient rather than per kilogram.
                    result *= Math.Pow(DrugAdminInfo.PatientWeight.value, -element.Exponent);
                    continue;
                }
                result *= element.Factor;
                // Factor has already folded the prefix into the value, so each kept element has no
                // prefix. Time becomes seconds and a kilogram dividend becomes grams, each keeping
                // its exponent.
                elements.Add(new UnitElement(element.IsTime ? UnitEnum.UnitEnum_Second : element.Unit == UnitEnum.UnitEnum_Kilogram ? UnitEnum.UnitEnum_Gram : element.Unit, UnitPrefixEnum.UnitPrefixEnum_None, element.Exponent));
            }
            return new UnitValue(result, new Unit(elements));
        }

        // The drug file's unit elements, by the names of its enumerations (UNIT_G, UNIT_L, ...; NANO, MILLI, ...).
        private static Unit FromFile(Zalrevel.DrugFileLib.Unit unit)
        {
            // An empty Unit reads as no dividend and no divisor, not relative to weight, and
            // adjusted by dose rather than rate.
            if (unit == null) return new Unit(new UnitElement[0]);
            return new Unit(unit.UnitElementCol.Select(e =>
            {
                // Maps the drug file's enum names to symbols, so UNIT_G with MILLI becomes "mg";
                // "iu" is restored to "IU", and any prefix name not listed gives no prefix.
                // Elements the parser does not recognise are dropped.
                var symbol = e.UnitType.ToString().Replace("UNIT_", "").ToLowerInvariant();
                var prefix = e.Prefix.ToString();
                var prefixSymbol = prefix == "KILO" ? "k" : prefix == "MILLI" ? "m" : prefix == "MICRO" ? "mc" : prefix == "NANO" ? "n" : "";
                return UnitElement.Parse(prefixSymbol + (symbol == "iu" ? "IU" : symbol), (int)e.Exponent);
            }).Where(e => e != null));
        }
    }

    public partial class Drug
    {
        /// <summary>The routes the drug can be given by, in the order of the drug file.</summary>
        public IEnumerable<AdminTypeEnum> getAdminRoutes() => getConcentrations().Select(c => c.getRoute());

        /// <summary>
        /// Each call returns a new list of new Concentration objects, in the order of the admin
        /// infos.
        /// </summary>
        public List<Concentration> getConcentrations() => _adminInfos.Select(info => new Concentration(info)).ToList();

        /// <summary>The first of the drug's admin infos; null when it has none.</summary>
        public Concentration getDefaultConcentration() => getConcentrations().FirstOrDefault();
    }
}
