/*
 * Sets up the state behind the converter's main window and switches between its pages. The
 * constructor first creates the installation and file location managers. It then builds a root
 * tree of resources to convert, one category tree per resource kind under that root, and
 * per-installation trees under the scenario, handler, vocal sound, radiology and media trees. Only
 * after all trees exist does it create the pages, each given this object, and show the source
 * selection page. Changing CurrentPage tells the old page it was left and the new one it was
 * shown, and clearing it ends the process.
 */
using Zalrevel.ManikinCapabilitiesLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UnifiedTools;

namespace LegacyContentConverter.ViewModel
{
	/// <summary>
	/// A single instance is passed to every page constructor below, so all pages share these trees
	/// and the CurrentPage switch.
	/// </summary>
	public class MainWindow_VM : ViewModelBase
	{
		#region Pages

		/// <summary>
		/// The seven pages are created once in the constructor and kept here. CurrentPage holds
		/// whichever one is shown.
		/// </summary>
		public UserControl SelectSourcePage;
		public UserControl ConvertingPage;
		public UserControl SelectResourcesToConvertPage;
		public UserControl ShowResultsPage;
		public UserControl SearchingPage;
		public UserControl AddCollectorAppPage;
		public UserControl AddCollectorAppResultPage;

		/// <summary>
		/// Resolves the folders that the trees below scan, through its GetPath and
		/// GetManikinTypePath calls.
		/// </summary>
		public FileLocationManager FileManager;

		#endregion

		#region Constructor

