using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace SimMan
{
    /// <summary>
    /// Reads a legacy scenario: its text (what ScenEdit.createStringFromDiagram writes, as lines)
    /// from a plain .tcl/.scn file, or from a zip package (the other extensions) laid out as:
    /// <list type="bullet">
    /// <item><c>scenario.tcl</c>: the scenario text;</item>
    /// <item><c>comment.txt</c> (optional): the scenario comment, raw bytes (see rawComment);</item>
    /// <item><c>[n_]personalia.xml</c> (optional): the patient description (PatientDescription);</item>
    /// <item><c>monitor.txt</c> (optional): the monitor layout data (MonitorSelection);</item>
    /// <item><c>commonactions.txt</c> (optional): the common actions of the new user convention (CommonActionsHandler);</item>
    /// <item><c>handlers/&lt;name&gt;</c>: the handlers the scenario starts;</item>
    /// <item>any other entry: a file the scenario refers to (media), put in the temp folder.</item>
    /// </list>
    /// The scenario text carries the version of the code generator that wrote it in a line
    /// <c># CodeGenVersion: M.m</c>; a text without it has no version. A line <c>#NewUserConvention</c>
    /// marks a scenario of the new user convention.
    /// </summary>
    public class TCLCodeLoader
    {
        public const string SCENARIO_ENTRY = "scenario.tcl";
        public const string COMMENT_ENTRY = "comment.txt";
        public const string MONITOR_ENTRY = "monitor.txt";
        public const string COMMON_ACTIONS_ENTRY = "commonactions.txt";
        public const string HANDLERS_FOLDER = "handlers/";
        private const string VERSION_KEY = "CodeGenVersion:";

        private static TCLCodeLoader instance;
        private readonly ScenEdit scenEdit;

        /// <summary>The comment of the last package loaded, as stored; null when it has none.</summary>
        public byte[] rawComment;

        private TCLCodeLoader(ScenEdit editor)
        {
            scenEdit = editor;
        }

        public static TCLCodeLoader Get(ScenEdit editor)
        {
            if (instance == null || instance.scenEdit != editor)
                instance = new TCLCodeLoader(editor);
            return instance;
        }

        /// <summary>Reads a plain scenario file and takes its version.</summary>
        public string loadFile(string file, string path)
        {
            string code = File.ReadAllText(Path.Combine(path, file), Unified.getTextEncoding(false));
            rawComment = null;
            Params.loadedPatientDescrFile = "";
            Params.loadedTempNumber = "";
            CommonActionsHandler.get().CommonActionsList.Clear();
            ExternalFileManager.get().PackageFiles.Clear();
            takeVersion(file, code);
            return code;
        }

        /// <summary>The scenario text of a package, without opening the rest of it.</summary>
        public string loadScenarioDataFromZip(string file, string path)
        {
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(path, file)))
            {
                return readText(zip.GetEntry(SCENARIO_ENTRY));
            }
        }

        /// <summary>
        /// Opens a package: returns its scenario text, takes its version, comment, monitor data and
        /// common actions, and puts its patient description and media files in the temp folder.
        /// </summary>
        public string loadFileFromZip(string file, string path)
        {
            string code;
            rawComment = null;
            Params.loadedPatientDescrFile = "";
            Params.loadedTempNumber = "";
            scenEdit.monitorLayoutData = "";
            CommonActionsHandler.get().CommonActionsList.Clear();
            ExternalFileManager.get().PackageFiles.Clear();
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(path, file)))
            {
                code = readText(zip.GetEntry(SCENARIO_ENTRY));
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string name = entry.FullName;
                    if (name == SCENARIO_ENTRY || name.StartsWith(HANDLERS_FOLDER) || name.EndsWith("/"))
                        continue;
                    if (name == COMMENT_ENTRY)
                    {
                        using (Stream s = entry.Open())
                        using (MemoryStream m = new MemoryStream())
                        {
                            s.CopyTo(m);
                            rawComment = m.ToArray();
                        }
                    }
                    else if (name == MONITOR_ENTRY)
                    {
                        scenEdit.monitorLayoutData = readText(entry);
                    }
                    else if (name == COMMON_ACTIONS_ENTRY)
                    {
                        CommonActionsHandler.get().Load(readText(entry));
                    }
                    else if (name.EndsWith(Params.SCENARIO_PERSONALIA_FILE))
                    {
                        entry.ExtractToFile(Params.GetTempURL() + name, true);
                        Params.loadedPatientDescrFile = name;
                        int underscore = name.IndexOf('_');
                        Params.loadedTempNumber = underscore > 0 ? name.Substring(0, underscore) : "";
                    }
                    else
                    {
                        string target = Params.GetTempURL() + Path.GetFileName(name);
                        entry.ExtractToFile(target, true);
                        ExternalFileManager.get().PackageFiles.Add(target);
                    }
                }
            }
            takeVersion(file, code);
            return code;
        }

        /// <summary>
        /// Puts the handlers of a package in the user's handler folder and returns their names; a
        /// plain scenario file has none.
        /// </summary>
        public ArrayList getHandlersInZip(string file, string path)
        {
            ArrayList handlers = new ArrayList();
            if (file.EndsWith(".tcl") || file.EndsWith(".scn"))
                return handlers;
            string dir = Params.UserBase + Params.GENERIC_HANDLERS_DIR;
            Directory.CreateDirectory(dir);
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(path, file)))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.FullName.StartsWith(HANDLERS_FOLDER) && entry.Name != "")
                    {
                        entry.ExtractToFile(Path.Combine(dir, entry.Name), true);
                        handlers.Add(entry.Name);
                    }
                }
            }
            return handlers;
        }

        public bool getScenarioIsNewUserConvention(string code)
        {
            foreach (string line in code.Split('\n'))
            {
                if (line.Trim() == "#NewUserConvention")
                    return true;
            }
            return false;
        }

        /// <summary>The version in the text's "# CodeGenVersion: M.m" line, or null when it has none.</summary>
        internal static string ReadVersion(string code)
        {
            foreach (string line in code.Split('\n'))
            {
                string text = line.Trim().TrimStart('#').Trim();
                if (text.StartsWith(VERSION_KEY, StringComparison.OrdinalIgnoreCase))
                    return text.Substring(VERSION_KEY.Length).Trim();
            }
            return null;
        }

        /// <summary>Whether the version text has the form "M.m…" with one digit each.</summary>
        internal static bool IsVersion(string version)
        {
            return version != null && version.Length >= 3 && char.IsDigit(version[0]) && version[1] == '.' && char.IsDigit(version[2]);
        }

        private void takeVersion(string file, string code)
        {
            Unified.LegacySourceFile = file;
            string version = ReadVersion(code);
            if (IsVersion(version))
            {
                scenEdit.setLoadedScenarioCodeGenVersionString(version);
                RuntimeModeController.SetScenarioVersion(version[0] - '0', version[2] - '0');
            }
            else
            {
                RuntimeModeController.SetScenarioVersion(0, 0);
            }
        }

        private static string readText(ZipArchiveEntry entry)
        {
            if (entry == null)
                throw new InvalidDataException("The scenario package has no " + SCENARIO_ENTRY + ".");
            using (StreamReader reader = new StreamReader(entry.Open(), Unified.getTextEncoding(false)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
