using LiquidTechnologies.Runtime.Net40;

namespace Zalrevel.DrugFileLib
{
    /// <summary>
    /// The DrugFile schema's enumerations and their text conversions; the generated classes name
    /// the conversion methods in their metadata, and each member's text is its own name.
    /// </summary>
    public class Enumerations
    {
        /// <summary>
        /// Every enum here but AdminTypeEnum has one member, so its FromString accepts one text and
        /// throws for any other. A value added to the schema needs a member and a case in both
        /// conversions.
        /// </summary>
        public enum DrugEnum { ACETYLSALICYLIC }

        public enum ActionEnum { MAGICALGROUPSTART }

        public enum DrugCategoryEnum { UNINITIALIZED }

        public enum UnitPrefixEnum { NANO }

        public enum UnitEnum { UNIT_G }

        public enum TemperatureTypeEnum { Temp_C }

        public enum EditionTypeEnum { NONE }

        public enum DrugLocationEnum { ALL }

        /// <summary>
        /// Invalid is an ordinary member with its own text, read and written like the rest. A
        /// failed conversion throws instead of giving it.
        /// </summary>
        public enum AdminTypeEnum { BOLUS, IV, IV_Bolus, Rectal_Gel, Orn_Syringe_Inj, Inj_IM, Oral_Solid, Gastric_Tube, Inj_SubQ, InhNebulized_Sol, Inh_Gas, Inh_Spray_Aerosol, Invalid, Inj_ET_Bolus, Inj_IV_Push }

        public enum AdminUnitTypeEnum { UNITS_BOLUS }

        public enum FocusPictureTypeEnum { PICT_NONE }

        /// <summary>
        /// Writes the member's own name as the XML text.
        /// </summary>
        public static string DrugEnumToString(DrugEnum enumValue)
        {
            switch (enumValue)
            {
                case DrugEnum.ACETYLSALICYLIC:
                    return "ACETYLSALICYLIC";
            }
            // Reached only by a value outside the enum, such as (DrugEnum)1 made by a cast.
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.DrugEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "acetylsalicylic" is unknown.
        /// </summary>
        public static DrugEnum DrugEnumFromString(string enumValue)
        {
            // Whitespace is collapsed before matching, so padding around the value in the file is
            // accepted.
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "ACETYLSALICYLIC":
                    return DrugEnum.ACETYLSALICYLIC;
            }
            // The message quotes the text as given, before collapsing.
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.DrugEnum [" + enumValue + "]");
        }