		/// <summary>
		/// The order of steps matters. Each tree takes its parent tree as the last argument, so a
		/// parent must be assigned before its children. Pages come after all trees, and the first
		/// page is shown only once every page exists.
		/// </summary>
		public MainWindow_VM()
		{
			#region Create InstallationManager
			// Created first and kept in the public InstallationManager property.
			InstallationManager = new InstallationManager();
            #endregion

		    // The loop below picks one of these group names for each installation. The male group
		    // is the default and is also used for the two extra trees added after the loop.
		    const string maleGroupName = "Male";
            const string femaleGroupName = "Female";
            // The root is the all-users application data folder plus "\Zalrevel Medical\SimSW\",
            // with "en" passed as the language. The true argument and the later GetPath calls
            // depend on this manager, so it must exist before any tree is built.
            FileManager = new FileLocationManager(true, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\Zalrevel Medical\\SimSW\\", "en");

            // Registers a main manikin type and two lists of other types with the manager. The six
            // names in the two lists are the same six passed to CreateDirectories next.
            FileManager.ManikinTypeChanged("SimMan3G",
                new List<string>{"SimBaby", "SimNewB", "NursingBaby"},
                new List<string>{"SimJunior", "MCKid", "NursingKid"});

            // Asks the manager to create folders for the six types named above, with null as the
            // second argument.
            FileManager.CreateDirectories(new List<string>{"SimBaby", "SimNewB", "NursingBaby", "SimJunior","MCKid","NursingKid"}, null);

            #region Create trees
            // The root is built with the parameterless constructor. Every category tree below gets
            // it as its last argument, so it must be assigned first.
            ResourcesToConvert = new ResourceTree_VM();
            // Each category tree gets a display title from the resource strings, an extension
            // filter, the folder returned by GetPath with true, and the root as its parent. Every
            // per-installation tree later hangs off one of these.
            ScenarioResourcesTree = new ResourceTree_VM(Properties.Resources.ScenariosTitle, ResourceTree_VM.ScenarioExtensions, FileManager.GetPath(FileLocationEnum.ScenarioFiles, true), ResourcesToConvert);
            EncryptedScenarioResourcesTree = new ResourceTree_VM(Properties.Resources.EncryptedScenariosTitle, ResourceTree_VM.EncryptedScenarioExtensions, FileManager.GetPath(FileLocationEnum.EncryptedScenarios, true), ResourcesToConvert);
            HandlerResourcesTree = new ResourceTree_VM(Properties.Resources.HandlersTitle, ResourceTree_VM.HandlerExtensions, FileManager.GetPath(FileLocationEnum.HandlerFiles, true), ResourcesToConvert);
			TrendResourcesTree = new ResourceTree_VM(Properties.Resources.TrendsTitle, ResourceTree_VM.TrendExtensions, FileManager.GetPath(FileLocationEnum.TrendFiles, true), ResourcesToConvert);
            VocalSoundsResourcesTree = new ResourceTree_VM(Properties.Resources.VocalSoundsTitle, ResourceTree_VM.vocalSoundsExtensions, FileManager.GetPath(FileLocationEnum.VocalFiles, true), ResourcesToConvert);
            XRaysResourcesTree = new ResourceTree_VM(Properties.Resources.XRaysTitle, ResourceTree_VM.xrayExtensions, FileManager.GetPath(FileLocationEnum.RadiologyFiles, true), ResourcesToConvert);
            MediaResourcesTree = new ResourceTree_VM(Properties.Resources.MediaFilesTitle, ResourceTree_VM.mediaExtensions, FileManager.GetPath(FileLocationEnum.MediaFiles, true), ResourcesToConvert);
            // The themes tree passes the single ".thm" extension as a literal instead of a
            // ResourceTree_VM constant.
            ThemesResourcesTree = new ResourceTree_VM(Properties.Resources.Tree_Themes, ".thm", FileManager.GetPath(FileLocationEnum.ThemeFiles, true), ResourcesToConvert);
            LabResourcesTree = new ResourceTree_VM(Properties.Resources.LabReportsTitle, ResourceTree_VM.labExtensions, FileManager.GetPath(FileLocationEnum.LabFiles, true), ResourcesToConvert);
            ProfilesResourcesTree = new ResourceTree_VM(Properties.Resources.ProfilesTitle, ResourceTree_VM.profilesExtensions, FileManager.GetPath(FileLocationEnum.IAProfiles, true), ResourcesToConvert);
            PatientResourcesTree = new ResourceTree_VM(Properties.Resources.PatientsTitle, ResourceTree_VM.patientExtensions, FileManager.GetPath(FileLocationEnum.Patients, true), ResourcesToConvert);
            // The misc tree passes an empty string as its filter.
            MiscResourcesTree = new ResourceTree_VM(Properties.Resources.MiscTitle, "", FileManager.GetPath(FileLocationEnum.MISC, true), ResourcesToConvert);

            // Each dictionary maps an installation to a child of one category tree, and the keys
            // differ by dictionary. Media gets only the loop's keys, and vocal and radiology get
            // the loop's keys plus one more. Scenarios and handlers get fixed keys, and the last
            // key gets only a scenario tree, whose path is looked up with the manikin type
            // "unknownManikin".
            ManikinScenarioResourcesTree = new Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM>();
            ManikinHandlersResourcesTree = new Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM>();
            ManikinVocalSoundsResourcesTree = new Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM>();
            ManikinRadiologyResourcesTree = new Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM>();
            ManikinMediaResourcesTree = new Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM>();


            // For each legacy product, this builds three child trees, under the vocal, radiology
            // and media category trees. Each is titled with the product's ProductName and filtered
            // by a backslash, the enum name and a backslash; for an enum value X the filter is
            // \X\. The folder lookup passes the enum name and the chosen gender group.
            foreach (InstallationManager.InstallationEnum installationEnum in InstallationManager.Instance.LegacyProducts)
            {
                var genderGroupName = maleGroupName;
                    // Only this one installation switches to the female group. Every other legacy
                    // product uses the male group.
                    if (installationEnum == InstallationManager.InstallationEnum.SimMom) //SimMom uses female sounds
                    {
                        genderGroupName = femaleGroupName;
                  }
                // Assigning through the indexer replaces any tree already stored under the key
                // instead of throwing, as Dictionary.Add would.
                ManikinVocalSoundsResourcesTree[installationEnum] = new ResourceTree_VM(InstallationManager.GetInstallation(installationEnum).ProductName, @"\" + installationEnum + @"\", FileManager.GetPath(FileLocationEnum.VocalFiles, installationEnum.ToString(), genderGroupName, true), VocalSoundsResourcesTree);
                ManikinRadiologyResourcesTree[installationEnum] = new ResourceTree_VM(InstallationManager.GetInstallation(installationEnum).ProductName, @"\" + installationEnum + @"\", FileManager.GetPath(FileLocationEnum.RadiologyFiles, installationEnum.ToString(), genderGroupName, true), XRaysResourcesTree);
                ManikinMediaResourcesTree[installationEnum] = new ResourceTree_VM(InstallationManager.GetInstallation(installationEnum).ProductName, @"\" + installationEnum + @"\", FileManager.GetPath(FileLocationEnum.MediaFiles, installationEnum.ToString(), genderGroupName, true), MediaResourcesTree);
            }

            // After the loop, UnitedStatesManikin_NoUserData gets radiology and vocal trees titled
            // and located by a manikin name. Their filter is an extension list instead of a folder
            // fragment. If LegacyProducts contains this key, the tree the loop made is replaced
            // here.
            ManikinRadiologyResourcesTree[InstallationManager.InstallationEnum.UnitedStatesManikin_NoUserData] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G), ResourceTree_VM.xrayExtensions, FileManager.GetPath(FileLocationEnum.RadiologyFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G), maleGroupName, true), XRaysResourcesTree);
            
            // Same for vocal sounds. No media tree is added for this key, so
            // ManikinMediaResourcesTree holds only the loop's entries.
            ManikinVocalSoundsResourcesTree[InstallationManager.InstallationEnum.UnitedStatesManikin_NoUserData] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G), ResourceTree_VM.vocalSoundsExtensions, FileManager.GetPath(FileLocationEnum.VocalFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G), maleGroupName, true), VocalSoundsResourcesTree);

