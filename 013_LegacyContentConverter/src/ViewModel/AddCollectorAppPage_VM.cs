/*
 * Lets the user copy the ZalrevelContentCollector folder onto removable drives and then moves on
 * to another page. Removable drives that are ready are listed in AvailableDrives. The list is
 * filled when the page is selected and refreshed every two seconds until the page is left or Next
 * is pressed. Ticking a DriveItem recounts the selection, and that count decides what
 * DoNextCommand does. With no drive ticked, Next goes back to the source page. Otherwise the
 * folder, which is resolved against the current directory, is copied recursively to each ticked
 * drive, and Next then opens the result page.
 */
using System;
using System.IO;
using System.Collections.ObjectModel;
using System.Timers;
using System.Collections.Generic;
using System.Windows;

namespace LegacyContentConverter.ViewModel
{
    public class AddCollectorAppPage_VM : PageBase
    {
        /// <summary>
        /// Each entry is one removable drive. It keeps its checkbox state across refreshes because
        /// UpdateDrives reuses the same object while the drive's root path stays present.
        /// </summary>
        public class DriveItem
        {
            protected bool _isSelected;
            protected AddCollectorAppPage_VM Parent;

            public string Name { get; set; }
            public string VolumePath { get; set; }
            /// <summary>
            /// Setting this also makes the owning page recount every selection, so NoDrivesSelected
            /// and DrivesSelected follow each checkbox change.
            /// </summary>
            public bool IsSelected 
            { 
                get 
                { 
                    return _isSelected;
                } 
                set
                {
                    _isSelected = value;
                    Parent.UpdateSelected();
                }
            }

            public DriveItem() { }

            public DriveItem(AddCollectorAppPage_VM aParent, string aName, string aPath)
            {
                Parent = aParent;
                Name = aName;

                // A drive with an empty volume label is shown under a resource string instead of a
                // blank name.
                if (Name == "") Name = LegacyContentConverter.Properties.Resources.EmptyNamedUSBDeviceName;

                VolumePath = aPath;
            }
        }

        public ObservableCollection<DriveItem> AvailableDrives { get; set; }
        public Command NextCommand { get; set; }

        /// <summary>
        /// The setter raises a change for DrivesAreAvailable as well, because that property has no
        /// field of its own and only inverts this one.
        /// </summary>
        public bool NoDrivesAvailable 
        {
            get
            {
                return _noDrivesAvailable;
            }
            set
            {
                _noDrivesAvailable = value;
                OnPropertyChanged("NoDrivesAvailable");
                OnPropertyChanged("DrivesAreAvailable");
            }
        }

        public bool DrivesAreAvailable
        {
            get
            {
                return !_noDrivesAvailable;
            }
        }

        /// <summary>
        /// Paired with DrivesSelected the same way. It starts true, so the page treats nothing as
        /// selected until a checkbox is ticked.
        /// </summary>
        public bool NoDrivesSelected
        {
            get
            {
                return _noDrivesSelected;
            }
            set
            {
                _noDrivesSelected = value;
                OnPropertyChanged("NoDrivesSelected");
                OnPropertyChanged("DrivesSelected");
            }
        }

        public bool DrivesSelected
        {
            get
            {
                return !_noDrivesSelected;
            }
        }

        private MainWindow_VM Parent;

        /// <summary>
        /// This is a System.Timers.Timer, so Elapsed runs on a thread-pool thread rather than the
        /// UI thread.
        /// </summary>
        private Timer PollTimer;

        protected bool _noDrivesAvailable = true;
        protected bool _drivesAreAvailable = true;

        protected bool _noDrivesSelected = true;

        public AddCollectorAppPage_VM(MainWindow_VM aParent)
        {
            Parent = aParent;

            AvailableDrives = new ObservableCollection<DriveItem>();

            NextCommand = new Command(CanNextCommand, DoNextCommand);
        }

        /// <summary>
        /// If the page is collected while still polling, the finalizer stops the timer.
        /// </summary>
        ~AddCollectorAppPage_VM()
        {
            StopTimer();
        }

        /// <summary>
        /// Next is always enabled. The no-selection case is handled inside DoNextCommand.
        /// </summary>
        public bool CanNextCommand()
        {
            return true;
        }

