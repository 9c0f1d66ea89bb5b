/*
 * Reads command-line switches for the preset file, output file, temporary result files and window
 * geometry, then loads three pattern XML strings: local presets, factory presets from an embedded
 * resource, and simulation patterns. It shows a CtgWindow modally, bound either to a setup view
 * model or to a preset-management view model. When the view model raises RequestClose, the handler
 * writes back any changed local presets and, in setup mode, the selected baselines and patterns,
 * then closes the window. Passing any extra argument switches to a standalone tool-window mode
 * with its own icon.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ElteNoWPF.Ctg;
using ZalrevelUtil;
using System.IO;
using Zalrevel.ScenarioFileLib;
using SapsCommonResources;
using ElteNoWPF;
using System.Reflection;

namespace CtgEditor
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {

        }

        /// <summary>
        /// All state lives in locals that the RequestClose closures capture, so the closures see
        /// the final parsed paths.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // The culture is set first so that later translated text, such as the setup title,
            // uses it.
            Translator.setCultureInfoFromStartArgs(Environment.GetCommandLineArgs(), "en");

            // If this stays null, ShowWindow leaves the window's own icon unchanged.
            BitmapImage imageSource = null;

            var args = Environment.GetCommandLineArgs();
            var localPresetFile = "";
            var outputFile = "";
            var tmpFile = "";
            var tmpBaselineFile = "";
            var bManagePresetsDirect = false;
            var bUseToolwindow = false;
            var bIsSimdesignerStandalone = false;
            // -1 means "not given": CtgWindow applies only values greater than zero, so the XAML
            // size and position stay in effect.
            int iWidth = -1;
            int iHeight = -1;
            int iLeft = -1;
            int iTop = -1;

            // args[0] is the executable path, and its folder holds the icon images.
            var dir = Path.GetDirectoryName(args[0]);

            // Any extra argument, even an unrecognised one, turns on standalone tool-window mode.
            if (args.Length > 1)
            {
                // The value follows the switch with no separator, e.g. "-iC:\p\x.xml" gives
                // "C:\p\x.xml". -i, -o, -tmp and -bas match in any case, while -MD, -HEIGHT,
                // -WIDTH, -LEFT and -TOP must be upper case.
                foreach (var arg in args)
                {
                    //Input
                    if (arg.ToLowerInvariant().StartsWith("-i"))
                    {
                        localPresetFile = arg.Substring(2);
                        var outputDir = Path.GetDirectoryName(localPresetFile);
                    }
                    //Output
                    if (arg.ToLowerInvariant().StartsWith("-o"))
                    {
                        outputFile = arg.Substring(2);
                        var outputDir = Path.GetDirectoryName(outputFile);
                    }

                    // Four characters are stripped for "-tmp". This file later receives the
                    // selected patterns as XML.
                    if (arg.ToLowerInvariant().StartsWith("-tmp"))
                    {
                        tmpFile = arg.Substring(4);
                    }

                    // This file later receives the selected baseline parameters.
                    if (arg.ToLowerInvariant().StartsWith("-bas"))
                    {
                        tmpBaselineFile = arg.Substring(4);
                    }

                    // Opens the preset manager directly instead of the setup view.
                    if (arg.StartsWith("-MD"))
                    {
                        bManagePresetsDirect = true;
                    }

                    // "-HEIGHT600" gives 600. "-HEIGHTabc" fails to parse, TryParse leaves 0, and
                    // the value is reset to -1.
                    if (arg.StartsWith("-HEIGHT"))
                    {
                        if (!int.TryParse(arg.Substring(7), out iHeight))
                        {
                            iHeight = -1;
                        }
                    }

                    if (arg.StartsWith("-WIDTH"))
                    {
                        if (!int.TryParse(arg.Substring(6), out iWidth))
                        {
                            iWidth = -1;
                        }
                    }
                    
                    if (arg.StartsWith("-LEFT"))
                    {
                        if (!int.TryParse(arg.Substring(5), out iLeft))
                        {
                            iLeft = -1;
                        }
                    }

                    if (arg.StartsWith("-TOP"))
                    {
                        if (!int.TryParse(arg.Substring(4), out iTop))
                        {
                            iTop = -1;
                        }
                    }
                }

                // The absolute path is turned into a file Uri for the standalone icon.
                imageSource = new BitmapImage(new Uri(Path.Combine(dir, "simdesigner.png")));

                bUseToolwindow = true;
                bIsSimdesignerStandalone = true;
            }

            // Without -i, the default CtgPresets.xml in the user Ctg directory is used, and the
            // default icon replaces the standalone one even when other switches were given.
            if (localPresetFile == "")
            {
                imageSource = new BitmapImage(new Uri(Path.Combine(dir, "default.png")));

                localPresetFile = Path.Combine(FolderManager.get().getUserCtgDirectory(), "CtgPresets.xml");
                FolderManager.get().getUserCtgDirectory();
            }

            if (!string.IsNullOrEmpty(localPresetFile))
            {
                var sFactoryPresets = GetFactoryPresets();

                // A missing file becomes an empty serialized CtgPatterns, so the view models
                // always receive XML.
                var _localPatterns = File.Exists(localPresetFile) ? File.ReadAllText(localPresetFile) : new CtgPatterns().ToXml();

                // If the file does not exist yet, its folder falls back to the user Ctg directory.
                var localPatternFolder = File.Exists(localPresetFile) ? Path.GetDirectoryName(localPresetFile) : FolderManager.get().getUserCtgDirectory();

                var _serverPatterns = sFactoryPresets;

                var _simulationPatterns = "";
                // Simulation patterns come only from an existing -o file; otherwise they stay an
                // empty string.
                if (File.Exists(outputFile))
                {
                    _simulationPatterns = File.ReadAllText(outputFile);
                }

                // Geometry is passed as given; CtgWindow ignores the -1 values.
                var window = new CtgWindow(iHeight, iWidth, iLeft, iTop);

                if (!bManagePresetsDirect)
                {
                    //Setup ctg setup
                    var setupVM = Create_SetupVM(
                        bIsSimdesignerStandalone,
                        iWidth, iHeight, iLeft, iTop, _localPatterns, localPatternFolder, _serverPatterns, _simulationPatterns);
                    // Runs when the setup view model asks to close. Result files are touched only
                    // when -tmp was given, and old results are deleted first, so a cancelled
                    // session leaves none behind.
                    setupVM.RequestClose += delegate
                    {
                        if (!string.IsNullOrEmpty(tmpFile))
                        {
                            if (File.Exists(tmpFile))
                            {
                                File.Delete(tmpFile);
                            }

                            if (File.Exists(tmpBaselineFile))
                            {
                                File.Delete(tmpBaselineFile);
                            }

                            if (!setupVM.IsCancelled)
                            {
                                var baseline = setupVM.Live.BaseLines;
                                // Each selected parameter adds "id;value|", e.g. two selections
                                // give "A;1|B;2|", including the trailing bar.
                                var sSelectedBaselines = "";
                                foreach (var baselineParameter in baseline.Parameters)
                                {
                                    if (baselineParameter.IsSelected)
                                    {
                                        var sId = baselineParameter.Id;
                                        var svalue = baselineParameter.ValueString;
                                        sSelectedBaselines += string.Format("{0};{1}|", sId, svalue);
                                    }
                                }
                                // The baseline file is written only when -bas supplied a path.
                                if (!string.IsNullOrEmpty(tmpBaselineFile))
                                {
                                    File.WriteAllText(tmpBaselineFile, sSelectedBaselines);
                                }

                                var selectedPattern = setupVM.SelectedSetup.GetPatterns();
                                // The pattern file is written only if at least one pattern is
                                // selected; otherwise the deleted -tmp file stays absent.
                                if (selectedPattern.Count > 0)
                                {
                                    var tmpPatterns = new CtgPatterns();

                                    foreach (var tmpP in selectedPattern)
                                    {
                                        var tmpPType = new CtgPatternType();
                                        // Each selected pattern is an XML string that is parsed
                                        // back into a CtgPatternType before being collected.
                                        tmpPType.FromXml(tmpP);
                                        tmpPatterns.PatternCol.Add(tmpPType);
                                    }

                                    File.WriteAllText(tmpFile, tmpPatterns.ToXml());
                                }


                                // Local presets are rewritten only when the edited string differs
                                // from what was loaded.
                                if (!setupVM.LocalPatterns.Equals(_localPatterns))
                                {
                                    _localPatterns = setupVM.LocalPatterns;
                                    File.WriteAllText(localPresetFile, _localPatterns);
                                }
                            }
                        }
                        // Closing the window ends the modal ShowDialog loop that ShowWindow
                        // started.
                        window.Close();
                    };
                    // Passing false selects the setup view.
                    ShowWindow(imageSource, bUseToolwindow, bIsSimdesignerStandalone, window, setupVM, false);

                }
                else
                {
                    //Open directly to manage Presets
                    var patternVM = Create_CtgManagePresetVM(
                        bIsSimdesignerStandalone,
                        iWidth, iHeight, iLeft, iTop, _localPatterns, _serverPatterns, _simulationPatterns);

                    patternVM.RequestClose += delegate
                    {                        
                        // Preset-management mode saves only the local presets and writes no
                        // temporary result files.
                        if (!patternVM.LocalPatterns.Equals(_localPatterns))
                        {
                            _localPatterns = patternVM.LocalPatterns;
                            File.WriteAllText(localPresetFile, _localPatterns);
                        }
                        window.Close();
                    };
                    // The default flag value shows the preset-management view.
                    ShowWindow(imageSource, bUseToolwindow, bIsSimdesignerStandalone, window, patternVM);
                }
            }
            else
            {
                Shutdown();
            }
        }

        /// <summary>
        /// The constructor takes position before size (left, top, width, height). The last argument
        /// is fixed to false here.
        /// </summary>
        private static CtgManagePresets_VM Create_CtgManagePresetVM(bool bIsSimdesigner, int _Width, int _Height, int _Left, int _Top, string _localPatterns, string _serverPatterns, string _simulationPatterns)
        {
            var ret = new CtgManagePresets_VM(
                _localPatterns,
                _serverPatterns,
                _simulationPatterns,
                _Left,
                _Top,
                _Width,
                _Height,
                _Width*10,
                (bIsSimdesigner),
                false);
            return ret;
        }

        private CtgSetup_VM Create_SetupVM(bool bIsSimdesigner, int _Width, int _Height, int _Left, int _Top, string _localPatterns, string _localPatternFolder, string _serverPatterns, string _simulationPatterns)
        {
            // The window title is translated after the culture was set at startup.
            var ret = new CtgSetup_VM(Translator.gettextTranslate("Ctg Preset Library", false), bIsSimdesigner);

            SetupVM_Init(ret, _Width, _Height, _Left, _Top, _localPatterns, _localPatternFolder, _serverPatterns, _simulationPatterns);


            return ret;
        }

        /// <summary>
        /// Copies the geometry and all pattern strings onto the view model before the window is
        /// shown.
        /// </summary>
        private void SetupVM_Init(CtgSetup_VM vm, int _Width, int _Height, int _Left, int _Top, string _localPatterns, string _localPatternFolder, string _serverPatterns, string _simulationPatterns)
        {
            vm.ClientHeight = _Height;
            vm.ClientWidth = _Width;
            vm.ClientLeft = _Left;
            vm.ClientTop = _Top;
            vm.LocalPatterns = _localPatterns;
            vm.LocalPatternFolder = _localPatternFolder;
            vm.ServerPatterns = _serverPatterns;
            vm.SimulationPatterns = _simulationPatterns;
        }


        /// <summary>
        /// Applies the icon and style, picks which of the two views is visible, sets the
        /// DataContext, and blocks in ShowDialog until the view model closes the window. The "as"
        /// cast gives null if vm does not match the chosen view.
        /// </summary>
        private static void ShowWindow(ImageSource ApplicationIcon, bool bUseToolwindow, bool bIsSimdesigner, CtgWindow window, object vm, bool ShowManagePresetsDirect = true)
        {
            if (ApplicationIcon != null)
            {
                window.Icon = ApplicationIcon;
            }

            if (bUseToolwindow)
            {
                window.WindowStyle = WindowStyle.ToolWindow;
            }

            // Launches without extra arguments open maximized, while standalone launches keep the
            // given geometry.
            if (!bIsSimdesigner)
            {
                window.WindowState = WindowState.Maximized;
            }

            if(!ShowManagePresetsDirect)
            {
                window.Setup_View.Visibility = System.Windows.Visibility.Visible;
                window.ManagePresets_View.Visibility = System.Windows.Visibility.Collapsed;


                // Only one view is visible at a time, and its bindings resolve against this
                // DataContext.
                window.DataContext = vm as CtgSetup_VM;
                
            }
            else
            {
                window.Setup_View.Visibility = System.Windows.Visibility.Collapsed;
                window.ManagePresets_View.Visibility = System.Windows.Visibility.Visible;


                window.DataContext = vm as CtgManagePresets_VM;
                
            }


            window.ShowDialog();

        }

        /// <summary>
        /// Reads the factory presets embedded in this assembly.
        /// </summary>
        private static string GetFactoryPresets()
        {
            string sFactoryPresets = "";
            var myAssembly = Assembly.GetExecutingAssembly();
            // The manifest name is the default namespace, then the folder, then the file name, so
            // renaming or moving the resource breaks this lookup.
            var resourceName = "CtgEditor.Resources.ZalrevelCtgPresets.xml";
            using (Stream stream = myAssembly.GetManifestResourceStream(resourceName))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    sFactoryPresets = reader.ReadToEnd();
                    reader.Close();
                }
                stream.Close();
            }
            return sFactoryPresets;
        }
    }
}
