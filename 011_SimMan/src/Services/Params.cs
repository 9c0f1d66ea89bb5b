using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using SimMan.Resources;

namespace SimMan
{
    /// <summary>The editor's settings, folders and texts.</summary>
    public static class Params
    {
        /// <summary>The name of the patient description (personalia) file of a scenario.</summary>
        public const string SCENARIO_PERSONALIA_FILE = "personalia.xml";

        /// <summary>The folder, under UserBase, where the handlers of loaded scenarios are put.</summary>
        public const string GENERIC_HANDLERS_DIR = "Handlers";

        /// <summary>The user's folder of the editor; ends with a directory separator.</summary>
        public static string UserBase = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ScenarioEditor") + Path.DirectorySeparatorChar;

        public static bool TempInFahrenheit = false;

        /// <summary>ICP shown in ICPUnit is the stored mmHg value divided by this.</summary>
        public static double ICPConversionFactor = 1.0;
        public static string ICPUnit = "mmHg";

        /// <summary>The patient description file of the loaded scenario, in GetTempURL(); "" when none.</summary>
        public static string loadedPatientDescrFile = "";

        /// <summary>The temp number the loaded scenario's files carry; "" when none.</summary>
        public static string loadedTempNumber = "";

        public static bool isPasting = false;
        public static bool newUserConvention = false;
        public static bool GO_DIRECT_TO_NEW_USER_CONVENTION = false;

        /// <summary>dbPriOut prints messages of this level or lower.</summary>
        public static int DebugLevel = 1;

        /// <summary>The text of the key in the editor's resources, or the key itself when there is none.</summary>
        public static string resTranslate(string key)
        {
            return Strings.ResourceManager.GetString(key) ?? key;
        }

        /// <summary>The text of the key in the neutral resources, never translated (internal names).</summary>
        public static string resNoTranslate(string key)
        {
            return Strings.ResourceManager.GetString(key, CultureInfo.InvariantCulture) ?? key;
        }

        public static void log(string message)
        {
            Console.Error.WriteLine(message);
        }

        public static void dbPriOut(string message, int level)
        {
            if (level <= DebugLevel)
                Console.WriteLine(message);
        }

        /// <summary>This process's temp folder (created when missing); ends with a directory separator.</summary>
        public static string GetTempURL()
        {
            string dir = Path.Combine(Path.Combine(Path.GetTempPath(), "ScenarioEditor"), GetTempNumber());
            Directory.CreateDirectory(dir);
            return dir + Path.DirectorySeparatorChar;
        }

        /// <summary>The number that marks this session's temp files.</summary>
        public static string GetTempNumber()
        {
            return Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
