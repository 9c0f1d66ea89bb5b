/*
 * Lets the user choose which folders to convert content from, and keeps three lists for the view:
 * installed locations found when the page is built, custom folders the user types or browses to,
 * and "Content" folders on removable drives. The constructor fills the installed list from fixed
 * paths and from SimStore folders found through a FileLocationManager. It then scans the drives
 * once and builds the commands. While the page is shown, a two-second timer rescans the drives on
 * the UI dispatcher, and moving on to the next page stops the timer. After list changes and on
 * every poll a fresh NextCommand is built, so the view asks CanNext again, which needs at least
 * one selected entry in any list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace LegacyContentConverter.ViewModel
{
    public class SelectSourcePage_VM : PageBase
    {

        // dtto Constructor
        public SelectSourcePage_VM(MainWindow_VM aParent)
        {
            // Parent has to be set before anything else because the page-switching commands and
            // PageSelected read it.
            Parent = aParent;

            // Initialize sub-ViewModel objects.
            InstalledSources = new ObservableCollection<FileLocation_VM>();
            CustomSources = new ObservableCollection<FileLocation_VM>();
            USBSources = new ObservableCollection<FileLocation_VM>();

            // Subscribed before the installed list is filled, so each Add below already runs
            // UpdateNext and builds a NextCommand before the constructor assigns its own at the
            // end.
            InstalledSources.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(InstalledSources_CollectionChanged);
            // Maps a display name (a resource string) to a folder path. If two resource strings
            // had the same text, the later entry would overwrite the earlier one.
            Dictionary<string, string> known_locations = new Dictionary<string, string>();

            known_locations[LegacyContentConverter.Properties.Resources.LegacyContentLocationNameNonXP] = Environment.ExpandEnvironmentVariables("%PUBLIC%") + @"\Documents\Zalrevel Medical";
            known_locations[LegacyContentConverter.Properties.Resources.LegacyContentLocationNameXP] = Environment.ExpandEnvironmentVariables("%SystemDrive%") + @"\Documents and settings\All users\Documents\Zalrevel Medical";
            known_locations[LegacyContentConverter.Properties.Resources.Content3GLocationNameNonXP] = Environment.ExpandEnvironmentVariables("%userprofile%") + @"\Documents\SimMan3G";
            // The Personal special folder can resolve to the same Documents folder as the previous
            // entry. In that case the duplicate check below keeps only the first one.
            known_locations[LegacyContentConverter.Properties.Resources.Content3GLocationName3] = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\SimMan3G";
            known_locations[LegacyContentConverter.Properties.Resources.Content3GLocationNameXP] = Environment.ExpandEnvironmentVariables("%userprofile%") + @"\My Documents\SimMan3G";
            known_locations[LegacyContentConverter.Properties.Resources.ContentResusciName] = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\ResusciAnneWirelessSkillReporter";

            // Used here only to resolve the scenario and HTTP base paths that may hold SimStore
            // folders.
            UnifiedTools.FileLocationManager locs = new UnifiedTools.FileLocationManager(true, Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Zalrevel Medical\SimSW\", "en");

            // Tracks the paths already added, so two names that point at one existing folder give
            // a single entry. The comparison is ordinal, so paths that differ only in letter case
            // both get added.
            List<string> FilesAdded = new List<string>();
            foreach (KeyValuePair<string, string> o in known_locations)
            {
                // Locations that don't exist are skipped without notice, so on a machine with none
                // of them the installed list stays empty.
                if (System.IO.Directory.Exists(o.Value)
                    && !FilesAdded.Contains(o.Value))
                {
                    InstalledSources.Add(new FileLocation_VM(o.Key, "", o.Value, FileLocation_VM.TargetFolderMethodEnum.Normal));
                    FilesAdded.Add(o.Value);
                }
            }

            // SimStore folders are added with UseSourceFolder instead of Normal and are not
            // checked against FilesAdded. If both the scenario and HTTP variants exist, two
            // entries with the same display name appear.
            if (System.IO.Directory.Exists(System.IO.Path.Combine(locs.GetPathWithoutCategory(UnifiedTools.FileLocationEnum.ScenarioPath, true, true), "SimStore scenarios")))
            {
                InstalledSources.Add(new FileLocation_VM(LegacyContentConverter.Properties.Resources.SimStoreContentLocation, "", System.IO.Path.Combine(locs.GetPathWithoutCategory(UnifiedTools.FileLocationEnum.ScenarioPath, true, true), "SimStore scenarios"), FileLocation_VM.TargetFolderMethodEnum.UseSourceFolder));
            }
            if (System.IO.Directory.Exists(System.IO.Path.Combine(locs.GetPathWithoutCategory(UnifiedTools.FileLocationEnum.HttpPath, true, true), "SimStore scenarios")))
            {
                InstalledSources.Add(new FileLocation_VM(LegacyContentConverter.Properties.Resources.SimStoreContentLocation, "", System.IO.Path.Combine(locs.GetPathWithoutCategory(UnifiedTools.FileLocationEnum.HttpPath, true, true), "SimStore scenarios"), FileLocation_VM.TargetFolderMethodEnum.UseSourceFolder));
            }

            // The initial scan shows sticks that are already plugged in before PageSelected starts
            // the poll timer.
            UpdateDrives();
            OnPropertyChanged("InstalledSources");

            // Each command pairs a CanExecute check with its action. NextCommand is later rebuilt
            // by UpdateNext, but the other commands stay fixed.
            BrowseForCustomLocation = new Command(
                new Command.CanExecuteDelegate(CanBrowseForCustomLocation),
                new Action<object>(OnBrowseForCustomLocation));
            AddCustomLocation = new Command(
                new Command.CanExecuteDelegate(CanAddCustomLocationFunction),
                new Action<object>(OnAddCustomLocation));
            BrowseCustomLocation = new Command(
                new Command.CanExecuteDelegate(CanBrowseCustomLocation),
                new Action<object>(OnBrowseCustomLocation));
            AddCollectorAppCommand = new Command(
                new Command.CanExecuteDelegate(CanAddCollectorApp),
                new Action<object>(OnAddCollectorApp));
            NextCommand = new Command(
                new Command.CanExecuteDelegate(CanNext),
                new Action<object>(OnNextCommand));
        }

        /// <summary>
        /// Any add or remove in the installed list rebuilds NextCommand so Next is enabled again or
        /// disabled as needed.
        /// </summary>
        void InstalledSources_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateNext();
        }


        /// <summary>
        /// Finalizer stops the poll timer in case the page was never left through Next.
        /// </summary>
        ~SelectSourcePage_VM()
        {
            StopTimer();
        }

        #region Public Members

        public ObservableCollection<FileLocation_VM> InstalledSources { get; set; }

        /// <summary>
        /// InstalledSourcesVisibility and NoInstalledSourcesVisibility are complements: with Count
        /// 0 the list is Collapsed and the "none found" content is Visible, and the reverse
        /// otherwise.
        /// </summary>
        public Visibility InstalledSourcesVisibility
        {
            get
            {
                return InstalledSources.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Visibility NoInstalledSourcesVisibility
        {
            get
            {
                return InstalledSources.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public ObservableCollection<FileLocation_VM> CustomSources { get; set; }

        public Visibility CustomSourcesVisibility
        {
            get
            {
                return CustomSources.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public ObservableCollection<FileLocation_VM> USBSources { get; set; }

        public Visibility USBSourcesVisibility
        {
            get
            {
                return USBSources.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        public Command BrowseForCustomLocation { get; set; }
        public Command AddCustomLocation { get; set; }
        public Command BrowseCustomLocation { get; set; }
        public Command AddCollectorAppCommand { get; set; }
        public Command NextCommand { get; set; }

        /// <summary>
        /// Besides itself, the setter raises CanAddCustomLocation and re-queries AddCustomLocation,
        /// so the Add button enables once the typed text names an existing folder.
        /// </summary>
        public string CustomLocationEdit
        {
            get
            {
                return _customLocationEdit;
            }
            set
            {
                _customLocationEdit = value;
                OnPropertyChanged("CustomLocationEdit");
                OnPropertyChanged("CanAddCustomLocation");
                AddCustomLocation.OnCanExecuteChanged();
            }
        }

        public string CustomLocationEditHelpText
        {
            get
            {
                return Properties.Resources.CustomLocationEditDefaultText;
            }
        }

        #endregion

        #region protected members
            /// <summary>
            /// Holds the entries created by drive scans. Each poll matches found folders against
            /// it, so entries that are still present, and their selection, are reused instead of
            /// recreated.
            /// </summary>
            protected List<FileLocation_VM> USBDrives = new List<FileLocation_VM>();
            protected string _customLocationEdit = "";
            /// <summary>
            /// Null whenever the page is not polling.
            /// </summary>
            private System.Timers.Timer PollTimer;
            private MainWindow_VM Parent;
        #endregion

        /// <summary>
        /// Bindable form of CanAddCustomLocationFunction, with the same test. Null text gives
        /// false, and Directory.Exists returns false for "" and for missing folders.
        /// </summary>
        public bool CanAddCustomLocation
        {
            get
            {
                return (CustomLocationEdit != null) && System.IO.Directory.Exists(CustomLocationEdit);
            }
        }

        /// <summary>
        /// CanExecute for AddCustomLocation.
        /// </summary>
        public bool CanAddCustomLocationFunction()
        {
            return (CustomLocationEdit != null) && System.IO.Directory.Exists(CustomLocationEdit);
        }


        /// <summary>
        /// The entry starts with the Personal folder and is then overwritten with the typed path.
        /// Both Location and RelativeSourcePath hold that full path.
        /// </summary>
        public void OnAddCustomLocation(object o)
        {
            FileLocation_VM x = new FileLocation_VM("", "", Environment.GetFolderPath(Environment.SpecialFolder.Personal), FileLocation_VM.TargetFolderMethodEnum.Normal);
            x.Location = CustomLocationEdit;
            x.RelativeSourcePath = CustomLocationEdit;
            // Clearing the box through the setter disables AddCustomLocation again until a new
            // path is typed.
            CustomLocationEdit = "";
            CustomSources.Add(x);
            OnPropertyChanged("CustomSourcesVisibility");
            UpdateNext();
        }

        public bool CanBrowseForCustomLocation()
        {
            return true;
        }

        /// <summary>
        /// Adds a placeholder entry first and then opens the browse dialog for it. If the user
        /// cancels and the placeholder has no usable path, OnBrowseCustomLocation removes it again.
        /// </summary>
        public void OnBrowseForCustomLocation(object o)
        {
            FileLocation_VM x = new FileLocation_VM("", "", Environment.GetFolderPath(Environment.SpecialFolder.Personal), FileLocation_VM.TargetFolderMethodEnum.Normal);
            CustomSources.Add(x);
            OnBrowseCustomLocation(x);
            OnPropertyChanged("CustomSourcesVisibility");
            UpdateNext();
        }

        public bool CanBrowseCustomLocation()
        {
            return true;
        }

        /// <summary>
        /// Expects the command parameter to be a FileLocation_VM. Any other value makes fv null and
        /// the next line throws.
        /// </summary>
        public void OnBrowseCustomLocation(object o)
        {
            FileLocation_VM fv = o as FileLocation_VM;

            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = fv.Location;
            dlg.Description = Properties.Resources.BrowseCustomLocation_Description;
            // OK sets both path fields to the chosen folder. Cancel leaves a valid entry
            // untouched, but removes an entry whose RelativeSourcePath is empty or no longer
            // exists, such as a fresh placeholder.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                fv.Location = dlg.SelectedPath;
                fv.RelativeSourcePath = dlg.SelectedPath;
            }
            else if (fv.RelativeSourcePath == "" || !System.IO.Directory.Exists(fv.RelativeSourcePath))
                CustomSources.Remove(fv);
            // Signals a CustomSources change; OnBrowseForCustomLocation also raises
            // CustomSourcesVisibility after this returns.
            OnPropertyChanged("CustomSources");
            UpdateNext();
        }

        public bool CanAddCollectorApp()
        {
            return true;
        }

        public void OnAddCollectorApp(object o)
        {
            // Switches pages without stopping the poll timer, unlike OnNextCommand.
            Parent.CurrentPage = Parent.AddCollectorAppPage;
        }

        /// <summary>
        /// Checks installed, then custom, then USB entries and returns true at the first selected
        /// one. Empty lists or no selection give false.
        /// </summary>
        public bool CanNext()
        {

            foreach (FileLocation_VM fi in InstalledSources)
            {
                if (fi.SelectedSource == true)
                    return true;
            }

            foreach (FileLocation_VM fi in CustomSources)
            {
                if (fi.SelectedSource == true)
                    return true;
            }

            foreach (FileLocation_VM fi in USBSources)
            {
                if (fi.SelectedSource == true)
                    return true;
            }

            return false;
        }

        public void OnNextCommand(object o)
        {
            // Guards against running when the command is invoked while Next should be disabled.
            if (!CanNext()) return;

            Parent.CurrentPage = Parent.SearchingPage;
            // Polling stops here so the USB list no longer changes once the search page is shown.
            StopTimer();
        }


        #region public functions

        /// <summary>
        /// Runs each time the page is shown: sets the header and starts drive polling.
        /// </summary>
        public override void PageSelected()
        {
            Parent.HeaderText = Properties.Resources.Header_SelectSource;
            StartTimer();
        }

        #endregion


        #region Protected methods

        protected void StartTimer()
        {
            // Fires every 2000 ms; AutoReset is true by default, so it repeats until stopped.
            PollTimer = new System.Timers.Timer(2000);
            PollTimer.Elapsed += new System.Timers.ElapsedEventHandler(PollTimer_Elapsed);
            PollTimer.Start();
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread. The rescan is queued on the WPF dispatcher because
        /// it changes ObservableCollections bound to the view.
        /// </summary>
        void PollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(
                 new Action(() => { UpdateDrives(); }),
                 new object[] { });
        }

        /// <summary>
        /// Does nothing when no timer exists, so a call from the finalizer after Next has already
        /// stopped polling has no effect.
        /// </summary>
        protected void StopTimer()
        {
            if (PollTimer != null)
            {
                PollTimer.Stop();
                PollTimer = null;
            }
        }

        /// <summary>
        /// Builds a new command instead of raising CanExecuteChanged. Together with the property
        /// change this makes the bound Next button query CanNext again.
        /// </summary>
        protected void UpdateNext()
        {
            NextCommand = new Command(
                new Command.CanExecuteDelegate(CanNext),
                new Action<object>(OnNextCommand));
            OnPropertyChanged("NextCommand");
        }


        /// <summary>
        /// Syncs USBSources with the "Content*" folders under ZalrevelContentCollector\Content on
        /// ready removable drives, keeping existing entries (and their selection) and dropping
        /// those no longer present.
        /// </summary>
        protected void UpdateDrives()
        {
            // Collects every entry present in this scan, whether reused or newly created. Anything
            // in USBDrives that is not in Found is removed afterwards.
            List<FileLocation_VM> Found = new List<FileLocation_VM>();

            // Search for USB sticks...
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // Only drives that are ready, removable and contain
                // ZalrevelContentCollector\Content are searched. Fixed, network and media-less
                // drives are ignored.
                if (drive.IsReady && drive.DriveType == DriveType.Removable && System.IO.Directory.Exists(System.IO.Path.Combine(drive.RootDirectory.FullName, "ZalrevelContentCollector\\Content")))
                {
                    foreach (string o in System.IO.Directory.GetDirectories(System.IO.Path.Combine(drive.RootDirectory.FullName, "ZalrevelContentCollector\\Content")))
                    {
                        // The prefix check is case-sensitive: "Content1" is listed but "content1"
                        // is not.
                        if (System.IO.Path.GetFileName(o).StartsWith("Content"))
                        {

                            bool Found2 = false;
                            foreach (FileLocation_VM fold in USBDrives)
                            {
                                // Matching uses the full path. If the same stick comes back under
                                // another drive letter, it gets a new entry and its old entry,
                                // with its selection, is dropped.
                                if (fold.Location == o)
                                {
                                    Found2 = true;
                                    Found.Add(fold);
                                    break;
                                }
                            }
                            if (!Found2)
                            {
                                // The folder's full path serves as both the display name and the
                                // location.
                                FileLocation_VM fvm = new FileLocation_VM(o, "", o, FileLocation_VM.TargetFolderMethodEnum.Normal);
                                USBSources.Add(fvm);
                                Found.Add(fvm);
                                USBDrives.Add(fvm);
                            }
                        }
                    }
                }
            }

            // Removals are gathered first because removing from USBDrives while enumerating it
            // would throw.
            List<FileLocation_VM> RemoveList = new List<FileLocation_VM>();
            // remove non-present usb drives
            foreach (FileLocation_VM fold in USBDrives)
            {
                if (!Found.Contains(fold))
                {
                    RemoveList.Add(fold);
                }
            }
            foreach (FileLocation_VM fold in RemoveList)
            {
                USBDrives.Remove(fold);
                USBSources.Remove(fold);
            }

            // Runs on every poll, so NextCommand is rebuilt every two seconds while the page is
            // shown.
            UpdateNext();
            OnPropertyChanged("USBSourcesVisibility");
        }

        #endregion
    }

}
