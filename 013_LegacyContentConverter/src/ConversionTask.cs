/*
 * Models one file to convert and its row in the progress list. The constructor sorts the source by
 * extension or file name. For scenario, theme and handler files it picks a target folder from the
 * product read out of the file, reserves a temporary '.tmp.converting.' output name through
 * GetSafeFilename, and copies the source beside it under an unused name. Other files outside
 * simMomCTGFiles only get a collision-free TargetLocation. The UI properties derive a status image
 * from the location's converted and error flags and IsConverting, loading images from embedded
 * resources through a per-instance cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Media.Imaging;
using Simbox.Client;
using LegacyContentConverter.ViewModel;
using System.Reflection;

namespace LegacyContentConverter
{
    public class ConversionTask : ViewModelBase
    {
        /// <summary>
        /// Keyed by resource file name and filled only with successfully loaded images. Each task
        /// instance keeps its own copies.
        /// </summary>
        private Dictionary<string, BitmapSource> ImageCache = new Dictionary<string, BitmapSource>();

        #region Public Members
        /// <summary>
        /// Shared by all instances and bumped once per constructor call, so Index numbers tasks 1,
        /// 2, 3… in creation order for the life of the process.
        /// </summary>
        private static int _indexCounter = 0;
        public int Index;

        protected bool isConverting;
        public bool isHandler;
        public bool isScenario;
        public bool isTheme;
        public bool isSimMomFile;
        public bool isMiscFile;
        public FileLocation_VM location;
        public string scenarioPath;
        public string scenarioFile;
        public string scenarioTarget;
        public string errorLog;

        /// <summary>
        /// Patient type numbers read by GetVitalSimProduct. A number not listed here still casts to
        /// this enum but matches no case of its switch.
        /// </summary>
        public enum VitalSimMode
        {
            MALE = 1,
            FEMALE = 2,
            CHILD = 3,
            INFANT = 4,
            MCK_BASIC = 6,

            ALSSIM = 7,
            SIMJUNIOR = 8,
            SIMJUNIOR_ALSSIM = 9,
            SIMNEWB = 10,

            RASIM = 255
        }

        public ConversionTask()
        {
            ConversionTask._indexCounter++;
            this.Index = ConversionTask._indexCounter;
        }

        public ConversionTask(UnifiedTools.FileLocationManager locationManager,FileLocation_VM aLocation) : this()
        {
            this.location = aLocation;
            this.isMiscFile = false;
            // Each extension list is a comma-separated string compared case-insensitively. An
            // extension found in several lists sets several flags, and the temp suffix then
            // carries every matching marker.
            this.isScenario = ResourceTree_VM.ScenarioExtensions.Split(',').Contains(Path.GetExtension(location.RelativeSourcePath), StringComparer.InvariantCultureIgnoreCase);
            this.isTheme = ResourceTree_VM.ThemeExtensions.Split(',').Contains(Path.GetExtension(location.RelativeSourcePath), StringComparer.InvariantCultureIgnoreCase);
            this.isHandler = ResourceTree_VM.HandlerExtensions.Split(',').Contains(Path.GetExtension(location.RelativeSourcePath), StringComparer.InvariantCultureIgnoreCase);
            this.isSimMomFile = ResourceTree_VM.simMomCTGFiles.Contains(Path.GetFileName(location.Location), StringComparer.InvariantCultureIgnoreCase);


            if (this.isScenario || this.isHandler || this.isTheme)
            {
                // Initial temporary target in the location's current TargetFolder, kept if no
                // product can be read. For a scenario with RelativeSourcePath 'dir/x.abc' the
                // requested name is 'dir/x.tmp.converting..scx', with a doubled dot because the
                // marker ends in '.' and the suffix starts with one.
                string tmpfile = ConversionTask.GetSafeFilename(
                    location.TargetFolder,
                    location.RelativeSourcePath.Substring(0,location.RelativeSourcePath.LastIndexOf('.')) + ".tmp.converting."+ (this.isTheme ? ".thx":"") + (this.isScenario ? ".scx" :"") + (this.isHandler ? ".hnx":""),
                    location.Location);

                // Any exception below, for example Enum.Parse on an unknown name, is swallowed and
                // leaves whatever TargetFolder and tmpfile were set before it.
                try
                {
                    // Get product
                    string product = SimboxManager.GetProductName(location.Location);
                    // In case this is a VatPack file, parse it manually.
                    if (product == null && location.Location.ToLower().EndsWith(".scn"))
                    {
                        // Fallback used only for '.scn' files (case-insensitive) when the product
                        // lookup returns null.
                        product = GetVitalSimProduct(location.Location);
                    }

                    // Enum.Parse here is case-sensitive and throws for names outside the
                    // enumeration, which ends in the catch below.
                    if (product != null)
                    {
                        // Get product enum
                        Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum e = (Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum)Enum.Parse(typeof(Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum), product);
                        // Get subpath
                        location.TargetFolder = locationManager.GetManikinTypePath(UnifiedTools.FileLocationEnum.External, Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnumToString(e));
                        // Update target file
                        tmpfile = ConversionTask.GetSafeFilename(
                                    location.TargetFolder,
                                    location.RelativeSourcePath.Substring(0, location.RelativeSourcePath.LastIndexOf('.')) + ".tmp.converting." + (this.isTheme ? ".thx" : "") + (this.isScenario ? ".scx" : "") + (this.isHandler ? ".hnx" : ""),
                                    location.Location);

                        // Files from the simulator scenario folder are kept in that folder.
                        if (location.Location.StartsWith(SimboxManager.ScenarioFolder))
                        {
                            // Case-sensitive string prefix test against the scenario folder path.
                            location.TargetFolder = SimboxManager.ScenarioFolder;
                            tmpfile = ConversionTask.GetSafeFilename(
                                        location.TargetFolder,
                                        location.RelativeSourcePath.Substring(0, location.RelativeSourcePath.LastIndexOf('.')) + ".tmp.converting." + (this.isTheme ? ".thx" : "") + (this.isScenario ? ".scx" : "") + (this.isHandler ? ".hnx" : ""),
                                        location.Location);
                        }

                    }
                }
                catch { }

                // Target for converter
                string newName = tmpfile.Substring(0, tmpfile.Length - ".scx".Length) + Path.GetExtension(location.RelativeSourcePath);

                // newName above drops the last four characters of tmpfile and appends the source
                // extension, so the copy keeps the marker. With source 'x.scn',
                // 'x.tmp.converting..scx' gives 'x.tmp.converting..scn'. TargetLocation is the
                // converter's temporary output.
                location.TargetLocation = tmpfile;
                // File must not exist somewhere else, because of blueprint-detection.
                while (File.Exists(newName))
                {
                    // Prefixes 'i' until the name is free: 'x.tmp.converting..scn' becomes
                    // 'ix.tmp.converting..scn', then 'iix.tmp.converting..scn'.
                    newName = Path.Combine(Path.GetDirectoryName(newName), "i" + Path.GetFileNameWithoutExtension(newName) + Path.GetExtension(newName));
                }
                // The loop above already ensures newName does not exist, so the overwrite flag
                // does not come into play.
                File.Copy(location.Location, newName, true);

                this.scenarioPath = Path.GetDirectoryName(newName);
                this.scenarioFile = Path.GetFileName(newName);
                // The error log sits beside the copied input as '<copy name>.errlog'.
                this.errorLog = Path.Combine(this.scenarioPath, this.scenarioFile) + ".errlog";
                // Final name with the marker removed: 'x.tmp.converting..scx' becomes 'x.scx', and
                // a numbered 'x.tmp.converting. (1).scx' becomes 'x (1).scx'.
                this.scenarioTarget = tmpfile.Replace(".tmp.converting.", "");
            }
            else if (!this.isSimMomFile)
            {
                // Files in simMomCTGFiles take neither branch, so they get no TargetLocation here
                // and stay flagged as non-misc.
                this.isMiscFile = true;
                location.TargetLocation = ConversionTask.GetSafeFilename(location.TargetFolder, location.RelativeSourcePath, location.Location);
            }
            
        }

        /// <summary>
        /// Reads the file as text and, at each '#PatientType' line, parses the next line after
        /// dropping its first character and trimming. A mapped number returns a product name, while
        /// an unmapped one keeps scanning for later markers. Returns null when nothing maps or on
        /// any exception, such as a marker on the last line, a non-numeric value or an unreadable
        /// file.
        /// </summary>
        private string GetVitalSimProduct(string path)
        {
            try
            {
                string[] lines = System.IO.File.ReadAllLines(path);

                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Contains("#PatientType"))
                    {
                        switch ((VitalSimMode)int.Parse(lines[i + 1].Substring(1).Trim()))
                        {
                            case VitalSimMode.FEMALE:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.FEMALE.ToString();
                            case VitalSimMode.MALE:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MALE.ToString();
                            case VitalSimMode.CHILD:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.CHILD.ToString();
                            case VitalSimMode.INFANT:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.INFANT.ToString();
                            case VitalSimMode.RASIM:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.RASIM.ToString();
                            case VitalSimMode.SIMJUNIOR:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.SIMJUNIOR.ToString();
                            case VitalSimMode.ALSSIM:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ALSSIM.ToString();
                            // The combined mode maps to the ALSSIM product name.
                            case VitalSimMode.SIMJUNIOR_ALSSIM:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.ALSSIM.ToString();
                            case VitalSimMode.MCK_BASIC:
                                return Zalrevel.ManikinCapabilitiesLib.Enumerations.ManikinNameEnum.MCK_BASIC.ToString();
                        }
                    }
                }

                return null;
            }
            catch
            { }

            return null;
        }
        #endregion

        #region UI
        /// <summary>
        /// Also raises StatusImage so the row re-reads its icon when conversion starts or stops.
        /// </summary>
        public bool IsConverting
        {
            set
            {
                this.isConverting = value;

                this.OnPropertyChanged("IsConverting");
                this.OnPropertyChanged("StatusImage");
            }
            get { return this.isConverting; }
        }

        public string DisplayName
        {
            get { return location.Name; }
        }

        /// <summary>
        /// True for even Index, so consecutive tasks alternate between true and false.
        /// </summary>
        public bool AlternatingIndex
        {
            get { return (this.Index%2 ==0); }
        }

        /// <summary>
        /// Static, so every converting task advances one shared frame counter. Each StatusImage
        /// read moves it by one and picks progress0.png to progress8.png by modulo 9.
        /// </summary>
        protected static int animationCounter = 0;

        public BitmapSource StatusImage
        {
            get
            {
                // The converted or error state takes precedence over IsConverting, so a finished
                // task shows its result even if the flag is still set.
                if (location.IsConverted || location.HasError)
                    return GetDoneImage();

                if (this.isConverting)
                {
                    animationCounter++;
                    return this.GetImage("progress" + (animationCounter % 9) + ".png");
                }

                return this.GetEmptyImage();
            }
        }
        #endregion

        #region Helper functions
        protected BitmapSource GetEmptyImage()
        {
            return null;
        }

        protected BitmapSource GetDoneImage()
        {
            if (location.HasError)
                return this.GetImage("convert_fail.png");
            else
                return this.GetImage("convert_ok.png");
        }

        /// <summary>
        /// Looks up 'LegacyContentConverter.Resources.' plus the name in the executing assembly and
        /// converts the image to a frozen WPF bitmap via ToWpfBitmap. A missing resource returns
        /// null without caching, so it is looked up again on the next call.
        /// </summary>
        protected BitmapSource GetImage(string name)
        {
            BitmapSource image = null;
            if (!this.ImageCache.TryGetValue(name, out image))
            {
                // Load new image
                Stream imageStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("LegacyContentConverter.Resources." + name);
                if(imageStream == null)
                    return null;
                image = ((System.Drawing.Bitmap)System.Drawing.Image.FromStream(imageStream)).ToWpfBitmap();
                // Cache it
                this.ImageCache[name] = image;
            }
            return image;
        }
        #endregion

        /// <summary>
        /// Returns a path in folder that either does not exist yet or already holds a copy of
        /// sourceFile with the same length and MD5. A rooted file is first cut to its file name,
        /// and the first case-insensitive match of each renamedFiles key is replaced by its value.
        /// On a clash with different content it tries 'name (1).ext', 'name (2).ext' and so on, and
        /// for a new name it creates the target directory.
        /// </summary>
        public static string GetSafeFilename(string folder, string file, string sourceFile)
        {
            if(Path.IsPathRooted(file))
            {
                file = Path.GetFileName(file);
            }

            // Handle renamed files
            foreach (var replacement in ResourceTree_VM.renamedFiles)
            {
                if (file.ToLower().Contains(replacement.Key.ToLower()))
                {
                    int idx = file.ToLower().IndexOf(replacement.Key.ToLower());
                    // The cut uses the key's length with the index found in lowercase text, so
                    // only the matched span is swapped and the rest keeps its case.
                    file = file.Substring(0,idx) + replacement.Value + file.Substring(idx+replacement.Key.Length);
                }
            }

            // Combine folder + file w/o number before extension
            string targetFile = System.IO.Path.Combine(folder, file);

            int number = 0;

            byte[] md5SourceFile = null;
            byte[] md5TargetFile = null;
            FileInfo sourceFileInfo = null;
            FileInfo targetFileInfo = null;

            // Iterate to find an available filename
            while (File.Exists(targetFile))
            {
                // Get information about source file
                if (sourceFileInfo == null)
                {
                    sourceFileInfo = new FileInfo(sourceFile);
                }
                // Get info about target
                targetFileInfo = new FileInfo(targetFile);

                try
                {
                    // Only compute hashes in case of equal length
                    if (sourceFileInfo.Length == targetFileInfo.Length)
                    {
                        // Lazy-load hash of source only if needed.
                        if (md5SourceFile == null)
                        {
                            // The source hash is computed at most once per call and reused for
                            // every equal-length candidate.
                            using (Stream stream = new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read, 65536))
                            {
                                var md5 = System.Security.Cryptography.MD5.Create();
                                md5SourceFile = md5.ComputeHash(stream);
                                md5.Clear();
                            }
                        }

                        using (Stream stream = new FileStream(targetFile, FileMode.Open, FileAccess.Read, FileShare.Read, 65536))
                        {
                            var md5 = System.Security.Cryptography.MD5.Create();
                            md5TargetFile = md5.ComputeHash(stream);
                            md5.Clear();
                        }

                        // No need to copy if same file exists in target folder already.
                        if (EqualCheckSums(md5SourceFile, md5TargetFile))
                        {
                            return targetFile;
                        }
                    }

                }
                catch { return targetFile; }    // On compare errors, use the existing target filename

                // Try next number to find an avaiable filename
                number++;
                // Numbered names are rebuilt from the original file each time. File 'sub/a.txt' in
                // folder F gives 'F/sub/a (1).txt', then 'F/sub/a (2).txt'.
                targetFile = string.Format("{0} ({1}){2}", System.IO.Path.Combine(folder, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file), System.IO.Path.GetFileNameWithoutExtension(file))), number, System.IO.Path.GetExtension(file));
            }

            // Reached only with a free name. The early returns hand back an existing file, whose
            // folder already exists.
            if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(targetFile)))
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(targetFile));
            
            return targetFile;
        }

        /// <summary>
        /// False if either array is null or their lengths differ. Otherwise it compares byte by
        /// byte and stops at the first mismatch.
        /// </summary>
        protected static bool EqualCheckSums(byte[] sum1, byte[] sum2)
        {
            bool isEqual = false;

            if (sum1 != null && sum2 != null && sum1.Length == sum2.Length)
            {
                isEqual = true;
                for (int i = 0; i < sum1.Length; i++)
                    if (sum1[i] != sum2[i])
                    {
                        isEqual = false;
                        break;
                    }
            }

            return isEqual;
        }

    }
}
