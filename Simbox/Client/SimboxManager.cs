using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Simbox.Client
{
    /// <summary>
    /// The simulator's content: which product a legacy file belongs to, and where the simulator
    /// keeps its scenarios.
    /// </summary>
    public static class SimboxManager
    {
        /// <summary>The product of each legacy scenario and handler extension, as ManikinNameEnum names.</summary>
        private static readonly Dictionary<string, string> Products = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".sce", "SimMan" }, { ".hne", "SimMan" },
            { ".scb", "SimBaby" }, { ".hnb", "SimBaby" },
            { ".sct", "SimNewB" }, { ".hnt", "SimNewB" },
            { ".sca", "ALS" }, { ".hna", "ALS" },
            { ".scj", "SimJunior" }, { ".hnj", "SimJunior" },
            { ".scm", "SimMom" }, { ".hnm", "SimMom" },
        };

        private const string VersionKey = "CodeGenVersion:";

        /// <summary>The simulator's scenario folder (ends with a separator).</summary>
        public static string ScenarioFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalrevel Medical", "Simbox", "Scenarios") + Path.DirectorySeparatorChar; }
        }

        /// <summary>
        /// The ManikinNameEnum name of the product the legacy file belongs to, or null where the file
        /// does not say (e.g. a VitalSim .scn, whose patient type the caller reads itself). A SimMan
        /// scenario written by a code generator of version 4 is a SimMan 3G scenario.
        /// </summary>
        public static string GetProductName(string file)
        {
            string product;
            if (!Products.TryGetValue(Path.GetExtension(file), out product))
                return null;
            return product == "SimMan" && CodeGenVersion(file).StartsWith("4") ? "SimMan3G" : product;
        }

        /// <summary>
        /// The code-generator version of a scenario package: its scenario text (the entry
        /// scenario.tcl) carries it in a line "# CodeGenVersion: M.m". Empty when it has none.
        /// </summary>
        private static string CodeGenVersion(string file)
        {
            try
            {
                using (ZipArchive package = new ZipArchive(File.OpenRead(file), ZipArchiveMode.Read))
                {
                    ZipArchiveEntry scenario = package.GetEntry("scenario.tcl");
                    if (scenario == null)
                        return "";
                    using (var reader = new StreamReader(scenario.Open()))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string text = line.Trim().TrimStart('#').Trim();
                            if (text.StartsWith(VersionKey, StringComparison.OrdinalIgnoreCase))
                                return text.Substring(VersionKey.Length).Trim();
                        }
                    }
                }
            }
            catch (InvalidDataException)
            {
            }
            return "";
        }
    }
}