        public void DoNextCommand(object o)
        {
            // Polling stops before the copy so that no drive refresh is queued while the list is
            // being walked.
            StopTimer();

            if (NoDrivesSelected)
            {
                Parent.CurrentPage = Parent.SelectSourcePage;
            }
            else
            {
                try
                {
                    foreach (DriveItem d in AvailableDrives)
                    {
                        if (d.IsSelected)
                        {
                            DirectoryInfo di = new DirectoryInfo("ZalrevelContentCollector");
                            CopyDir(di, Path.Combine(d.VolumePath, "ZalrevelContentCollector"));
                        }
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(ex.Message);
                    StartTimer();
                    return;
                }

                Parent.CurrentPage = Parent.AddCollectorAppResultPage;
            }
        }

        /// <summary>
        /// Copies depth-first and overwrites existing files, creating each target directory first.
        /// For example, source files a.txt and sub\b.txt become target\a.txt and target\sub\b.txt.
        /// An empty source still creates the target directory.
        /// </summary>
        protected void CopyDir(DirectoryInfo source, string targetPath)
        {
            if (!Directory.Exists(targetPath)) Directory.CreateDirectory(targetPath);

            foreach (FileInfo f in source.GetFiles())
            {
                f.CopyTo(Path.Combine(targetPath, f.Name), true);
            }

            foreach (DirectoryInfo d in source.GetDirectories())
            {
                CopyDir(d, Path.Combine(targetPath, d.Name));
            }
        }

        /// <summary>
        /// The drive list is filled at once, so the page does not wait two seconds for the first
        /// timer tick.
        /// </summary>
        public override void PageSelected()
        {
            base.PageSelected();

            Parent.HeaderText = LegacyContentConverter.Properties.Resources.Header_AddCollectorApp;

            UpdateDrives();

            StartTimer();
        }

        public override void PageUnselected()
        {
            base.PageUnselected();

            StopTimer();
        }

        protected void StartTimer()
        {
            PollTimer = new Timer(2000);
            PollTimer.Elapsed += new ElapsedEventHandler(PollTimer_Elapsed);
            PollTimer.Start();
        }

        /// <summary>
        /// AvailableDrives is a bound ObservableCollection, so the refresh is queued onto the UI
        /// dispatcher instead of running on the timer thread.
        /// </summary>
        void PollTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    UpdateDrives();
                }));
        }

        /// <summary>
        /// The field is cleared after stopping, so a second call does nothing.
        /// </summary>
        protected void StopTimer()
        {
            if (PollTimer != null)
            {
                PollTimer.Stop();
                PollTimer = null;
            }
        }

        protected void UpdateSelected()
        {
            int aNumberOfChoices = 0;

            foreach (DriveItem d in AvailableDrives)
            {
                if (d.IsSelected) ++aNumberOfChoices;
            }

            NoDrivesSelected = (aNumberOfChoices == 0);
        }

        /// <summary>
        /// Merges the current drives into the list by root path. For example, if the list holds E:\
        /// and F:\ and only F:\ and G:\ are now ready and removable, F:\ keeps its existing item,
        /// G:\ is added and E:\ is removed.
        /// </summary>
        protected void UpdateDrives()
        {
            List<DriveItem> foundDrives = new List<DriveItem>();

            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.IsReady && d.DriveType == DriveType.Removable)
                {
                    bool existsInList = false;

                    foreach (DriveItem e in AvailableDrives)
                    {
                        if (e.VolumePath == d.RootDirectory.FullName)
                        {
                            existsInList = true;
                            foundDrives.Add(e);
                            break;
                        }
                    }

                    if (!existsInList)
                    {
                        var newDriveItem = new DriveItem(this, d.VolumeLabel, d.RootDirectory.FullName);
                        AvailableDrives.Add(newDriveItem);
                        foundDrives.Add(newDriveItem);
                    }
                }
            }

            // Removals are gathered first and applied afterwards, because an ObservableCollection
            // cannot be changed while it is being enumerated.
            List<DriveItem> removeItems = new List<DriveItem>();

            foreach (DriveItem d in AvailableDrives)
            {
                if (!foundDrives.Contains(d)) removeItems.Add(d);
            }

            foreach (DriveItem d in removeItems)
            {
                AvailableDrives.Remove(d);
            }

            NoDrivesAvailable = (AvailableDrives.Count == 0);
        }
    }
}
