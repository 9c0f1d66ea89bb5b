using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace SimMan
{
    /// <summary>
    /// The scenario editor's start. The legacy content converter starts it as
    /// <c>convertMode=UNIFIED batchMode=true openfile="dir\file" autoConvert=true</c>: in batch mode
    /// the scenario is converted to the unified format without showing the window.
    /// </summary>
    static class Program
    {
        /// <summary>The running mode of each legacy scenario extension.</summary>
        private static readonly Dictionary<string, RuntimeModeController.RuntimeMode> Modes = new Dictionary<string, RuntimeModeController.RuntimeMode>(StringComparer.OrdinalIgnoreCase)
        {
            { ".sce", RuntimeModeController.RuntimeMode.SIMMAN },
            { ".scb", RuntimeModeController.RuntimeMode.SIMBABY },
            { ".sct", RuntimeModeController.RuntimeMode.SIMNEWB },
            { ".sca", RuntimeModeController.RuntimeMode.ALS },
            { ".scj", RuntimeModeController.RuntimeMode.SIMJUNIOR },
            { ".scm", RuntimeModeController.RuntimeMode.SIMMOM },
            { ".scn", RuntimeModeController.RuntimeMode.VITALSIM },
        };

        [STAThread]
        static int Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string arg in args)
            {
                int equals = arg.IndexOf('=');
                if (equals > 0)
                    options[arg.Substring(0, equals)] = arg.Substring(equals + 1).Trim('"');
            }
            string file;
            options.TryGetValue("openfile", out file);
            RuntimeModeController.RuntimeMode mode;
            if (file != null && Modes.TryGetValue(Path.GetExtension(file), out mode))
                RuntimeModeController.SetRunningMode(mode);

            Application.EnableVisualStyles();
            var editor = new ScenEdit();
            editor.ConvertToUnifiedFormat = Option(options, "convertMode", "UNIFIED");
            editor.batchMode = Option(options, "batchMode", "true");
            editor.AutoConvert = Option(options, "autoConvert", "true");

            if (editor.batchMode)
                return file == null ? 1 : Convert(editor, file);
            if (file != null)
                editor.openScenario(file);
            Application.Run(editor);
            return 0;
        }

        private static bool Option(Dictionary<string, string> options, string name, string value)
        {
            string given;
            return options.TryGetValue(name, out given) && given.Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Converts a legacy scenario into <c>&lt;file without extension&gt;.scx</c>, a zip package of
        /// Scenario.xml, the scenario information, the patient description and the files the scenario
        /// refers to; or, when the conversion fails, writes <c>&lt;file&gt;.errlog</c> with the reasons
        /// inside &lt;Message&gt;.
        /// </summary>
        internal static int Convert(ScenEdit editor, string file)
        {
            string comment;
            string scenario = null;
            try
            {
                if (editor.createDiagramFromFile(Path.GetFileName(file), Path.GetDirectoryName(file), out comment))
                {
                    editor.scenarioComment = comment;
                    scenario = editor.CreateUnifiedFormatFromDiagram();
                }
            }
            catch (Exception e)
            {
                Unified.log(Unified.LogCategoryEnum.Fatal, e.Message);
            }
            if (scenario == null)
            {
                File.WriteAllText(file + ".errlog", "<Message>" + SecurityElement.Escape(string.Join(Environment.NewLine, Unified.FatalLog)) + "</Message>");
                return 1;
            }

            Pack(scenario, Path.ChangeExtension(file, ".scx"));
            return 0;
        }

        /// <summary>Writes the exported scenario and the files written or listed with it as a .scx package.</summary>
        internal static void Pack(string scenario, string scx)
        {
            using (var package = new ZipArchive(File.Create(scx), ZipArchiveMode.Create))
            {
                using (var writer = new StreamWriter(package.CreateEntry("Scenario.xml").Open(), new UTF8Encoding(false)))
                    writer.Write(scenario);
                package.CreateEntryFromFile(Unified.SCENARIO_INFO_FILE_PATH, Unified.SCENARIO_INFO_FILE);
                string patient = Path.Combine(Params.GetTempURL(), Params.loadedPatientDescrFile);
                if (Params.loadedPatientDescrFile != "" && File.Exists(patient))
                    package.CreateEntryFromFile(patient, Params.SCENARIO_PERSONALIA_FILE);
                foreach (string external in ExternalFileManager.get().ExternalFiles)
                    package.CreateEntryFromFile(external, Path.GetFileName(external));
            }
        }
    }
}
