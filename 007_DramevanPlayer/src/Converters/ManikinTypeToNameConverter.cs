/*
 * Turns a manikin type id, held as a string, into an English display name. A null value gives
 * null, and a non-string target type gives an empty string. Text that is not an integer passes
 * through unchanged. An integer is mapped by getKey to a translation key, which Translator
 * resolves. An unknown id or an empty translation gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using UnifiedTranslation;

namespace DramevanPlayer.Converters
{
    public class ManikinTypeToNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            if (targetType != typeof(string))
                return string.Empty;

            // The value must be a string; any other type throws InvalidCastException.
            var input = (string)value;

            var id = -1;
            var parsed = Int32.TryParse(input, out id);

            // Non-numeric input such as "ALS" comes back as is, with no translation.
            if (!parsed)
                return input;

            var key = getKey(id);

            if (string.IsNullOrEmpty(key))
                return string.Empty;

            // The culture is fixed to English and the culture argument is ignored.
            var value2 = Translator.TranslatePresentation(key, new CultureInfo("en"));

            if (string.IsNullOrEmpty(value2))
                return string.Empty;

            return value2;
        }

        /// <summary>
        /// Maps known ids to translation keys. Any id not listed, such as 3, 7 or 10, falls to the
        /// default and gives an empty key.
        /// </summary>
        private string getKey(int id)
        {
            //1 = ALS
            //2 = BASIC
            //4 = ADV
            //5 = NURSING ADULT
            //6 = MC Kid
            //8 = NURSING BABY
            //9 = ECG TRAINER
            //20 = RA_AST
            //21 = SIM_JUNIOR
            //22 = SIMMOM
            //23 = RA_ADVANCED
            //30 = SIM_NEW_B2010
            //31 = SIM_NEW_B2010
            //40 = RESUSCIANNE_QCPR
            //41 = RESUSCIBABY_QCPR
            //42 = RESUSCIANNE_QCPRD

            var parsedEnum = id;

            switch (parsedEnum)
            {
                case 1:
                    return "ManikinNameEnum_ALS";
                case 2:
                    return "ManikinNameEnum_MCKellyBasic";
                case 4:
                    return "ManikinNameEnum_MCKellyAdv";
                case 5:
                    return "ManikinNameEnum_NursingAnne";
                case 6:
                    return "ManikinNameEnum_MCKid";
                case 8:
                    return "ManikinNameEnum_NursingBaby";
                case 9:
                    return "ManikinNameEnum_ECGTrainer";
                case 20:
                    return "ManikinNameEnum_RASim";
                case 21:
                    return "ManikinNameEnum_SimJunior";
                case 22:
                    return "ManikinNameEnum_SimMom";
                case 23:
                    return "ManikinNameEnum_RAAdvSkillTrainer";
                case 30:
                    return "ManikinNameEnum_SimNewB";
                // Ids 30 and 31 share one key, so both show the same name.
                case 31:
                    return "ManikinNameEnum_SimNewB";
                case 40:
                    return "ManikinNameEnum_ResusciAnneQCPR";
                case 41:
                    return "ManikinNameEnum_ResusciBabyQCPR";
                case 42:
                    return "ManikinNameEnum_ResusciAnneQCPRD";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// For a string target the text is returned unchanged and is not mapped back to an id.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(string))
                return string.Empty;

            return value;
        }
    }
}