        /// <summary>
        /// Renaming a member without changing its string keeps the code building but changes the
        /// text in the files written.
        /// </summary>
        public static string ActionEnumToString(ActionEnum enumValue)
        {
            switch (enumValue)
            {
                case ActionEnum.MAGICALGROUPSTART:
                    return "MAGICALGROUPSTART";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.ActionEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// Only MAGICALGROUPSTART is accepted; every other action text throws.
        /// </summary>
        public static ActionEnum ActionEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "MAGICALGROUPSTART":
                    return ActionEnum.MAGICALGROUPSTART;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.ActionEnum [" + enumValue + "]");
        }

        /// <summary>
        /// UNINITIALIZED is the category's only value, so every drug file carries that text here.
        /// </summary>
        public static string DrugCategoryEnumToString(DrugCategoryEnum enumValue)
        {
            switch (enumValue)
            {
                case DrugCategoryEnum.UNINITIALIZED:
                    return "UNINITIALIZED";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// Any other category text throws LtInvalidValueException.
        /// </summary>
        public static DrugCategoryEnum DrugCategoryEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "UNINITIALIZED":
                    return DrugCategoryEnum.UNINITIALIZED;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.DrugCategoryEnum [" + enumValue + "]");
        }

        /// <summary>
        /// NANO is the only prefix; other prefixes cannot be written or read until they are added
        /// here.
        /// </summary>
        public static string UnitPrefixEnumToString(UnitPrefixEnum enumValue)
        {
            switch (enumValue)
            {
                case UnitPrefixEnum.NANO:
                    return "NANO";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.UnitPrefixEnum [" + enumValue.ToString() + "]");
        }

        public static UnitPrefixEnum UnitPrefixEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "NANO":
                    return UnitPrefixEnum.NANO;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.UnitPrefixEnum [" + enumValue + "]");
        }

        public static string UnitEnumToString(UnitEnum enumValue)
        {
            switch (enumValue)
            {
                case UnitEnum.UNIT_G:
                    return "UNIT_G";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.UnitEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// UNIT_G is the only unit text accepted.
        /// </summary>
        public static UnitEnum UnitEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "UNIT_G":
                    return UnitEnum.UNIT_G;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.UnitEnum [" + enumValue + "]");
        }

        public static string TemperatureTypeEnumToString(TemperatureTypeEnum enumValue)
        {
            switch (enumValue)
            {
                case TemperatureTypeEnum.Temp_C:
                    return "Temp_C";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.TemperatureTypeEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// Temp_C is mixed case and must match exactly.
        /// </summary>
        public static TemperatureTypeEnum TemperatureTypeEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "Temp_C":
                    return TemperatureTypeEnum.Temp_C;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.TemperatureTypeEnum [" + enumValue + "]");
        }

        public static string EditionTypeEnumToString(EditionTypeEnum enumValue)
        {
            switch (enumValue)
            {
                case EditionTypeEnum.NONE:
                    return "NONE";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.EditionTypeEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// NONE is an ordinary value read from the file, not a missing one.
        /// </summary>
        public static EditionTypeEnum EditionTypeEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "NONE":
                    return EditionTypeEnum.NONE;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.EditionTypeEnum [" + enumValue + "]");
        }

        public static string DrugLocationEnumToString(DrugLocationEnum enumValue)
        {
            switch (enumValue)
            {
                case DrugLocationEnum.ALL:
                    return "ALL";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.DrugLocationEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// ALL is the only location text accepted.
        /// </summary>
        public static DrugLocationEnum DrugLocationEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "ALL":
                    return DrugLocationEnum.ALL;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.DrugLocationEnum [" + enumValue + "]");
        }

        /// <summary>
        /// Fifteen members, each written as its own name. The case order follows the enum and
        /// carries no meaning.
        /// </summary>
        public static string AdminTypeEnumToString(AdminTypeEnum enumValue)
        {
            switch (enumValue)
            {
                case AdminTypeEnum.BOLUS:
                    return "BOLUS";
                case AdminTypeEnum.IV:
                    return "IV";
                case AdminTypeEnum.IV_Bolus:
                    return "IV_Bolus";
                case AdminTypeEnum.Rectal_Gel:
                    return "Rectal_Gel";
                case AdminTypeEnum.Orn_Syringe_Inj:
                    return "Orn_Syringe_Inj";
                case AdminTypeEnum.Inj_IM:
                    return "Inj_IM";
                case AdminTypeEnum.Oral_Solid:
                    return "Oral_Solid";
                case AdminTypeEnum.Gastric_Tube:
                    return "Gastric_Tube";
                case AdminTypeEnum.Inj_SubQ:
                    return "Inj_SubQ";
                case AdminTypeEnum.InhNebulized_Sol:
                    return "InhNebulized_Sol";
                case AdminTypeEnum.Inh_Gas:
                    return "Inh_Gas";
                case AdminTypeEnum.Inh_Spray_Aerosol:
                    return "Inh_Spray_Aerosol";
                case AdminTypeEnum.Invalid:
                    return "Invalid";
                case AdminTypeEnum.Inj_ET_Bolus:
                    return "Inj_ET_Bolus";
                case AdminTypeEnum.Inj_IV_Push:
                    return "Inj_IV_Push";
            }
            // As with the other enums, only an undefined value made by a cast gets here.
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.AdminTypeEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// The strings mix cases (IV, IV_Bolus, Inj_IM) and must be spelled exactly as in the enum.
        /// BOLUS and IV_Bolus are different values.
        /// </summary>
        public static AdminTypeEnum AdminTypeEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "BOLUS":
                    return AdminTypeEnum.BOLUS;
                case "IV":
                    return AdminTypeEnum.IV;
                case "IV_Bolus":
                    return AdminTypeEnum.IV_Bolus;
                case "Rectal_Gel":
                    return AdminTypeEnum.Rectal_Gel;
                case "Orn_Syringe_Inj":
                    return AdminTypeEnum.Orn_Syringe_Inj;
                case "Inj_IM":
                    return AdminTypeEnum.Inj_IM;
                case "Oral_Solid":
                    return AdminTypeEnum.Oral_Solid;
                case "Gastric_Tube":
                    return AdminTypeEnum.Gastric_Tube;
                case "Inj_SubQ":
                    return AdminTypeEnum.Inj_SubQ;
                case "InhNebulized_Sol":
                    return AdminTypeEnum.InhNebulized_Sol;
                case "Inh_Gas":
                    return AdminTypeEnum.Inh_Gas;
                case "Inh_Spray_Aerosol":
                    return AdminTypeEnum.Inh_Spray_Aerosol;
                case "Invalid":
                    return AdminTypeEnum.Invalid;
                case "Inj_ET_Bolus":
                    return AdminTypeEnum.Inj_ET_Bolus;
                case "Inj_IV_Push":
                    return AdminTypeEnum.Inj_IV_Push;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.AdminTypeEnum [" + enumValue + "]");
        }

        public static string AdminUnitTypeEnumToString(AdminUnitTypeEnum enumValue)
        {
            switch (enumValue)
            {
                case AdminUnitTypeEnum.UNITS_BOLUS:
                    return "UNITS_BOLUS";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.AdminUnitTypeEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// UNITS_BOLUS is the only admin unit text accepted.
        /// </summary>
        public static AdminUnitTypeEnum AdminUnitTypeEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "UNITS_BOLUS":
                    return AdminUnitTypeEnum.UNITS_BOLUS;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.AdminUnitTypeEnum [" + enumValue + "]");
        }

        public static string FocusPictureTypeEnumToString(FocusPictureTypeEnum enumValue)
        {
            switch (enumValue)
            {
                case FocusPictureTypeEnum.PICT_NONE:
                    return "PICT_NONE";
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.FocusPictureTypeEnum [" + enumValue.ToString() + "]");
        }

        /// <summary>
        /// PICT_NONE is the only picture type accepted; other texts throw.
        /// </summary>
        public static FocusPictureTypeEnum FocusPictureTypeEnumFromString(string enumValue)
        {
            switch (WhitespaceUtils.Collapse(enumValue))
            {
                case "PICT_NONE":
                    return FocusPictureTypeEnum.PICT_NONE;
            }
            throw new LtInvalidValueException("Unknown enumeration value for Zalrevel.DrugFileLib.Enumerations.FocusPictureTypeEnum [" + enumValue + "]");
        }
    }
}
