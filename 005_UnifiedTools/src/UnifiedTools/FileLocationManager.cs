/*
 * Maps each file category to a directory, keeps that map in an XML settings file, and copies
 * resource files from installed application folders into the mapped directories. Construction
 * reads the settings file path from the registry, then loads entries from that file or from an
 * older Settings.xml, and then adds default entries for any configurable category that is missing.
 * Stored paths may be rooted, may start with a "{SpecialFolder}" placeholder, or may be relative
 * to the Base entry. GetPathWithoutCategory resolves them, GetPath adds manikin and gender
 * subfolders, and ContractPath turns absolute paths back into placeholders. CreateDirectories
 * builds every directory, copies resources whose version file is newer than the destination's, and
 * returns the changed files so CopyConflicts can overwrite them after backing them up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;
using System.Windows;
using Microsoft.Win32;
using UnifiedTranslation;

namespace UnifiedTools
{
    public class FileLocationManager
    {
        #region Variables
        /// <summary>
        /// When false, every path getter and CreateDirectories return null or an empty result, and
        /// DefaultBasePath is null.
        /// </summary>
        protected bool IsStandardFilesystem;
        /// <summary>
        /// Used as the default path of the CustomEventsFiles entry.
        /// </summary>
        protected string SimDesignerRoot;
        /// <summary>
        /// When set, GetPathWithoutCategory prefers a per-language subfolder for VocalFiles. It is
        /// excluded from XML because XmlSerializer cannot round-trip a CultureInfo.
        /// </summary>
        [XmlIgnore]
        public CultureInfo ForcedLocale;
        /// <summary>
        /// Holds the path built or expanded by the most recent GetPathWithoutCategory call. It is
        /// set before expansion, so VerifyPaths can still report the unexpanded path if ExpandPath
        /// throws.
        /// </summary>
        string _lastExpandedPath = "";

        /// <summary>
        /// Used by the two-argument GetPath overload. Set through ManikinTypeChanged and
        /// ManikinGenderChanged.
        /// </summary>
        protected string ManikinType = null;
        /// <summary>
        /// Manikin names that select the "Infant" or "Child" subfolder in GetPath. When null, no
        /// manikin is treated as infant or child.
        /// </summary>
        protected List<String> InfantManikins = null;
        protected List<String> ChildManikins = null;
        /// <summary>
        /// Null until ManikinGenderChanged receives a non-null value. GetPath compares it with
        /// "female" only for VocalFiles.
        /// </summary>
        protected string GenderType = null;

        /// <summary>
        /// One copy source: a registry key and value under HKEY_LOCAL_MACHINE give an install
        /// directory, sourceDirectory is relative to it, and targetFileLocation names the category
        /// that receives the files. A null sourcePattern copies every file. Otherwise each entry is
        /// a filename suffix.
        /// </summary>
        class ResourceSourceLocation
        {
            public string registryKeyGivingPath;
            public string registryValueGivingPath;
            public string sourceDirectory;
            public FileLocationEnum targetFileLocation;
            public List<string> sourcePattern;
            public ResourceSourceLocation(string reg, string regVal, string source, List<String> sourcePatt, FileLocationEnum target)
            {
                registryKeyGivingPath = reg;
                registryValueGivingPath = regVal;
                sourceDirectory = source;
                targetFileLocation = target;
                sourcePattern = sourcePatt;
            }
        }

        /// <summary>
        /// Full source and target paths of a file that exists in both places but differs in last
        /// write time or length.
        /// </summary>
        public class CopyConflict
        {
            public string source;
            public string target;
            public CopyConflict(string aSource, string aTarget)
            {
                source = aSource;
                target = aTarget;
            }
        }

        /// <summary>
        /// Paths below HKEY_LOCAL_MACHINE. CreateDirectories prepends the hive name before reading
        /// them.
        /// </summary>
        public static String ResourceSimDesignerKey = @"Software\Zalrevel Medical\SimDesigner";
        public static String ResourceIAKey = @"Software\Zalrevel Medical\Zalrevel Instructor Application";
        static String ResourceKeyValueName = @"Path";
        /// <summary>
        /// A hidden, read-only file in each destination that records the version of the resources
        /// last copied there. It is never copied as an ordinary file.
        /// </summary>
        static String ResourceVersionFileName = "resource.version.txt";
        /// <summary>
        /// CreateDirectories walks this table in order. Several entries can share a target, for
        /// example TrendFiles from both keys and from the IA user data folder. A later source then
        /// competes against the version file written by an earlier one, so it copies only if its
        /// version is greater.
        /// </summary>
        static ResourceSourceLocation[] ResourceSourceLocations = new ResourceSourceLocation[] 
        { 
            // SimDesigner
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Category icon files", null, FileLocationEnum.CategoryIconFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Handler files", null, FileLocationEnum.HandlerFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Trend files", null, FileLocationEnum.TrendFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Vocal files", null, FileLocationEnum.VocalFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Radiology files", null, FileLocationEnum.RadiologyFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Monitor layout files", null, FileLocationEnum.MonitorLayoutFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Media files", null, FileLocationEnum.MediaFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Lab files", null, FileLocationEnum.LabFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Phase files", null, FileLocationEnum.PhaseFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\Picture files", null, FileLocationEnum.PictureFiles),
            new ResourceSourceLocation(ResourceSimDesignerKey, ResourceKeyValueName, @"Resources\CTG files", null, FileLocationEnum.CtgFiles),
            
            // IA
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Category icon files", null, FileLocationEnum.CategoryIconFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Handler files", null, FileLocationEnum.HandlerFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Trend files", null, FileLocationEnum.TrendFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Vocal files", null, FileLocationEnum.VocalFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Radiology files", null, FileLocationEnum.RadiologyFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Monitor layout files", null, FileLocationEnum.MonitorLayoutFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Media files", null, FileLocationEnum.MediaFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Lab files", null, FileLocationEnum.LabFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Phase files", null, FileLocationEnum.PhaseFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\Picture files", null, FileLocationEnum.PictureFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"Resources\CTG files", null, FileLocationEnum.CtgFiles),
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"ri\patients", null, FileLocationEnum.Patients), 
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"ri\profiles", new List<String>{"hiddenprofiles.txt", ".ricfg", ".cfgtemplate"}, FileLocationEnum.IAProfiles), 
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"ri\userdata\default\scenarios", null, FileLocationEnum.ScenarioFiles), 
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"ri\userdata\default\themes", null, FileLocationEnum.ThemeFiles), 
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"ri\userdata\default\trends", null, FileLocationEnum.TrendFiles), 
            new ResourceSourceLocation(ResourceIAKey, ResourceKeyValueName, @"ri\Window layouts", null, FileLocationEnum.WindowLayout), 
        };

        /// <summary>
        /// Full path of the XML settings file. Set through the SettingsLocation setter or
        /// CreateSettingsLocation, both of which write it back to the registry.
        /// </summary>
        protected string _settingsLocation;

        /// <summary>
        /// Includes the hive name because Registry.GetValue and Registry.SetValue take a full key
        /// name.
        /// </summary>
        private const string SettingsFileRegistryKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Zalrevel Medical\SimSW";
        private const string SettingsFileRegistryValue = "FilePathSettings";
        #endregion
        #region Properties
        /// <summary>
        /// Serialized through the CreateShortcutsIfMissing property and copied by CopyFrom.
        /// </summary>
        bool createShortcutsIfMissing = true;
        List<SettingsFileLocation> fileLocations = new List<SettingsFileLocation>();

        /// <summary>
        /// Event to let anyone know about the current work in progress
        /// </summary>
        public event Action<string> WorkingPathEvent;

        /// <summary>
        /// Shared by FromXml and ToXml. XmlSerializer writes only public read/write members, so the
        /// XML holds CreateShortcutsIfMissing and FileLocations, and not the protected fields or
        /// the ignored properties.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(FileLocationManager));

        /// <summary>
        /// ContractPath tests these in list order and stops matching once the path starts with "{".
        /// An earlier folder that is a prefix of a later one therefore wins, so ApplicationData is
        /// checked before LocalApplicationData.
        /// </summary>
        private readonly List<Environment.SpecialFolder> SpecialFoldersToContract = new List<Environment.SpecialFolder>()
        {
            Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolder.Desktop,
            Environment.SpecialFolder.CommonApplicationData,
            Environment.SpecialFolder.Personal,
            Environment.SpecialFolder.MyDocuments,
            Environment.SpecialFolder.MyMusic,
            Environment.SpecialFolder.MyPictures,
            Environment.SpecialFolder.MyVideos,
            Environment.SpecialFolder.CommonProgramFiles,
            Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.Programs,
            Environment.SpecialFolder.Templates,
            Environment.SpecialFolder.DesktopDirectory,
            Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolder.System,
        };

        /// <summary>
        /// Categories that have a stored entry. The getters map any other category to Default.
        /// NewSettings adds entries in this order, which puts Base first, where BasePath reads it.
        /// </summary>
        private static readonly List<FileLocationEnum> ConfigurableFileLocations = new List<FileLocationEnum>()
        {
            FileLocationEnum.Base,
            FileLocationEnum.CustomEventsFiles,
            FileLocationEnum.ScenarioFiles,
            FileLocationEnum.ThemeFiles,
            FileLocationEnum.Default,
            FileLocationEnum.PictureFiles,
            FileLocationEnum.RadiologyFiles,
            FileLocationEnum.LabFiles,
            FileLocationEnum.MediaFiles,
            FileLocationEnum.VocalFiles,
            FileLocationEnum.HandlerFiles,
            FileLocationEnum.TrendFiles,
            FileLocationEnum.MonitorLayoutFiles,
            FileLocationEnum.CategoryIconFiles,
            FileLocationEnum.PhaseFiles,
            FileLocationEnum.Patients,
            FileLocationEnum.IAProfiles,
            FileLocationEnum.SavedSessions,
            FileLocationEnum.WindowLayout,
            FileLocationEnum.CtgFiles,
        };
        #endregion
        #region Constructors

        /// <summary>
        /// Required by XmlSerializer in FromXml. It leaves IsStandardFilesystem false and
        /// SimDesignerRoot null.
        /// </summary>
        public FileLocationManager()
        {
        }

        public FileLocationManager(bool standardFileSystem, string simDesignerRoot, string aForcedLocale)
        {
            // Must run before Load, because Load reads the file this selects. A registry value
            // naming a file that does not exist falls back to DefaultSettingsLocation.
            SettingsLocation = GetSettingsFileRegistryEntry();

            // Set before Load, because UpdateToCurrentVersion uses these fields to fill default
            // Base and CustomEventsFiles paths. An unknown culture name makes the CultureInfo
            // constructor throw.
            IsStandardFilesystem = standardFileSystem;
            SimDesignerRoot = simDesignerRoot;
            ForcedLocale = (aForcedLocale != null ? new CultureInfo(aForcedLocale) : null);

            Load();
            if (CreateShortcutsIfMissing)
                CreateLinks(false);
        }

        #endregion

        /// <summary>
        /// Stores the current manikin and its classification lists, which GetPath uses to pick the
        /// Infant, Child or Adult subfolder.
        /// </summary>
        public void ManikinTypeChanged(string manikinType, List<String> infantManikins, List<String> childManikins)
        {
            ManikinType = manikinType;
            InfantManikins = infantManikins;
            ChildManikins = childManikins;
        }

        /// <summary>
        /// A null argument is ignored, so once a gender is set it cannot be cleared this way.
        /// </summary>
        public void ManikinGenderChanged(string genderTypeEnum)
        {
            if (genderTypeEnum != null)
            {
                GenderType = genderTypeEnum;
            }
        }

        /// <summary>
        /// The getter returns the stored path. The setter accepts only an existing file and
        /// otherwise falls back to the default, and in either case it writes the result to the
        /// registry.
        /// </summary>
        [XmlIgnore]
        public string SettingsLocation
        {
            get { return _settingsLocation; }
            set 
            {
                if (value != null && File.Exists(value))
                {
                    _settingsLocation = value;
                }
                else
                {
                    _settingsLocation = DefaultSettingsLocation;
                }

                // Writes "" when the result is the default. Reading "" back later fails the
                // File.Exists test, so the setter chooses the default again.
                SetSettingsFileRegistryEntry();
            }
        }

        /// <summary>
        /// Unlike the setter, this skips the existence check, so it can point at a file that Save
        /// has not yet created.
        /// </summary>
        public void CreateSettingsLocation(string aLocation)
        {
            _settingsLocation = aLocation;
            SetSettingsFileRegistryEntry();
        }

        /// <summary>
        /// CommonApplicationData joined with two fixed folder names and "FileLocations.xml".
        /// </summary>
        public string DefaultSettingsLocation
        {
            get { return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalrevel Medical"), "SimSW"), "FileLocations.xml"); }
        }

        protected string GetSaveFileLocation()
        {
            return SettingsLocation;
        }

        /// <summary>
        /// Legacy location read by Load only when the main settings file is missing or unreadable.
        /// </summary>
        protected string GetSimDesignerSaveFileLocation()
        {
            return Path.Combine(Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalrevel Medical"), "SimDesigner"), "sys"), "Settings.xml");
        }
        /// <summary>
        /// Tries the main settings file first, then the legacy Settings.xml, and copies whichever
        /// loaded into this instance. UpdateToCurrentVersion then adds defaults for missing
        /// categories, even when neither file exists, which gives a fresh instance a full default
        /// set.
        /// </summary>
        public void Load()
        {
            string saveLocation = GetSaveFileLocation();
            FileLocationManager manager = null;
            try
            {
                // FromXml runs UpdateToCurrentVersion on the loaded copy before this instance
                // copies from it.
                if (File.Exists(saveLocation))
                {
                    StreamReader reader = File.OpenText(saveLocation);

                    manager = FromXml(reader.BaseStream);
                    reader.Close();
                }
            }
            catch (Exception)
            {
                // An unreadable settings file is moved aside to "<name>.bak", overwriting any
                // earlier backup, so later loads do not fail on it again. Errors during the move
                // are ignored.
                try
                {
                    File.Copy(saveLocation, saveLocation + ".bak", true);
                    File.Delete(saveLocation);
                }
                catch { }
            }

            // Nothing usable was read from the main file, so the legacy file is parsed by hand
            // instead of being deserialized.
            if (manager == null)
            {
                try
                {
                    saveLocation = GetSimDesignerSaveFileLocation();
                    if (File.Exists(saveLocation))
                    {
                        StreamReader reader = File.OpenText(saveLocation);
                        manager = new FileLocationManager();
                        String name = null;
                        // Parsing starts at the first SettingsFileLocation element. A FileLocation
                        // text node starts a new entry, and the following Path text node completes
                        // it, adds it and pauses parsing until the next SettingsFileLocation. So
                        // <FileLocation>TrendFiles</FileLocation><Path>x</Path> yields the entry
                        // (TrendFiles, "x"). FileLocation must come before Path.
                        Boolean shouldParse = false;
                        SettingsFileLocation sfl = new SettingsFileLocation();
                        using (XmlReader xmlReader = XmlReader.Create(reader.BaseStream))
                        {
                            while (xmlReader.Read())
                            {
                                switch (xmlReader.NodeType)
                                {
                                    case XmlNodeType.Element: // The node is an element.
                                        name = xmlReader.Name;
                                        if ((!shouldParse) && name.Equals("SettingsFileLocation")) shouldParse = true;
                                        break;
                                    case XmlNodeType.Text:
                                        if (shouldParse)
                                        {
                                            if (name.Equals("FileLocation"))
                                            {
                                                sfl = new SettingsFileLocation();
                                                try
                                                {
                                                    // The enum name is matched case-insensitively. An
                                                    // unknown name leaves the entry's default enum value
                                                    // in place and keeps parsing.
                                                    sfl.FileLocation = (FileLocationEnum)Enum.Parse(typeof(FileLocationEnum), xmlReader.Value, true);
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            else if (name.Equals("Path"))
                                            {
                                                // Only a Path element with text adds an entry. An
                                                // empty Path element produces no Text node, so
                                                // parsing continues and the next Path text completes
                                                // the same entry.
                                                sfl.Path = xmlReader.Value;
                                                shouldParse = false;
                                                manager.FileLocations.Add(sfl);
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                        reader.Close();
                    }
                }
                catch (Exception)
                {
                }

            }

            if (manager != null)
            {
                // Replaces this instance's entries with the loaded ones. If both files failed, the
                // current entries are kept.
                CopyFrom(manager);
            }

            // Runs on every path through Load, so every configurable category has an entry
            // afterwards.
            UpdateToCurrentVersion();
        }

        /// <summary>
        /// Like the first half of Load: re-reads only the main settings file, backs it up and
        /// deletes it if it cannot be parsed, and leaves this instance unchanged when nothing was
        /// read.
        /// </summary>
        public void Reload()
        {
            string saveLocation = GetSaveFileLocation();
            FileLocationManager manager = null;
            try
            {
                if (File.Exists(saveLocation))
                {
                    StreamReader reader = File.OpenText(saveLocation);

                    manager = FromXml(reader.BaseStream);
                    reader.Close();
                }
            }
            catch (Exception)
            {
                try
                {
                    File.Copy(saveLocation, saveLocation + ".bak", true);
                    File.Delete(saveLocation);
                }
                catch { }
            }

            if (manager != null)
            {
                CopyFrom(manager);
            }
        }

        /// <summary>
        /// Resolves each enum value without stepping up and probes its directory. For each one that
        /// cannot be enumerated, it resets the matching entries to their defaults and collects the
        /// path that failed, once per distinct path. WorkingPathEvent reports each path and ends
        /// with "".
        /// </summary>
        public List<String> VerifyPaths()
        {
            List<String> PathsOfTrouble = new List<string>();
            foreach (FileLocationEnum fle in Enum.GetValues(typeof(FileLocationEnum)))
            {
                bool success = false;
                String fleArg = fle.ToString();
                try
                {
                    // Categories without a stored entry resolve to Default's path. When
                    // IsStandardFilesystem is false this returns null, the probe below throws, and
                    // the category counts as failed.
                    fleArg = GetPathWithoutCategory(fle, false, true);
                    if (WorkingPathEvent != null) WorkingPathEvent(fleArg);
                    // Used only as an existence and access check. Any exception counts as failure.
                    System.IO.Directory.EnumerateFiles(fleArg);
                    success = true;
                }
                catch (Exception)
                {
                }

                if (!success)
                {
                    // Base has its own default. The other categories reset every matching entry
                    // through SetDependenPathDefault, which leaves CustomEventsFiles unchanged.
                    if (fle == FileLocationEnum.Base)
                    {
                        SetBasePathDefault();
                    }
                    else
                    {
                        foreach (SettingsFileLocation setting in FileLocations)
                        {
                            if (setting.FileLocation == fle)
                            {
                                SetDependenPathDefault(setting);
                            }
                        }
                    }

                    // _lastExpandedPath still holds the path built for this category, expanded or,
                    // if expansion threw, unexpanded.
                    if (!PathsOfTrouble.Contains(_lastExpandedPath))
                    {
                        PathsOfTrouble.Add(_lastExpandedPath);
                    }
                }
            }
            if (WorkingPathEvent != null) WorkingPathEvent("");
            return PathsOfTrouble;
        }

        /// <summary>
        /// The settings file is written before directories are created. A failure in either is
        /// passed on to the caller, and links are then not attempted.
        /// </summary>
        public void Save()
        {
            string saveLocation = GetSaveFileLocation();
            try
            {

                // The settings file is written through the writer's BaseStream and closed before
                // any directory work starts.
                StreamWriter stream = File.CreateText(saveLocation);
                ToXml(this, stream.BaseStream);
                stream.Close();

                // The conflicts that CreateDirectories returns are discarded here. To act on them,
                // a caller must call CreateDirectories itself and pass the result to
                // CopyConflicts.
                CreateDirectories(null, null);
            }
            catch (Exception)
            {
                throw;
            }

            CreateLinks();

        }

        public void CreateLinks(bool force = true)
        {
        }

        /// <summary>
        /// Deserializes a manager and brings it up to date with UpdateToCurrentVersion. Disposing
        /// the reader also closes the stream that was passed in.
        /// </summary>
        public static FileLocationManager FromXml(Stream xml)
        {
            FileLocationManager flm;
            using (StreamReader reader = new StreamReader(xml))
            {
                flm = (FileLocationManager)serializer.Deserialize(reader);
            }
            // The deserialized instance was built by the parameterless constructor, so
            // IsStandardFilesystem is false and SimDesignerRoot is null when these defaults are
            // filled.
            flm.UpdateToCurrentVersion();
            return flm;
        }

        /// <summary>
        /// Adds an entry for each configurable category that has none and gives defaults only to
        /// those new entries, so stored paths are kept.
        /// </summary>
        private void UpdateToCurrentVersion()
        {
            List<SettingsFileLocation> newParsedPaths = new List<SettingsFileLocation>();

            foreach (FileLocationEnum enumvar in ConfigurableFileLocations)
            {
                bool found = false;
                foreach (SettingsFileLocation loc in FileLocations)
                {
                    if (loc.FileLocation == enumvar)
                    {
                        found = true;
                        break;
                    }
                }

                // New entries are appended after the existing ones.
                if (!found)
                {
                    // manually add to fileLocations
                    SettingsFileLocation loc = new SettingsFileLocation(enumvar, default(string));
                    newParsedPaths.Add(loc);
                    FileLocations.Add(loc);
                }
            }

            // The two calls together cover every category: the first sets Base and
            // CustomEventsFiles, and the second sets all the others.
            SetBasePathDefault(newParsedPaths);
            SetDependentPathDefaults(newParsedPaths);

        }

        /// <summary>
        /// Writes the public read/write members described at the serializer field. The stream is
        /// left open.
        /// </summary>
        public static void ToXml(FileLocationManager settings, Stream xml)
        {
            serializer.Serialize(xml, settings);
        }

        /// <summary>
        /// The constructor reloads from disk and touches the registry. CopyFrom then overwrites the
        /// loaded entries, so the clone matches this instance and not the file.
        /// </summary>
        public FileLocationManager Clone()
        {
            FileLocationManager newManager = new FileLocationManager(IsStandardFilesystem, SimDesignerRoot, (this.ForcedLocale != null ? this.ForcedLocale.ToString() : null));
            newManager.CopyFrom(this);

            return newManager;
        }

        /// <summary>
        /// Copies only the shortcut flag and the location entries. The locale, filesystem flag,
        /// root and manikin state of this instance are kept.
        /// </summary>
        public void CopyFrom(FileLocationManager other)
        {
            CreateShortcutsIfMissing = other.CreateShortcutsIfMissing;

            // Entries are rebuilt with the SettingsFileLocation copy constructor, so the two
            // managers do not share entry objects.
            FileLocations.Clear();
            foreach (SettingsFileLocation s in other.FileLocations)
            {
                FileLocations.Add(new SettingsFileLocation(s));
            }
        }

        private static String ZalrevelSimulationSimDesignerDirectory { get { return "Zalrevel Simulation"; } }

        /// <summary>
        /// This is a placeholder path that ExpandPath resolves, for example "{UserProfile}\Zalrevel
        /// Simulation".
        /// </summary>
        private string DefaultBasePath
        {
            // ExpandPath resolves "{UserProfile}" to two levels above LocalApplicationData. A null
            // result leaves Base without a path when IsStandardFilesystem is false.
            get
            {
                if (IsStandardFilesystem)
                {
                    return "{UserProfile}" + Path.DirectorySeparatorChar + ZalrevelSimulationSimDesignerDirectory;
                }
                else
                {
                    return null;
                }
            }
        }

        #region Construction and other generation
        /// <summary>
        /// Creates a new Settings object with default values.
        /// </summary>
        /// <returns></returns>
        public static FileLocationManager NewSettings(bool isStandardFileSystem, string systemRoot, CultureInfo ForcedLocale)
        {
            // The constructor has already run Load, so its entries are also in the list when new
            // ones are appended below.
            FileLocationManager newSettings = new FileLocationManager(isStandardFileSystem, systemRoot, (ForcedLocale != null ? ForcedLocale.ToString() : null));

            foreach (FileLocationEnum enumvar in ConfigurableFileLocations)
            {
                newSettings.FileLocations.Add(new SettingsFileLocation(enumvar, default(string)));
            }

            // Both resets run over the whole list, so every entry, loaded or appended, ends up at
            // its default value.
            newSettings.SetBasePathDefault();
            newSettings.SetDependentPathDefaults();

            return newSettings;
        }

        /// <summary>
        /// Sets the file locations to be the defaults, except for the base directory.
        /// </summary>
        public void SetDependentPathDefaults()
        {
            SetDependentPathDefaults(FileLocations);
        }

        /// <summary>
        /// Applies the per-category default to each given entry. Base and CustomEventsFiles are
        /// skipped inside SetDependenPathDefault.
        /// </summary>
        private void SetDependentPathDefaults(List<SettingsFileLocation> fileLocations)
        {
            // Based on the enumerator location and value, the path is a constructed string.

            foreach (SettingsFileLocation setting in fileLocations)
            {
                SetDependenPathDefault(setting);
            }
        }

        /// <summary>
        /// Builds relative default paths from folder names looked up with
        /// TranslatePresentationEnumWithInvariantCulture, so the names do not depend on the UI
        /// language. GetPathWithoutCategory later joins them to Base.
        /// </summary>
        private void SetDependenPathDefault(SettingsFileLocation location)
        {
            // The folder names come from keys such as "FileLocationEnum_Resources".
            string resourcesDirectory = FileLocationManager.TranslatePresentationEnumWithInvariantCulture("FileLocationEnum", FileLocationEnum.Resources.ToString());
            string defaultDirectory = FileLocationManager.TranslatePresentationEnumWithInvariantCulture("FileLocationEnum", FileLocationEnum.Default.ToString());
            // Base and CustomEventsFiles keep their paths. SetBasePathDefault handles those two.
            if (location.FileLocation != FileLocationEnum.Base && location.FileLocation != FileLocationEnum.CustomEventsFiles)
            {
                if (location.FileLocation == FileLocationEnum.Resources)
                {
                    location.Path = resourcesDirectory;
                }
                else if (location.FileLocation == FileLocationEnum.Default)
                {
                    location.Path = defaultDirectory;
                }
                else if (location.FileLocation == FileLocationEnum.IAProfiles || location.FileLocation == FileLocationEnum.WindowLayout)
                {
                    // Gives the form <Default name>\<category name>.
                    location.Path = defaultDirectory + Path.DirectorySeparatorChar + FileLocationManager.TranslatePresentationEnumWithInvariantCulture("FileLocationEnum", location.FileLocation.ToString());
                }
                else if (location.FileLocation == FileLocationEnum.SavedSessions ||
                    location.FileLocation == FileLocationEnum.Patients ||
                    location.FileLocation == FileLocationEnum.ScenarioFiles ||
                    location.FileLocation == FileLocationEnum.ThemeFiles)
                {
                    // These categories sit directly under Base, as <category name>.
                    location.Path = FileLocationManager.TranslatePresentationEnumWithInvariantCulture("FileLocationEnum", location.FileLocation.ToString());
                }
                else
                {
                    // All other categories, for example TrendFiles, become <Resources
                    // name>\<TrendFiles name>.
                    location.Path = resourcesDirectory + Path.DirectorySeparatorChar + FileLocationManager.TranslatePresentationEnumWithInvariantCulture("FileLocationEnum", location.FileLocation.ToString());
                }
            }
        }

        /// <summary>
        /// Sets the base path to the default and sets the dependent fileLocations to be the defaults
        /// </summary>
        public void SetBasePathDefault()
        {
            SetBasePathDefault(fileLocations);
        }

        /// <summary>
        /// Sets only the Base and CustomEventsFiles entries in the given list. Other entries are
        /// left as they are.
        /// </summary>
        public void SetBasePathDefault(List<SettingsFileLocation> fileLocations)
        {
            foreach (SettingsFileLocation loc in fileLocations)
            {
                if (loc.FileLocation == FileLocationEnum.Base)
                {
                    loc.Path = DefaultBasePath;
                }
                else if (loc.FileLocation == FileLocationEnum.CustomEventsFiles)
                {

                    // CustomEventsFiles defaults to the root passed to the constructor, which may
                    // be null.
                    loc.Path = SimDesignerRoot;
                }
            }
        }
        #endregion
        #region Properties

        /// <summary>
        /// Serialized to XML and copied by CopyFrom. Nothing shown here reads it except the
        /// constructor.
        /// </summary>
        public bool CreateShortcutsIfMissing
        {
            get { return createShortcutsIfMissing; }
            set { createShortcutsIfMissing = value; }
        }

        /// <summary>
        /// The setter lets XmlSerializer replace the list. The private fileLocations field and this
        /// property always refer to the same list.
        /// </summary>
        public List<SettingsFileLocation> FileLocations
        {
            get { return fileLocations; }
            set { fileLocations = value; }
        }

        public string ContractPath(string path)
        {
            foreach (var f in SpecialFoldersToContract)
            {
                string folder = Environment.GetFolderPath(f);
                // The match is an ordinal, case-sensitive prefix test, so a path that differs only
                // in letter case is not contracted.
                if (path.StartsWith(folder))
                {
                    // Once replaced, the path starts with "{" and no later folder in the list can
                    // match it.
                    path = "{" + f.ToString() + "}" + path.Substring(folder.Length);
                }
            }
            return path;
        }

        /// <summary>
        /// This method will take a path containing environment variables and replace those with actual values.
        /// Do not use this to join two parts of a path, as it will do absolute path conversion 
        /// causing a disconnect between it and the original path. Use Path.Combine() instead.
        /// </summary>
        /// <param name="expanded"></param>
        /// <param name="moveUpIfNonExistent"></param>
        /// <returns></returns>
        public string ExpandPath(string expanded, bool moveUpIfNonExistent)
        {
            // A placeholder is recognised only at the very start of the string. It must be closed
            // by "}", otherwise Substring receives a negative length and throws.
            if(expanded.IndexOf('{') == 0 )
            {
                int endVariableIndex = expanded.IndexOf('}');
                string specialFolder = expanded.Substring(1, endVariableIndex - 1);

                // special case
                if (specialFolder == "UserProfile")
                {
                    expanded = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"..\..\")
                        + expanded.Substring(endVariableIndex + 1);
                }
                else
                {
                    Environment.SpecialFolder enumEntry;

                    // Names must match Environment.SpecialFolder members, as ContractPath writes
                    // them. An unknown name leaves the string unchanged, and GetFullPath then
                    // resolves it against the current directory.
                    if (Enum.TryParse(specialFolder, out enumEntry))
                    {
                        expanded = Environment.GetFolderPath(enumEntry) + Path.DirectorySeparatorChar + expanded.Substring(endVariableIndex + 1);
                    }
                }
            }

            // resolve "/../" and "/./"
            expanded = Path.GetFullPath(expanded);

            // Drops trailing segments until an existing directory remains. For example, "C:\a\b\c"
            // with only C:\a existing gives "C:\a". If no separator is left, the remaining string
            // is returned even if it does not exist.
            if (moveUpIfNonExistent)
            {
                while (!Directory.Exists(expanded))
                {
                    int loc = expanded.LastIndexOf(Path.DirectorySeparatorChar);
                    if (loc == -1) break;
                    expanded = expanded.Substring(0, loc);
                }
            }
            return expanded;
        }

        /// <summary>
        /// Appends the invariant-culture folder name for a "ScenarioTypeEnum" value to the category
        /// root, then steps up to the nearest existing directory.
        /// </summary>
        public string GetScenarioTypePath(FileLocationEnum fileLocation, string scenarioTypeEnum)
        {
            if (!IsStandardFilesystem) return null;

            string root = GetPathWithoutCategory(fileLocation, true);
            return ExpandPath(root + Path.DirectorySeparatorChar + FileLocationManager.TranslatePresentationEnumWithInvariantCulture("ScenarioTypeEnum", scenarioTypeEnum), true);
        }

        public string GetManikinTypePath(FileLocationEnum fileLocation, string manikinTypeEnum)
        {
            return GetManikinTypePath(fileLocation, manikinTypeEnum, true);
        }

        /// <summary>
        /// Like GetScenarioTypePath, but uses "ManikinNameEnum" names, and stepping up is optional.
        /// </summary>
        public string GetManikinTypePath(FileLocationEnum fileLocation, string manikinTypeEnum, bool moveUpIfNonExistent)
        {
            if (!IsStandardFilesystem) return null;

            string root2 = GetPathWithoutCategory(fileLocation, true);
            return ExpandPath(root2 + Path.DirectorySeparatorChar + FileLocationManager.TranslatePresentationEnumWithInvariantCulture("ManikinNameEnum", manikinTypeEnum), moveUpIfNonExistent);
        }

        /// <summary>
        /// Reads the first entry, so it is Base only while the Base entry comes first, as
        /// NewSettings adds it.
        /// </summary>
        private string BasePath
        {
            get { return fileLocations[0].Path; }
        }
        #region Path Getters
        /// <summary>
        /// Uses the manikin and gender last stored by ManikinTypeChanged and ManikinGenderChanged.
        /// </summary>
        public string GetPath(FileLocationEnum fileLocation, bool stepUpIfNonExistant = true)
        {
            return GetPath(fileLocation, ManikinType, GenderType, stepUpIfNonExistant);
        }

        /// <summary>
        /// Gets the path corresponding to the category specified, after filling it out corresponding to its status (gender/manikin)
        /// </summary>
        /// <param name="fileLocation"></param>
        /// <param name="manikinType">ManikinNameEnum</param>
        /// <param name="gender">SexTypeEnum</param>
        /// <returns></returns>
        public string GetPath(FileLocationEnum fileLocation, string manikinType, string gender, bool stepUpIfNonExistant = true)
        {
            // An empty path means no subfolder applies. It stays empty when only gender is set,
            // because every branch needs a manikin type.
            string path = "";
            // Example: a manikin listed in InfantManikins with TrendFiles gives "<trend
            // root>\Infant". An adult manikin with VocalFiles and gender "Female" gives "<vocal
            // root>\Adult\Female".
            if (manikinType != null || gender != null)
            {
                if (manikinType != null && InfantManikins != null && InfantManikins.Contains(manikinType))
                {
                    path = Path.Combine(GetPathWithoutCategory(fileLocation, stepUpIfNonExistant, true), "Infant");
                }
                else if (manikinType != null && ChildManikins != null && ChildManikins.Contains(manikinType))
                {
                    path = Path.Combine(GetPathWithoutCategory(fileLocation, stepUpIfNonExistant, true), "Child");
                }
                else if (manikinType != null) // adult
                {
                    // Only vocal files are split by gender. A null or any value other than
                    // "female" (case-insensitive) selects Male.
                    if (fileLocation == FileLocationEnum.VocalFiles)
                    {
                        if(gender == null)
                        {
                            gender = "";
                        }
                        if (gender.Equals("female", StringComparison.InvariantCultureIgnoreCase))
                        {
                            path = Path.Combine(GetPathWithoutCategory(fileLocation, false, true), @"Adult\Female");
                        }
                        else
                        {
                            path = Path.Combine(GetPathWithoutCategory(fileLocation, false, true), @"Adult\Male");
                        }
                    }
                    else
                    {

                        // The adult branches always resolve the root without stepping up, whatever
                        // stepUpIfNonExistant says.
                        string landing = GetPathWithoutCategory(fileLocation, false, true);
                        if(landing != null)
                        {
                            path = Path.Combine(landing, "Adult");
                        }
                    }
                }
            }

            // With no subfolder, the language subfolder is not forced, so VocalFiles ignores
            // ForcedLocale here.
            if (path == "")
            {
                path = GetPathWithoutCategory(fileLocation, stepUpIfNonExistant, false);
            }
            else
            {
                // A missing subfolder falls back to the category root, with the language subfolder
                // allowed.
                if (!Directory.Exists(path))
                {
                    return GetPathWithoutCategory(fileLocation, stepUpIfNonExistant, true);
                }
            }

            return path;
        }

        /// <summary>
        /// Used only for the exception: if IsPathRooted throws on the stored path, the entry is
        /// reset to its default. Base and CustomEventsFiles cannot be reset this way.
        /// </summary>
        private void CheckPath(SettingsFileLocation fileLocation)
        {
            try
            {
                Path.IsPathRooted(fileLocation.Path);
            }
            catch (Exception)
            {
                SetDependenPathDefault(fileLocation);
            }

        }

        /// <summary>
        /// Returns the stored string as written, placeholders and relative parts included. An
        /// unconfigurable category maps to Default, and null means no entry or a non-standard
        /// filesystem.
        /// </summary>
        public string GetUnexpandedPath(FileLocationEnum fileLocation)
        {
            if (!IsStandardFilesystem) return null;

            if (!ConfigurableFileLocations.Contains(fileLocation))
            {
                fileLocation = FileLocationEnum.Default;
            }

            foreach (SettingsFileLocation loc in fileLocations)
            {
                if (loc.FileLocation == fileLocation)
                {
                    return loc.Path;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the first entry for the category, optionally switches VocalFiles to a language
        /// subfolder, joins relative paths to Base, and expands the result. The result is also kept
        /// in _lastExpandedPath.
        /// </summary>
        public string GetPathWithoutCategory(FileLocationEnum fileLocation, bool stepUpIfNonExistant = true, bool forceLanguage = true)
        {
            if (!IsStandardFilesystem) return null;

            // Categories without their own stored entry, such as Resources, share the Default
            // directory.
            if (!ConfigurableFileLocations.Contains(fileLocation))
            {
                fileLocation = FileLocationEnum.Default;
            }

            foreach (SettingsFileLocation loc in fileLocations)
            {
                if (loc.FileLocation == fileLocation)
                {
                    CheckPath(loc);
                    String path = loc.Path;

                    // Example: with ForcedLocale "de-DE", "Resources\Vocal files" becomes
                    // "<Base>\Resources\Vocal files\Other languages\de". It is used only if that
                    // directory exists.
                    if (forceLanguage && ForcedLocale != null && fileLocation == FileLocationEnum.VocalFiles)
                    {
                        string subdir = Path.Combine(Path.Combine(path, "Other languages"), ForcedLocale.TwoLetterISOLanguageName);
                        if (!Path.IsPathRooted(subdir) && !subdir.StartsWith("{"))
                        {
                            subdir = BasePath + Path.DirectorySeparatorChar + subdir;
                        }
                        // Never steps up here: a missing language folder must fail the Exists
                        // test, not turn into its parent.
                        subdir = ExpandPath(subdir, false);
                        if (Directory.Exists(subdir))
                        {
                            path = subdir;
                        }
                    }
                    // A stored path that is neither rooted nor a placeholder is taken as relative
                    // to Base. For example, "Resources\Trend files" becomes
                    // "{UserProfile}\Zalrevel Simulation\Resources\Trend files".
                    if (!Path.IsPathRooted(path) && !path.StartsWith("{"))
                    {
                        path = BasePath + Path.DirectorySeparatorChar + path;
                    }
                    _lastExpandedPath = path;
                    _lastExpandedPath = ExpandPath(path, stepUpIfNonExistant);
                    return _lastExpandedPath;
                }
            }
            return null;
        }
        #endregion
        #endregion
        #region Path changers
        /// <summary>
        /// Creates the directory if it is missing. Any failure is ignored, so callers do not learn
        /// whether the directory exists.
        /// </summary>
        private void CreateDirectory(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// First creates the resolved directory of every stored entry, then copies resources from
        /// each installed source in ResourceSourceLocations. It returns all changed files found
        /// during copies that ran. The two list arguments are not read.
        /// </summary>
        public List<CopyConflict> CreateDirectories(List<string> manikinEnums, List<string> scenarioTypeEnums)
        {
            if (!IsStandardFilesystem) return new List<CopyConflict>();

            // Paths are expanded without stepping up, so the configured directory itself is
            // created and not an existing parent.
            foreach (SettingsFileLocation loc in fileLocations)
            {
                CheckPath(loc);

                string path = loc.Path;

                if (!Path.IsPathRooted(path) && !path.StartsWith("{"))
                {
                    path = BasePath + Path.DirectorySeparatorChar + path;
                }
                path = ExpandPath(path, false);

                if (WorkingPathEvent != null) WorkingPathEvent(path);

                CreateDirectory(path);
            }

            List<FileLocationManager.CopyConflict> conflicts = new List<CopyConflict>();
            // Each source is independent: a missing registry value, a missing source directory or
            // any copy exception skips only that source.
            foreach (ResourceSourceLocation rsl in ResourceSourceLocations)
            {
                string installPath = "";
                // No manikin or gender is passed, so files go to the category root without the
                // language subfolder.
                string destinationPath = GetPath(rsl.targetFileLocation, null, null, false);
                try
                {
                    // A missing key or value yields "", and the source directory is then treated
                    // as relative to the current directory.
                    installPath = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + rsl.registryKeyGivingPath, rsl.registryValueGivingPath, "") ?? "";
                }
                catch (Exception)
                {
                }

                try
                {
                    String sourceDirectory = Path.Combine(installPath, rsl.sourceDirectory);
                    if (Directory.Exists(sourceDirectory))
                    {
                        List<CopyConflict> currConflicts = TryCopyResourceDir(sourceDirectory, destinationPath, rsl.sourcePattern);
                        conflicts.AddRange(currConflicts);
                    }
                }
                catch (Exception)
                {
                }
            }
            return conflicts;
        }

        /// <summary>
        /// Copies only when the source version is greater than the destination's, or when the
        /// destination has no readable version. A missing source version file counts as 0.0.0.0.
        /// Conflicts are returned only from a copy that ran, and the destination version file is
        /// then replaced.
        /// </summary>
        protected List<CopyConflict> TryCopyResourceDir(string from, string to, List<string> filePattern)
        {

            // Make sure we have a resource version file.
            string sourceResourceVersionFile = Path.Combine(from, ResourceVersionFileName);
            Version sourceResourceVersion = new Version(0, 0, 0, 0); // Unversioned
            if (!File.Exists(sourceResourceVersionFile))
            {
                Console.WriteLine("Unable to find the resource version file, " + sourceResourceVersionFile + ".");
            }
            else
            {
                // Unparsable contents throw here. CreateDirectories catches the exception and
                // skips this source.
                sourceResourceVersion = Version.Parse(File.ReadAllText(sourceResourceVersionFile));
            }

            string destinationResourceVersionFile = Path.Combine(to, ResourceVersionFileName);
            bool shouldUpgrade = true;
            if (File.Exists(destinationResourceVersionFile))
            {
                Version destinationResourceVersion;
                // Unparsable destination contents leave the version null, so shouldUpgrade stays
                // true. Example: source 2.1 against destination 2.0 copies, and equal versions
                // skip the copy.
                Version.TryParse(File.ReadAllText(destinationResourceVersionFile), out destinationResourceVersion);
                if (destinationResourceVersion != null)
                {
                    shouldUpgrade = sourceResourceVersion > destinationResourceVersion;
                }
            }
            
            List<CopyConflict> conflicts = new List<CopyConflict>();

            // Each suffix in the pattern list makes a separate recursive pass over the source
            // tree.
            if (shouldUpgrade)
            {
                if (filePattern != null)
                {
                    foreach (string currPattern in filePattern)
                    {
                        TryCopyResourceDir(from, to, currPattern, shouldUpgrade , ref conflicts);
                    }
                }
                else
                {
                    // filePattern == null
                    TryCopyResourceDir(from, to, null, shouldUpgrade , ref conflicts);
                }
            }

            // Now update the destination resource version file
            if (shouldUpgrade)
            {
                if (File.Exists(destinationResourceVersionFile))
                {
                    // The file was marked ReadOnly below on an earlier run, and File.Delete fails
                    // on a read-only file, so attributes are reset first.
                    File.SetAttributes(destinationResourceVersionFile, System.IO.FileAttributes.Normal);
                    File.Delete(destinationResourceVersionFile);
                }
                if (File.Exists(sourceResourceVersionFile))
                {
                    File.Copy(sourceResourceVersionFile, destinationResourceVersionFile, true);
                }
                else
                {
                    // Source file didn't exist, make up a default.
                    StreamWriter writer = File.CreateText(destinationResourceVersionFile);
                    writer.Write("0.0.0.0");
                    writer.Close();
                }
                // Marks the version file so the copy passes below do not treat it as an ordinary
                // resource.
                File.SetAttributes(destinationResourceVersionFile, System.IO.FileAttributes.ReadOnly | System.IO.FileAttributes.Hidden);
            }

            if (shouldUpgrade)
                return conflicts;
            else // shouldn't upgrade
                return new List<CopyConflict>();
        }

        /// <summary>
        /// Recursively creates the destination, copies source files whose names are missing there,
        /// and records a conflict for each same-named file that differs. Existing files are never
        /// overwritten here.
        /// </summary>
        protected void TryCopyResourceDir(string from, string to, string filePattern, bool checkConflicts, ref List<CopyConflict> conflicts)
        {
            // Skips any destination directory named "cvs", in any letter case, together with its
            // subtree.
            if (Path.GetFileName(to).Equals("cvs", StringComparison.InvariantCultureIgnoreCase)) return;

            if (!Directory.Exists(to))
            {
                Directory.CreateDirectory(to);
            }

            // Create list of destination filenames.
            List<string> destFilenames = new List<string>();
            // Only names directly in this directory are listed. Subdirectories are handled by the
            // recursive calls.
            foreach (String destFile in Directory.EnumerateFiles(to))
            {
                destFilenames.Add(Path.GetFileName(destFile));
            }

            foreach (string sourceFile in Directory.EnumerateFiles(from))
            {
                // The pattern is a case-insensitive suffix of the full path, so ".ricfg" matches
                // every file with that extension and "hiddenprofiles.txt" matches files ending
                // with that name.
                if (filePattern == null || sourceFile.EndsWith(filePattern, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!destFilenames.Contains(Path.GetFileName(sourceFile)))
                    {
                        if (!Path.GetFileName(sourceFile).Equals(ResourceVersionFileName, StringComparison.InvariantCultureIgnoreCase))
                            File.Copy(sourceFile, Path.Combine(to, Path.GetFileName(sourceFile)), true);
                    }
                    else
                    {
                        // The first condition is always true in this branch. A conflict needs
                        // checkConflicts, which the caller always passes as true.
                        if (destFilenames.Contains(Path.GetFileName(sourceFile)) 
                            && checkConflicts
                            && !Path.GetFileName(sourceFile).Equals(ResourceVersionFileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            FileInfo sourceFileInfo = new FileInfo(sourceFile);
                            FileInfo destinationFileInfo = new FileInfo(Path.Combine(to, Path.GetFileName(sourceFile)));
                            // Either a different last write time or a different size makes a
                            // conflict. Contents are not compared.
                            if(sourceFileInfo.LastWriteTime != destinationFileInfo.LastWriteTime
                                || sourceFileInfo.Length != destinationFileInfo.Length)
                            {
                                conflicts.Add(new CopyConflict(sourceFile, Path.Combine(to, Path.GetFileName(sourceFile))));
                            }
                        }
                    }
                }
            }
            foreach (string dir in Directory.EnumerateDirectories(from))
            {
                if (dir != "." && dir != "..")
                {
                    // The same pattern applies at every depth of the source tree.
                    TryCopyResourceDir(dir, Path.Combine(to, Path.GetFileName(dir)), filePattern, checkConflicts, ref conflicts);
                }
            }

            return;
        }

        /// <summary>
        /// For each conflict, copies the current target to "&lt;target&gt;.&lt;timestamp&gt;" and
        /// then overwrites the target with the source. A failure in either step skips that conflict
        /// silently, and a failed backup leaves the target unchanged.
        /// </summary>
        public void CopyConflicts(List<CopyConflict> conflicts)
        {
            foreach (CopyConflict conflict in conflicts)
            {
                try
                {
                    // "hh" is the 12-hour clock, so a morning and an evening time can give the
                    // same backup name, and a later backup then overwrites an earlier one.
                    File.Copy(conflict.target, String.Format("{0}.{1:yyyy-MM-dd_hh-mm-ss}", conflict.target, DateTime.Now), true);
                    File.Copy(conflict.source, conflict.target, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Recursively copies files whose names are missing at the destination, without version
        /// checks or conflict tracking. Directories named "cvs" are skipped.
        /// </summary>
        protected void CopyDir(string from, string to, string filePattern)
        {
            if (Path.GetFileName(to).Equals("cvs", StringComparison.InvariantCultureIgnoreCase)) return;

            if (!Directory.Exists(to))
            {
                Directory.CreateDirectory(to);
            }

            // Create list of destination filenames.
            List<string> destFilenames = new List<string>();
            foreach (String destFile in Directory.EnumerateFiles(to))
            {
                destFilenames.Add(Path.GetFileName(destFile));
            }

            foreach (string sourceFile in Directory.EnumerateFiles(from))
            {
                // Unlike TryCopyResourceDir, the existence check comes before the suffix check.
                // The version file is not excluded.
                if (!destFilenames.Contains(Path.GetFileName(sourceFile)))
                {
                    if (filePattern == null || sourceFile.EndsWith(filePattern, StringComparison.InvariantCultureIgnoreCase))
                    {
                        File.Copy(sourceFile, Path.Combine(to, Path.GetFileName(sourceFile)), true);
                    }
                }
            }
            foreach (string dir in Directory.EnumerateDirectories(from))
            {
                if (dir != "." && dir != "..")
                {
                    CopyDir(dir, Path.Combine(to, Path.GetFileName(dir)), filePattern);
                }
            }
        }

        /// <summary>
        /// Builds a key such as "FileLocationEnum_TrendFiles" and looks it up in the invariant
        /// culture, so folder names stay the same whatever the UI language.
        /// </summary>
        public static string TranslatePresentationEnumWithInvariantCulture(string enumName, string enumValue)
        {
            return Translator.TranslatePresentation(enumName + "_" + enumValue, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Registry hack
        /// <summary>
        /// Stores the settings file location in the registry; a write that fails is ignored.
        /// </summary>
        protected void SetSettingsFileRegistryEntry()
        {
            try
            {
                // The default location is stored as "", so a non-empty registry value always means
                // a custom location.
                string setting = SettingsLocation == DefaultSettingsLocation ? "" : SettingsLocation;
                Registry.SetValue(SettingsFileRegistryKey, SettingsFileRegistryValue, setting);
            }
            catch
            {
                //Not convinced this should be ignored. 
                // We might want to consider displaying this exception to the user.
            }

        }

        /// <summary>
        /// Returns null when the value cannot be read. The SettingsLocation setter then picks the
        /// default.
        /// </summary>
        protected string GetSettingsFileRegistryEntry()
        {
            try
            {
                // Registry.GetValue returns null when the key is missing and the given default,
                // also null, when the value is missing.
                return (string)Registry.GetValue(SettingsFileRegistryKey, SettingsFileRegistryValue, null);
            }
            catch
            {
                //See comment above why we should consider this a bit harder than to discard it.
                return null;

            }
        }
        #endregion

    }
}
