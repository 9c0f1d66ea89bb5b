/*
 * Walks the chosen source folders on a background thread and files every path it finds into the
 * shared resource tree. PageSelected clears the previous results and starts the worker, which
 * visits installed, custom and USB sources in that order, skipping any whose SelectedSource is
 * false. Each location is searched depth-first with an explicit stack, and folders and files are
 * deduplicated by their resolved paths across the whole run. OnStop clears a flag under a lock
 * that the loops check; after the walk, stopped or not, the miscellaneous tree is made
 * unselectable and the page advances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Threading;
using System.Windows;
using System.Security.AccessControl;
using System.Windows.Documents;
using Microsoft.Win32.SafeHandles;
using System.IO;

namespace LegacyContentConverter.ViewModel
{
    public class SearchingPage_VM : PageBase
    {
        MainWindow_VM Parent;
        protected Thread WorkerThread;
        public String CurrentPath { get { return _currentPath; } set{ _currentPath = value; OnPropertyChanged("CurrentPath");} }
        protected String _currentPath = "";
        public ObservableCollection<string> SearchedList { get; set; }
        public ICommand StopSearchCommand { get; set; }
        /// <summary>
        /// Resolved paths of every folder and file already seen in this run; all sources share it,
        /// so content reachable from two roots is added once.
        /// </summary>
        protected List<string> SearchedFiles = new List<string>();

        /// <summary>
        /// Guards KeepSearching, which OnStop writes and the worker thread reads.
        /// </summary>
        private object KeepSearchingLock = new object();
        private Boolean KeepSearching = true;

        public SearchingPage_VM(MainWindow_VM aParent)
        {
            Parent = aParent;

            SearchedList = new ObservableCollection<string>();

            // Stop is always enabled.
            StopSearchCommand = new Command(() => true, o => OnStop());
        }

        public override void PageSelected()
        {
            Parent.HeaderText = "";
            StartSearchingForResources();
        }

        protected void StartSearchingForResources()
        {
            // Reset before the thread starts, so a previous stop does not end the new search at
            // once.
            KeepSearching = true;
            SearchedList.Clear();
            SearchedFiles.Clear();
            // The tree's sources are emptied so that entering this page again does not keep files
            // from the previous search.
            Parent.ResourcesToConvert.Clear();
            WorkerThread = new Thread(new ParameterizedThreadStart(StartSearchingForResourcesWorker));
            // The worker gets the source page's DataContext; if that is not a SelectSourcePage_VM
            // the cast gives null, the first loop throws and is caught, and the page advances with
            // nothing found.
            WorkerThread.Start(Parent.SelectSourcePage.DataContext as SelectSourcePage_VM);
        }

        protected void AddSearchListText(String txt)
        {
            // Posted to the UI thread, where the list entry and the displayed path are updated
            // together.
            Application.Current.Dispatcher.BeginInvoke(new Action<string>((String invokeTxt) =>
            {
                SearchedList.Add(invokeTxt);
				CurrentPath = invokeTxt;
            }), txt);
        }

		protected void GotoNextPage()
		{
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                Parent.CurrentPage = Parent.SelectResourcesToConvertPage;
            }));
		}

        protected void OnStop()
        {
            lock (KeepSearchingLock)
            {
                KeepSearching = false;
            }
        }

		protected void StartSearchingForResourcesWorker(object o)
		{
			SelectSourcePage_VM selectSourcePage = o as SelectSourcePage_VM;
			try
			{
                foreach (FileLocation_VM fileLocation in selectSourcePage.InstalledSources)
                {
                    lock (KeepSearchingLock)
                    {
                        // Breaking leaves only this loop; each later loop checks the same flag at
                        // its first item and stops too.
                        if (!KeepSearching)
                            break;
                    }
                    // Only an explicit false skips a source; a null one is still searched.
                    if (fileLocation.SelectedSource == false)
                        continue;

					AddSearchListText(string.Format(LegacyContentConverter.Properties.Resources.Searching_SearchProductFormat, fileLocation.RelativeSourcePath));
					string location = fileLocation.Location;
					// An empty Location means there is no folder to search.
					if (location != "")
						SearchLocation(fileLocation, location);
                }

                foreach (FileLocation_VM fileLocation in selectSourcePage.CustomSources)
                {
                    lock (KeepSearchingLock)
                    {
                        if (!KeepSearching)
                            break;
                    }
                    if (fileLocation.SelectedSource == false)
                        continue;

					AddSearchListText(string.Format(LegacyContentConverter.Properties.Resources.Searching_SearchProductFormat, fileLocation.RelativeSourcePath));
					string location = fileLocation.Location;
					if (location != "")
						SearchLocation(fileLocation, location);
                }

                foreach (FileLocation_VM fileLocation in selectSourcePage.USBSources)
                {
                    lock (KeepSearchingLock)
                    {
                        if (!KeepSearching)
                            break;
                    }
                    if (fileLocation.SelectedSource == false)
                        continue;

					AddSearchListText(string.Format(LegacyContentConverter.Properties.Resources.Searching_SearchProductFormat, fileLocation.RelativeSourcePath));
					string location = fileLocation.Location;
					if (location != "")
						SearchLocation(fileLocation, location);
                }				
			}
			catch
			{
			}
            // An exception escaping a search silently ends the remaining sources; the marking and
            // navigation below run in every case.
            SetIgnored(Parent.MiscResourcesTree);
			GotoNextPage();
		}

        protected void SearchLocation(FileLocation_VM source, string location)
        {
            try
            {
                List<string> paths = new List<string>();
                paths.Add(location);
                
                while(paths.Count > 0)
                {
                    lock (KeepSearchingLock)
                    {
                        if (!KeepSearching)
                            break;
                    }

                    // Last in, first out: the most recently found subfolder is searched next,
                    // which gives a depth-first walk.
                    string path = paths[paths.Count - 1];
                    paths.RemoveAt(paths.Count - 1);
                    CurrentPath = path;
                    // Failures on a folder or a single entry, such as denied access, are swallowed
                    // so that one unreadable item does not stop the walk.
                    try
                    {
                        foreach (var directory in Directory.GetDirectories(path, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            try
                            {
                                string realDirectoryPath = directory;
                                try
                                {
                                    // Folders are deduplicated by their resolved path but
                                    // walked by their own path, so files keep the paths the user
                                    // sees.
                                    realDirectoryPath = Reparse.GetPath(directory);
                                }
                                catch
                                {
                                }
                                // A junction C:\Link pointing at D:\Real and D:\Real itself
                                // resolve to the same path, so whichever is met first is walked
                                // and the other is skipped; if resolving fails, the path itself is
                                // used.
                                if (SearchedFiles.Contains(realDirectoryPath))
                                    continue;
                                bool ignoreDirectory = false;
                                // Folders whose path contains an invalid fragment, such as
                                // \Windows, are neither recorded nor walked.
                                foreach (string invalidFile in ResourceTree_VM.invalidFiles)
                                {
                                    if (directory.IndexOf(invalidFile, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                    {
                                        ignoreDirectory = true;
                                        break;
                                    }
                                }

                                if (ignoreDirectory)
                                {
                                    continue;
                                }
                                // Only folders below the starting location are recorded; the
                                // location itself never is.
                                SearchedFiles.Add(realDirectoryPath);
                                paths.Add(directory);
                            }
                            catch
                            {
                            }
                        }
                        foreach (var file in Directory.GetFiles(path, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            try
                            {
                                string realFilePath = file;
                                try
                                {
                                    realFilePath = Reparse.GetPath(file);
                                }
                                catch
                                {
                                }
                                if (SearchedFiles.Contains(realFilePath))
                                    continue;
                                bool ignore = false;
                                foreach (string invalidFile in ResourceTree_VM.invalidFiles)
                                {
                                    if (file.IndexOf(invalidFile, StringComparison.InvariantCultureIgnoreCase) >= 0)
                                    {
                                        ignore = true;
                                        break;
                                    }
                                }

                                if (ignore)
                                {
                                    continue;
                                }
                                SearchedFiles.Add(realFilePath);
                                // The full path is passed as both file and starting name, and
                                // AddSource may shorten the name.
                                Parent.ResourcesToConvert.AddSource(source, file, file);
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
			}
		}

        /// <summary>
        /// Marks the tree, every descendant and every source in it as unselectable, which also
        /// deselects them without notification; a null tree is ignored.
        /// </summary>
        protected void SetIgnored(ResourceTree_VM tree)
        {
            if (tree == null)
                return;
                
            tree.CanNotBeSelectedMessage = LegacyContentConverter.Properties.Resources.CANNOT_BE_SELECTED_IGNORED_TREE;
            foreach (FileLocation_VM source in tree.Sources)
            {
                source.CanNotBeSelectedMessage = LegacyContentConverter.Properties.Resources.CANNOT_BE_SELECTED_IGNORED;
            }
            foreach (ResourceTree_VM child in tree.Children)
            {
                SetIgnored(child);
            }
        }
     }
}