            //SimBaby manikin
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.SimMan3G_NoGui] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimBaby),   @"\SimBaby\scenarios\,"   + ResourceTree_VM.SimBabyScenarioExtensions,   FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimBaby)),   ScenarioResourcesTree);
            // Scenario and handler filters are one comma-separated string: folder fragments first,
            // then the extension list appended after the last comma. Their folders come from
            // GetManikinTypePath with the manikin name rather than from GetPath. The dictionary
            // key and the manikin name used for the title and path are different enum values here.
            ManikinHandlersResourcesTree[InstallationManager.InstallationEnum.SimMan3G_NoGui] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimBaby),   @"\SimBaby\handlers\,"   + ResourceTree_VM.SimBabyHandlerExtensions,   FileManager.GetManikinTypePath(FileLocationEnum.HandlerFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimBaby)),   HandlerResourcesTree); 

            //AlsManSim manikin 
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.AlsIA] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.ALS),     @"\AlsIA\scenarios\,"    + ResourceTree_VM.ALSScenarioExtensions,      FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.ALS)),     ScenarioResourcesTree);
            // Same scenario and handler pattern, with one folder fragment each, under
            // ScenarioResourcesTree and HandlerResourcesTree.
            ManikinHandlersResourcesTree[InstallationManager.InstallationEnum.AlsIA] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.ALS),     @"\AlsIA\handlers\," + ResourceTree_VM.ALSHandlerExtensions, FileManager.GetManikinTypePath(FileLocationEnum.HandlerFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.ALS)),     HandlerResourcesTree);

            //Simjunior/Simchild manikin
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.SimJunior] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimJunior), @"\SimJunior\scenarios\," + ResourceTree_VM.SimJuniorScenarioExtensions, FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimJunior)), ScenarioResourcesTree);
            // Same pattern again. Each scenario tree sits under ScenarioResourcesTree and each
            // handler tree under HandlerResourcesTree.
            ManikinHandlersResourcesTree[InstallationManager.InstallationEnum.SimJunior] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimJunior), @"\SimJunior\handlers\," + ResourceTree_VM.SimJuniorHandlerExtensions, FileManager.GetManikinTypePath(FileLocationEnum.HandlerFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimJunior)), HandlerResourcesTree);

            //UNITED_STATES_MANIKIN
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.UnitedStatesManikin_NoUserData] = new ResourceTree_VM(string.Format(Properties.Resources.oneOrTwo, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.USA), Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G)), @"\SimMan\scenarios\,\SimMan3G\userdata\scenarios\,\SimMan3G\scenarios\,\SimMan3G\," + ResourceTree_VM.SimManScenarioExtensions, FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G)), ScenarioResourcesTree);
            // The title is the oneOrTwo format string filled with two manikin names. The filter
            // lists four folder fragments instead of one before the extensions, and the folder is
            // looked up by a single manikin name.
            ManikinHandlersResourcesTree[InstallationManager.InstallationEnum.UnitedStatesManikin_NoUserData] = new ResourceTree_VM(string.Format(Properties.Resources.oneOrTwo, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.USA), Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G)), @"\SimMan\handlers\,\SimMan3G\userdata\handlers\,\SimMan3G\handlers\,\SimMan3G\," + ResourceTree_VM.SimManHandlerExtensions, FileManager.GetManikinTypePath(FileLocationEnum.HandlerFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMan3G)), HandlerResourcesTree);

            //SimMom manikin
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.SimMom] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMom), @"\SimMom\scenarios\," + ResourceTree_VM.SimMomScenarioExtensions, FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMom)), ScenarioResourcesTree);
            // Single fragment per tree, as with the earlier pairs.
            ManikinHandlersResourcesTree[InstallationManager.InstallationEnum.SimMom] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMom), @"\SimMom\handlers\," + ResourceTree_VM.SimMomHandlerExtensions, FileManager.GetManikinTypePath(FileLocationEnum.HandlerFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimMom)), HandlerResourcesTree);

            //SimNewB manikin
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.SimNewB] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimNewB), @"\SimNewB\scenarios\," + ResourceTree_VM.SimNewBScenarioExtensions, FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimNewB)), ScenarioResourcesTree);
            // This is the last key to get a handler tree. The key after it gets only a scenario
            // tree, with three folder fragments.
            ManikinHandlersResourcesTree[InstallationManager.InstallationEnum.SimNewB] = new ResourceTree_VM(Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimNewB), @"\SimNewB\handlers\," + ResourceTree_VM.SimNewBHandlerExtensions, FileManager.GetManikinTypePath(FileLocationEnum.HandlerFiles, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.SimNewB)), HandlerResourcesTree);

            //VitalSim/ResusciAnne manikin  
            ManikinScenarioResourcesTree[InstallationManager.InstallationEnum.VitalSim] = new ResourceTree_VM(string.Format(Properties.Resources.oneOrTwo, InstallationManager.GetInstallation(InstallationManager.InstallationEnum.VitalSim).ProductName, Enumerations.ManikinNameEnumToString(Enumerations.ManikinNameEnum.RABLS)), @"\VitalSim\scenarios\,\Resusci Anne\scenarios\,\RABLS\scenarios\," + ResourceTree_VM.VitalSimResusciAnneScenarioExtensions, FileManager.GetManikinTypePath(FileLocationEnum.ScenarioFiles, "unknownManikin"), ScenarioResourcesTree);
            #endregion

            #region Create views
            // Pages are created only after every tree exists, and each one receives this object.
            SelectSourcePage = new Views.SelectSourcePage(this);
            ConvertingPage = new Views.ConvertingPage(this);
            SelectResourcesToConvertPage = new Views.SelectResourcesToConvertPage(this);
            ShowResultsPage = new Views.ShowResultsPage(this);
            SearchingPage = new Views.SearchingPage(this);
            AddCollectorAppPage = new Views.AddCollectorAppPage(this);
            AddCollectorAppResultPage = new Views.AddCollectorAppResultPage(this);
            #endregion
            // Goes through the setter, so PageSelected runs on the first page's DataContext before
            // the window is used.
            CurrentPage = SelectSourcePage;
            // Application.Current.MainWindow must already exist when this view model is built,
            // because its Closing event is subscribed here.
            Application.Current.MainWindow.Closing += new CancelEventHandler(MainWindow_Closing);

		}


		#endregion

		#region Public properties
		protected UserControl _currentPage;
		/// <summary>
		/// The setter calls PageUnselected on the old page, stores the new page, raises the
		/// notification, then calls PageSelected on the new page. Every page assigned here needs a
		/// DataContext that is a PageBase, since the result of the as cast is called directly.
		/// Assigning null skips PageSelected and calls Environment.Exit(0), ending the process with
		/// exit code 0.
		/// </summary>
		public UserControl CurrentPage
		{
			get { return _currentPage; }
			set
			{
				if (_currentPage != null)
				{
					(_currentPage.DataContext as PageBase).PageUnselected();
				}
				_currentPage = value;
				OnPropertyChanged("CurrentPage");
				// The getter now returns the value just stored, so this tests the new page, not
				// the old one.
				if (CurrentPage != null)
				{
					(CurrentPage.DataContext as PageBase).PageSelected();
				}
				else
				{
					// No more pages, exit application
					Environment.Exit(0);
				}
			}
		}

		/// <summary>
		/// Starts as an empty string rather than null.
		/// </summary>
		protected string _headerText = "";
		public string HeaderText {
			get { return _headerText; }
			set {
				_headerText = value;
				OnPropertyChanged("HeaderText");
			}
		}
		public InstallationManager InstallationManager { get; set; }

		/// <summary>
		/// Root of all category trees. Per-installation trees sit one level lower, under a category
		/// tree.
		/// </summary>
		public ResourceTree_VM ResourcesToConvert { get; set; }

		public ResourceTree_VM ScenarioResourcesTree { get; set; }
		public ResourceTree_VM ThemesResourcesTree { get; set; }
		public ResourceTree_VM EncryptedScenarioResourcesTree { get; set; }

		public ResourceTree_VM HandlerResourcesTree { get; set; }
		public ResourceTree_VM TrendResourcesTree { get; set; }
		public ResourceTree_VM VocalSoundsResourcesTree { get; set; }
		public ResourceTree_VM XRaysResourcesTree { get; set; }
		public ResourceTree_VM MediaResourcesTree { get; set; }
		public ResourceTree_VM LabResourcesTree { get; set; }
		public ResourceTree_VM ProfilesResourcesTree { get; set; }
		public ResourceTree_VM PatientResourcesTree { get; set; }
        public ResourceTree_VM CTGResourcesTree { get; set; }
		public ResourceTree_VM MiscResourcesTree { get; set; }

		/// <summary>
		/// Filled only in the constructor, keyed by installation.
		/// </summary>
		public Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM> ManikinScenarioResourcesTree { get; set; }
		public Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM> ManikinHandlersResourcesTree { get; set; }
		public Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM> ManikinVocalSoundsResourcesTree { get; set; }
		public Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM> ManikinRadiologyResourcesTree { get; set; }
        public Dictionary<InstallationManager.InstallationEnum, ResourceTree_VM> ManikinMediaResourcesTree { get; set; }

		/// <summary>
		/// Each read opens the embedded resource again and builds a new image; nothing is cached.
		/// </summary>
		public virtual ImageSource ZalrevelLogo
		{
			get
			{
				// Manifest resource names are namespace-qualified, with dots in place of folder
				// separators.
				Stream logoStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LegacyContentConverter.Resources.zalrevel.png");
				// Returns null when the assembly lacks the resource, so a bound image shows
				// nothing instead of throwing.
				if (logoStream == null)
				{
					return null;
				}
				// Loads a System.Drawing bitmap from the stream and converts it to a WPF
				// ImageSource through BitmapConversion.
				return BitmapConversion.ToWpfBitmap((System.Drawing.Bitmap)System.Drawing.Image.FromStream(logoStream));
			}
		}

		/// <summary>
		/// Same pattern as the logo property above, for a second embedded image.
		/// </summary>
		public virtual ImageSource ZalrevelTagLine
		{
			get
			{
				Stream tagLineStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("LegacyContentConverter.Resources.Image_LearningTechnologyByZalrevel.png");
				if (tagLineStream == null)
				{
					return null;
				}
				return BitmapConversion.ToWpfBitmap((System.Drawing.Bitmap)System.Drawing.Image.FromStream(tagLineStream));
			}
		}

		/// <summary>
		/// Computed on each read from the main window's current ActualHeight. Below 200 it is
		/// Hidden, which keeps the layout space, so 180 gives Hidden and 200 gives Visible.
		/// </summary>
		public virtual Visibility TagLineVisibility
		{
			get
			{
				if (Application.Current.MainWindow.ActualHeight < 200d)
				{
					return Visibility.Hidden;
				}
				return Visibility.Visible;
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Only forwards to OnClosing on the converting page's view model. It never sets e.Cancel,
		/// so the close goes ahead.
		/// </summary>
		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			// The cast requires ConvertingPage's DataContext to be a ConvertingPage_VM.
			if (ConvertingPage != null)
			{
				(ConvertingPage.DataContext as ConvertingPage_VM).OnClosing();
			}
		}
		#endregion
	}
}
