/*
 * Runs the conversion page's work. When the page is selected, a background thread walks the
 * selected resource tree and sorts each selected source into one of three queues. It then
 * processes the queues in a fixed order: batch conversion, editor conversion, then plain copy.
 * Batch conversion starts an external launcher and polls the target files, while two named-pipe
 * servers feed status lines from the external tool into fields that the poll loop displays. Every
 * finished task goes into tasksDone under a lock on ConversionTasks, and UpdateProgress derives
 * the percentage from that list on the UI dispatcher. When all queues are drained, the page
 * switches to the results page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Pipes;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using UnifiedTools;

namespace LegacyContentConverter.ViewModel
{
    public class ConvertingPage_VM : PageBase
    {
        // current path to read
        protected string _currentPath = "";
        protected int _totalPercentageDone = 0;
        /// <summary>
        /// Background thread running StartConvertingWorker; OnClosing checks whether it is still
        /// alive to decide whether to kill external processes by name.
        /// </summary>
        protected Thread WorkerThread = null;

        protected string scenarioConverterApp;
        protected string handlerConverterApp;
        protected string simdesignerConverterAppPath;
        /// <summary>
        /// Assigned on every editor run and never cleared, so OnClosing can try to kill whichever
        /// editor process was started last; a kill on an exited process throws and is swallowed
        /// there.
        /// </summary>
        protected Process scenarioHandlerProcess = null;
        protected Process simdesignerProcess = null;

        /// <summary>
        /// Combined list of all tasks for the page. The same instance is also the lock object that
        /// guards tasksDone, for both the worker thread and the dispatcher.
        /// </summary>
        private ObservableCollection<ConversionTask> _conversionTasks = new ObservableCollection<ConversionTask>();
        private ConversionTask _currentTask = null;

        /// <summary>
        /// Owning window view model; it supplies the resource tree, the file manager, the header
        /// text and the page switch.
        /// </summary>
        private MainWindow_VM Parent;

        /// <summary>
        /// Simdesigner converter vars
        /// </summary>
        protected NamedPipeServerStream simDesignerStatusPipe;
        /// <summary>
        /// Pending connection wait on the scenario status pipe; disposeSimDesignerStatusUpdate uses
        /// its IsCompleted to tell whether a client ever connected.
        /// </summary>
        protected IAsyncResult simDesignerAsyncResult;
        /// <summary>
        /// Latest line read from the scenario status pipe. It is written by the pipe callback
        /// thread, read by the poll loop, and is null until a line arrives.
        /// </summary>
        protected string simDesignerStatus;

        /// <summary>
        /// Handler-status counterparts of the three scenario pipe fields above, used the same way
        /// by their own reader and by disposal.
        /// </summary>
        protected NamedPipeServerStream simDesignerHandlerStatusPipe;
        protected IAsyncResult simDesignerHandlerAsyncResult;
        protected string simDesignerHandlerStatus;

        /// <summary>
        /// Stop flags checked by the pipe reader loops. Disposal sets a flag to end its loop and
        /// then clears it again, so the next session starts running.
        /// </summary>
        private static bool simDesignerStopUpdateThread = false;
        /// <summary>
        /// Signalled by the reader callback when it leaves, so disposal can wait briefly for it; a
        /// new handle is created on each start.
        /// </summary>
        private static EventWaitHandle simDesignerUpdateThreadStopped = null;

        private static bool simDesignerHandlerStopUpdateThread = false;
        private static EventWaitHandle simDesignerHandlerUpdateThreadStopped = null;

        /// <summary>
        /// Queues filled by AddConversionTasksFromTree; each selected source lands in exactly one
        /// of these three lists.
        /// </summary>
        private List<ConversionTask> copyTasks = new List<ConversionTask>();
        private List<ConversionTask> simDesignerTasks = new List<ConversionTask>();
        private List<ConversionTask> scenEditTasks = new List<ConversionTask>();
        /// <summary>
        /// Tasks that are finished, failed or skipped. Its count drives the percentage and the
        /// position shown by UpdateConversionText.
        /// </summary>
        private List<ConversionTask> tasksDone = new List<ConversionTask>();

        /// <summary>
        /// Status lines shown to the user; they are appended only on the dispatcher, by
        /// AddConverterListText.
        /// </summary>
        public ObservableCollection<string> ConvertedList { get; set; }
        public string CurrentPath
        {
            get { return _currentPath; }
            set
            {
                _currentPath = value;
                OnPropertyChanged("CurrentPath");
            }
        }
        public int TotalPercentageDone
        {
            get { return _totalPercentageDone; }
            set
            {
                _totalPercentageDone = value;
                OnPropertyChanged("TotalPercentageDone");
            }
        }

        public ObservableCollection<ConversionTask> ConversionTasks
        {
            get { return _conversionTasks; }
            set { _conversionTasks = value; }
        }

        /// <summary>
        /// Task being processed. Setting it raises the change notification and SelectedItemChanged;
        /// it is set from the worker thread, so both fire on that thread.
        /// </summary>
        public ConversionTask CurrentTask
        {
            get
            {
                return _currentTask;
            }
            set
            {
                _currentTask = value;
                OnPropertyChanged("CurrentTask");

                if (SelectedItemChanged != null)
                {
                    SelectedItemChanged();
                }
            }
        }

        public event System.Action SelectedItemChanged;

        /// <summary>
        /// Resolves the two editor executables under the SctlRoot install path. The SimDesigner
        /// install path is resolved only when that installation is present; otherwise
        /// simdesignerConverterAppPath stays null. A missing editor only shows a message, and
        /// construction still completes.
        /// </summary>
        public ConvertingPage_VM(MainWindow_VM aParent)
        {
            this.Parent = aParent;
            ConvertedList = new ObservableCollection<string>();
            scenarioConverterApp = UnifiedTools.InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.SctlRoot).InstallPath + @"\AuxiliaryTools\ScenarioHandlerEditor\ScenarioEditor.exe";
            handlerConverterApp = UnifiedTools.InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.SctlRoot).InstallPath + @"\AuxiliaryTools\ScenarioHandlerEditor\EventHandlerEditor.exe";

            if (UnifiedTools.InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.SimDesigner).Installed)
            {
                simdesignerConverterAppPath = UnifiedTools.InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.SimDesigner).InstallPath;
            }

            if (!File.Exists(scenarioConverterApp) || !File.Exists(handlerConverterApp))
            {
                MessageBox.Show(LegacyContentConverter.Properties.Resources.ERROR_CANNOT_FIND_CONVERTER);
            }
        }

        /// <summary>
        /// Best-effort shutdown; each kill has its own try so one failure does not stop the others.
        /// Processes whose names start with the sllauncher prefix are killed only while the worker
        /// thread is still alive.
        /// </summary>
        public void OnClosing()
        {
            try
            {
                if (simdesignerProcess != null)
                {
                    simdesignerProcess.Kill();
                }
            }
            catch { }

            try
            {
                if (WorkerThread != null && WorkerThread.IsAlive)
                {
                    Process[] runnins = Process.GetProcesses();
                    foreach (Process p in runnins)
                    {
                        if (p.ProcessName.StartsWith("sllauncher", StringComparison.InvariantCultureIgnoreCase))
                        {
                            p.Kill();
                        }
                    }
                }
            }
            catch { }

            try
            {
                if (scenarioHandlerProcess != null)
                {
                    scenarioHandlerProcess.Kill();
                }
            }
            catch { }
        }

        /// <summary>
        /// Selecting the page sets the header and starts a fresh run, so each selection starts
        /// another worker thread.
        /// </summary>
        public override void PageSelected()
        {
            Parent.HeaderText = LegacyContentConverter.Properties.Resources.Header_Converting;
            StartConverting();
        }

        /// <summary>
        /// Starts the conversion worker thread
        /// </summary>
        protected void StartConverting()
        {
            ConvertedList.Clear();
            // The whole run happens off the UI thread; anything that touches bound collections
            // goes back through the dispatcher.
            WorkerThread = new Thread(StartConvertingWorker);
            WorkerThread.Start();
        }

        /// <summary>
        /// Appends a status line asynchronously on the dispatcher and makes it the CurrentPath. The
        /// window is raised only if the text differs from the current path, the window is in normal
        /// state, and bringToFront is set. Setting Topmost to true and then false pulls the window
        /// forward without leaving it pinned. With no Application.Current, the process exits with
        /// code 1. Exceptions are swallowed.
        /// </summary>
        protected void AddConverterListText(string txt, bool bringToFront)
        {
            try
            {
                if (Application.Current != null)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action<string, bool>((string invokeTxt, bool bringWindowToFront) =>
                    {
                        ConvertedList.Add(invokeTxt);

                        if (CurrentPath != invokeTxt && Application.Current.MainWindow.WindowState == WindowState.Normal)
                        {
                            if (bringWindowToFront)
                            {
                                Application.Current.MainWindow.Topmost = true;
                                Application.Current.MainWindow.Show();
                                Application.Current.MainWindow.Activate();
                                Application.Current.MainWindow.Topmost = false;
                            }
                        }

                        CurrentPath = invokeTxt;
                    }), txt, bringToFront);
                }
                else
                {
                    Environment.Exit(1);
                }
            }
            catch { }
        }

        /// <summary>
        /// Switches pages asynchronously on the dispatcher because it is called from the worker
        /// thread.
        /// </summary>
        protected void GotoNextPage()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Parent.CurrentPage = Parent.ShowResultsPage;
                }));
        }

        /// <summary>
        /// Worker body: reset, collect, convert, then show results. Any exception is written to the
        /// console and skips the page switch.
        /// </summary>
        protected void StartConvertingWorker(object o)
        {
            try
            {
                ClearAvailableTasks();
                AddConversionTasksFromTree(Parent.ResourcesToConvert);
                ConvertAvailableTasks();
                GotoNextPage();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Runs synchronously on the dispatcher, so the bound list and the queues are empty before
        /// new tasks are collected.
        /// </summary>
        protected void ClearAvailableTasks()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                lock (ConversionTasks)
                {
                    copyTasks.Clear();
                    scenEditTasks.Clear();
                    simDesignerTasks.Clear();
                    ConversionTasks.Clear();
                    tasksDone.Clear();
                }
            }));
        }

        /// <summary>
        /// Queued on the dispatcher, so the percentage reflects tasksDone when the call runs, not
        /// when it was made. Integer math rounds down: with 2 of 3 done, 200 / 3 gives 66. Finished
        /// tasks lose the converting flag and the current task gains it.
        /// </summary>
        protected void UpdateProgress()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    lock (ConversionTasks)
                    {
                        TotalPercentageDone = ConversionTasks.Count > 0 ? (100 * tasksDone.Count) / ConversionTasks.Count : 0;

                        foreach (ConversionTask t in tasksDone)
                        {
                            t.IsConverting = false;
                        }

                        if (CurrentTask != null)
                        {
                            CurrentTask.IsConverting = true;
                        }
                    }

                    OnPropertyChanged("ConversionTasks");
                }));
        }

        /// <summary>
        /// Adds the queues to ConversionTasks on the dispatcher in the order batch, editor, copy,
        /// then runs them in that same order on the worker thread. Any exception stops the
        /// remaining queues and is only written to the console.
        /// </summary>
        protected void ConvertAvailableTasks()
        {
            try
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (ConversionTask t in simDesignerTasks)
                        {
                            ConversionTasks.Add(t);
                        }

                        foreach (ConversionTask t in scenEditTasks)
                        {
                            ConversionTasks.Add(t);
                        }

                        foreach (ConversionTask t in copyTasks)
                        {
                            ConversionTasks.Add(t);
                        }
                    }));

                UpdateProgress();
                OnPropertyChanged("ConversionTasks");
                if (simDesignerTasks.Count > 0)
                {
                    // At or above this version, all batch tasks go through one launcher run; below
                    // it, the launcher runs once per task. A version string that Version cannot
                    // parse throws, and the outer catch then ends the whole method.
                    if (new Version(UnifiedTools.InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.SimDesigner).Version) >= new Version("1.1.0.599"))
                    {
                        UpdateConversionText(simDesignerTasks[0].location.RelativeSourcePath);
                        startSimDesignerAutoConversion(simDesignerTasks);
                        // Runs after the launcher returns. Tasks the poll loop already passed
                        // through checkErrorLog are marked converted and skipped here, while tasks
                        // that only timed out or failed are handled now.
                        checkErrorLog(simDesignerTasks);
                    }
                    else
                    {
                        foreach (ConversionTask t in simDesignerTasks)
                        {
                            UpdateConversionText(t.location.RelativeSourcePath);
                            List<ConversionTask> tasks = new List<ConversionTask>();
                            tasks.Add(t);
                            startSimDesignerAutoConversion(tasks);
                            checkErrorLog(tasks);
                            UpdateProgress();
                        }
                    }
                }
                if (scenEditTasks.Count > 0)
                {
                    foreach (ConversionTask t in scenEditTasks)
                    {
                        UpdateConversionText(t.location.RelativeSourcePath);
                        List<ConversionTask> tasks = new List<ConversionTask>();
                        tasks.Add(t);
                        // The single-item list lets checkErrorLog, which takes a list, read this
                        // task's error log once the editor process has exited or timed out.
                        startScenarioHandlerEditorConversion(t);
                        checkErrorLog(tasks);
                        UpdateProgress();
                    }
                }
                if (copyTasks.Count > 0)
                {
                    foreach (ConversionTask t in copyTasks)
                    {
                        UpdateConversionText(t.location.RelativeSourcePath);
                        startCopyTask(t);
                        UpdateProgress();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Depth-first walk: the node's name is shown, or a preparing message for unnamed or misc
        /// nodes, and children are visited before this node's own sources. Scenario, handler and
        /// theme sources go to the batch queue whenever the SimDesigner installation is present.
        /// Otherwise scenarios and handlers go to the editor queue and everything else, themes
        /// included, is copied. An exception in one node's call is caught there, so the caller
        /// carries on with its remaining children and sources.
        /// </summary>
        protected void AddConversionTasksFromTree(ResourceTree_VM tree)
        {
            try
            {
                // we need to continue the search recursively
                if (tree.Name != null && !tree.Name.Equals(LegacyContentConverter.Properties.Resources.MiscTitle))
                {
                    AddConverterListText(tree.Name, false);
                }
                else
                {
                    AddConverterListText(LegacyContentConverter.Properties.Resources.Preparing, false);
                }

                foreach (ResourceTree_VM t in tree.Children)
                {
                    AddConversionTasksFromTree(t);
                }

                foreach (FileLocation_VM t in tree.Sources)
                {
                    if (t.SelectedSource != false)
                    {
                        ConversionTask c = new ConversionTask(Parent.FileManager, t);

                        // if simdesigner is installed add it to a list that converts multiple scenarios at once
                        if (c.isScenario || c.isHandler || c.isTheme)
                        {
                            if (UnifiedTools.InstallationManager.Instance.GetInstallation(InstallationManager.InstallationEnum.SimDesigner).Installed)
                            {
                                simDesignerTasks.Add(c);
                                continue;
                            }
                        }

                        // At this point we do not need to convert, see if we have something to convert it to
                        if (c.isScenario || c.isHandler)
                        {
                            // convert
                            scenEditTasks.Add(c);
                        }
                        else
                        {
                            // just copy them
                            copyTasks.Add(c);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Check if there was an error log in the convert location.  If there is one we have had an issue converting and the error
        /// is set on the location.  If there is not an error then move the file to the converted location.
        /// </summary>
        protected void checkErrorLog(List<ConversionTask> taskList)
        {
            // Tasks already marked converted are skipped, so a task passed here by both the poll
            // loop and the caller is handled once.
            foreach (ConversionTask t in taskList)
            {
                if (!t.location.IsConverted)
                {
                    // Path of the working copy handed to the converter; the cleanup below deletes
                    // it whatever the outcome.
                    string scenarioFile = Path.Combine(t.scenarioPath, t.scenarioFile);
                    t.location.IsConverted = true;
                    if (File.Exists(t.errorLog))
                    {
                        t.location.SetError(File.ReadAllText(t.errorLog));
                    }
                    else
                    {
                        if (!t.location.HasError)
                        {
                            // remove .converting tag in file name
                            string cleanLocation = t.location.TargetLocation.Replace(".tmp.converting.", "");
                            // The cleaned path is passed through ConversionTask.GetSafeFilename;
                            // if a file already exists at the result, the task is marked skipped
                            // instead of moved.
                            cleanLocation = ConversionTask.GetSafeFilename(Path.GetDirectoryName(cleanLocation), Path.GetFileName(cleanLocation), t.location.TargetLocation);
                            if (!File.Exists(cleanLocation))
                            {
                                bool tmpSuccess = false;
                                int convTries = 0;
                                // The move is retried up to 10 times, 100 ms apart, in case the
                                // target is still locked.
                                while (!tmpSuccess && convTries < 10)
                                {
                                    try
                                    {
                                        File.Move(t.location.TargetLocation, cleanLocation);
                                        tmpSuccess = true;
                                    }
                                    catch
                                    {
                                        convTries++;
                                        System.Threading.Thread.Sleep(100);
                                    }
                                }
                            }
                            else
                            {
                                SetSkipped(t);
                            }
                        }
                    }

                    // cleanup, we need to clean up for simdesigner because we should delete the original scenario's if we
                    // copied them
                    bool cleanupSuccess = false;
                    int tries = 0;
                    // Cleanup retries up to 10 times, waiting 250 ms after each failure. The error
                    // log, the working copy and whatever remains at the target path are deleted,
                    // so after a successful move only the renamed file is left, and after a skip
                    // the unmoved target is removed.
                    while (!cleanupSuccess && tries < 10)
                    {
                        try
                        {
                            if (File.Exists(t.errorLog))
                            {
                                File.Delete(t.errorLog);
                            }

                            // delete the copied version, not the converted version
                            if (File.Exists(scenarioFile))
                            {
                                File.Delete(scenarioFile);
                            }

                            if (File.Exists(t.location.TargetLocation))
                            {
                                File.Delete(t.location.TargetLocation);
                            }

                            cleanupSuccess = true;
                            System.Threading.Thread.Sleep(100);
                        }
                        catch
                        {
                            tries++;
                            System.Threading.Thread.Sleep(250);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies the source to the target only if nothing exists there. An existing target is
        /// marked skipped, and a failed copy gets an error. Every path marks the task converted and
        /// adds it to tasksDone, and the method returns true only for a completed copy.
        /// </summary>
        protected bool startCopyTask(ConversionTask task)
        {
            CurrentTask = task;
            if (!File.Exists(task.location.TargetLocation))
            {
                try
                {
                    // copy
                    File.Copy(task.location.Location, task.location.TargetLocation);
                    Console.WriteLine("COPYING " + task.location.Location + " TO " + task.location.TargetLocation);
                    task.location.IsConverted = true;
                }
                catch
                {
                    task.location.SetError(LegacyContentConverter.Properties.Resources.ERROR_FAILED_TO_COPY);
                    task.location.IsConverted = true;
                    lock (ConversionTasks)
                    {
                        tasksDone.Add(task);
                    }

                    return false;
                }
            }
            else
            {
                SetSkipped(task);
                task.location.IsConverted = true;
                lock (ConversionTasks)
                {
                    tasksDone.Add(task);
                }

                return false;
            }

            lock (ConversionTasks)
            {
                tasksDone.Add(task);
            }

            return true;
        }

        /// <summary>
        /// Launches the handler editor or the scenario editor in batch, auto-convert mode on the
        /// working copy, then waits up to 60 seconds. If a task is flagged as both scenario and
        /// handler, the scenario settings win because they are assigned second. Both outcomes add
        /// the task to tasksDone; on timeout an error is set, the process is killed, and false is
        /// returned.
        /// </summary>
        protected bool startScenarioHandlerEditorConversion(ConversionTask task)
        {
            CurrentTask = task;
            UpdateProgress();

            // convert the scenario
            int saveConvertedAs = 1;
            string scenarioModeMsg = "convertMode=UNIFIED";
            string handlerModeMsg = "HandlerMode=UNIFIED";
            string batchModeMsg = "batchMode=true";
            string converterAutoClose = saveConvertedAs != 0 ? "autoConvert=true" : "autoConvert=false";
            // Built as scenarioPath, a backslash and scenarioFile inside quotes; this is the same
            // working copy that checkErrorLog later deletes.
            string scenarioFileMsg = string.Format("openfile=\"{0}\\{1}\"", task.scenarioPath, task.scenarioFile);
            string handlerFileMsg = string.Format("OpenFileAbsPath=\"{0}\\{1}\"", task.scenarioPath, task.scenarioFile);

            // Not converted until the later error-log check has read this task's result.
            task.location.IsConverted = false;

            ProcessStartInfo convertStart = new ProcessStartInfo();

            if (task.isHandler)
            {
                convertStart.FileName = handlerConverterApp;
                convertStart.Arguments = handlerModeMsg + " " + batchModeMsg + " " + handlerFileMsg + " " + converterAutoClose;
            }

            if (task.isScenario)
            {
                convertStart.FileName = scenarioConverterApp;
                convertStart.Arguments = scenarioModeMsg + " " + batchModeMsg + " " + scenarioFileMsg + " " + converterAutoClose;
            }

            // Both editor executables sit in the same folder, so the scenario editor's folder
            // serves as the working directory for either one.
            convertStart.WorkingDirectory = Path.GetDirectoryName(scenarioConverterApp);

            scenarioHandlerProcess = Process.Start(convertStart);

            if (!scenarioHandlerProcess.WaitForExit(60000))
            {
                task.location.SetError(LegacyContentConverter.Properties.Resources.ERROR_CONVERSION_TIMEOUT);
                scenarioHandlerProcess.Kill();
                lock (ConversionTasks)
                {
                    tasksDone.Add(task);
                }

                return false;
            }

            lock (ConversionTasks)
            {
                tasksDone.Add(task);
            }

            return true;
        }

        /// <summary>
        /// Batch conversion through the external launcher. Source paths and target paths are
        /// written pipe-separated, in matching order, to two fixed temp files and passed by path.
        /// If the launcher does not exit within 60 seconds, it is killed and false is returned with
        /// no task marked done; after it exits, completion is detected by polling the target files.
        /// </summary>
        protected bool startSimDesignerAutoConversion(List<ConversionTask> conversionTasks)
        {
            bool message = false;

            // The pipe servers are listening before the launcher starts, so a status client can
            // connect as soon as it runs.
            startSimDesignerStatusUpdate();

            string installDir = simdesignerConverterAppPath;

            List<string> files = new List<string>();
            List<string> saveAs = new List<string>();
            foreach (ConversionTask t in conversionTasks)
            {
                string scenarioFile = Path.Combine(t.scenarioPath, t.scenarioFile);
                files.Add(scenarioFile);
                saveAs.Add(t.location.TargetLocation);
            }

            // Fixed file names in the temp folder, so each run overwrites the lists from the
            // previous one.
            string filepath = Path.Combine(Path.GetTempPath(), "convertsionFileList.txt");
            string saveAsfilepath = Path.Combine(Path.GetTempPath(), "convertsionSaveAsList.txt");

            File.WriteAllText(filepath, String.Join("|", files));
            File.WriteAllText(saveAsfilepath, String.Join("|", saveAs));

            string parameterLauncher = Path.Combine(installDir, "OOBParameterLauncher.exe");
            string appArg = Path.Combine(installDir, "Updater.exe");
            // For an install folder D, the arguments read "app=D\Updater.exe"
            // "filelist=<temp>\convertsionFileList.txt"
            // "saveaslist=<temp>\convertsionSaveAsList.txt" "batchmode=true" "autoconvert=true",
            // each quoted so that paths with spaces stay whole.
            string startMessage = " \"app=" + appArg + "\" " + "\"filelist=" + filepath + "\" " + "\"saveaslist=" + saveAsfilepath + "\" " + "\"batchmode=true\" \"autoconvert=true\"";

            ProcessStartInfo convertStart = new ProcessStartInfo();
            convertStart.FileName = parameterLauncher;
            convertStart.Arguments = startMessage;
            convertStart.UseShellExecute = true;
            convertStart.WorkingDirectory = installDir;

            simdesignerProcess = Process.Start(convertStart);

            if (!simdesignerProcess.WaitForExit(60000))
            {
                simdesignerProcess.Kill();
                disposeSimDesignerStatusUpdate();
                return false;
            }

            // doneCount holds how many leading tasks have finished; timeout is reset each time one
            // more finishes.
            int doneCount = 0;
            DateTime timeout = DateTime.Now;

            if (conversionTasks.Count > 0)
            {
                CurrentTask = conversionTasks[0];
            }

            UpdateProgress();

            // Poll loop, running every 100 ms. A task counts as finished once it is converted, has
            // an error, or its target exists and can be opened for reading. The scan goes in order
            // and stops at the first unfinished task, so progress only advances from the front of
            // the list to the back.
            while (true)
            {
                // If five minutes pass with no task finishing, the current task gets a timeout
                // error and counts as done; the next scan then sees its HasError and moves past
                // it.
                if ((DateTime.Now - timeout) > new TimeSpan(0, 5, 0))
                {
                    timeout = DateTime.Now;

                    if (CurrentTask != null)
                    {
                        CurrentTask.location.SetError(LegacyContentConverter.Properties.Resources.ERROR_CONVERSION_TIMEOUT);
                        lock (ConversionTasks)
                        {
                            if (!tasksDone.Contains(CurrentTask))
                            {
                                tasksDone.Add(CurrentTask);
                            }
                        }
                    }
                }

                bool done = true;
                int i = 0;
                foreach (ConversionTask t in conversionTasks)
                {
                    if (t.location.IsConverted || t.location.HasError || File.Exists(t.location.TargetLocation))
                    {
                        try
                        {
                            if (!t.location.HasError && !t.location.IsConverted)
                            {
                                // Opening the target throws while another process still holds it;
                                // the catch treats that as not finished yet.
                                File.OpenRead(t.location.TargetLocation).Close();
                            }

                            i++;

                            // Runs the first time each position is reached: check the error log,
                            // record the task as done, point CurrentTask at the next task, and
                            // restart both status pipes for it. With three tasks and the first two
                            // targets present, one scan moves doneCount from 0 to 2 and
                            // CurrentTask to the third task.
                            if (i > doneCount)
                            {
                                doneCount = i;
                                if (!t.location.HasError && !t.location.IsConverted)
                                {
                                    List<ConversionTask> l = new List<ConversionTask>();
                                    l.Add(t);
                                    checkErrorLog(l);
                                }

                                lock (ConversionTasks)
                                {
                                    if (!tasksDone.Contains(t))
                                    {
                                        tasksDone.Add(t);
                                    }
                                }

                                if (conversionTasks.Count > i)
                                {
                                    CurrentTask = conversionTasks[i];
                                }
                                disposeSimDesignerStatusUpdate();
                                startSimDesignerStatusUpdate();
                                timeout = DateTime.Now;
                            }

                            lock (ConversionTasks)
                            {
                                if (!tasksDone.Contains(t))
                                {
                                    tasksDone.Add(t);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            done = false;
                            break;
                        }
                    }
                    else
                    {
                        done = false;
                        break;
                    }
                }

                UpdateProgress();

                string txt = "";

                // The status shown comes from the pipe that matches the current task's kind; a
                // theme task shows an empty line.
                if (CurrentTask != null)
                {
                    if (CurrentTask.isScenario)
                    {
                        txt = simDesignerStatus;
                    }
                    else if (CurrentTask.isHandler)
                    {
                        txt = simDesignerHandlerStatus;
                    }
                }

                if (txt == null)
                {
                    txt = "";
                }

                if (conversionTasks.Count > 1 && CurrentTask != null)
                {
                    UpdateConversionText(txt, message);
                }
                else
                {
                    UpdateConversionText(txt, message);
                }

                message = false;

                if (done)
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                }
            }

            // The pipes are torn down on a normal exit as well as on the early timeout return.
            disposeSimDesignerStatusUpdate();
            
            return true;
        }

        /// <summary>
        /// Creates two inbound, message-mode pipe servers with fixed names, one for scenario status
        /// and one for handler status, each with its own stop flag and stop event. Each server
        /// waits asynchronously for a client; the connection callback then reads lines until told
        /// to stop.
        /// </summary>
        private void startSimDesignerStatusUpdate()
        {
            simDesignerAsyncResult = null;
            simDesignerStatusPipe = null;
            simDesignerStatus = null;
            simDesignerUpdateThreadStopped = new EventWaitHandle(false, EventResetMode.AutoReset);
            simDesignerStopUpdateThread = false;
            simDesignerStatusPipe = new NamedPipeServerStream("ScenarioConversionStatusPipe", PipeDirection.In, 10, PipeTransmissionMode.Message,  PipeOptions.Asynchronous);
            simDesignerAsyncResult = simDesignerStatusPipe.BeginWaitForConnection((result) =>
            {
                simDesignerStatusUpdate(result);
            }, simDesignerStatusPipe);

            simDesignerHandlerAsyncResult = null;
            simDesignerHandlerStatusPipe = null;
            simDesignerHandlerStatus = null;
            simDesignerHandlerUpdateThreadStopped = new EventWaitHandle(false, EventResetMode.AutoReset);
            simDesignerHandlerStopUpdateThread = false;
            simDesignerHandlerStatusPipe = new NamedPipeServerStream("HandlerConversionStatusPipe", PipeDirection.In, 10, PipeTransmissionMode.Message, PipeOptions.Asynchronous);
            simDesignerHandlerAsyncResult = simDesignerHandlerStatusPipe.BeginWaitForConnection((result) =>
            {
                simDesignerHandlerStatusUpdate(result);
            }, simDesignerHandlerStatusPipe);
        }

        /// <summary>
        /// Completes the connection, then reads a line about every 100 ms and keeps only the latest
        /// one in simDesignerStatus. ReadLine returns null at end of stream, which the poll loop
        /// turns into an empty line. Any exception ends the reader, and the finally signals the
        /// stop event either way.
        /// </summary>
        private void simDesignerStatusUpdate(IAsyncResult result)
        {
            try
            {
                ((NamedPipeServerStream)result.AsyncState).EndWaitForConnection(result);

                using (StreamReader reader = new StreamReader((NamedPipeServerStream)result.AsyncState))
                {
                    while (!simDesignerStopUpdateThread)
                    {
                        string message = reader.ReadLine();
                        simDesignerStatus = message;
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (Exception)
            { }
            finally
            {
                simDesignerUpdateThreadStopped.Set();
            }
        }

        /// <summary>
        /// Same as the scenario reader, using the handler pipe and its own flag, status field and
        /// event.
        /// </summary>
        private void simDesignerHandlerStatusUpdate(IAsyncResult result)
        {
            try
            {
                ((NamedPipeServerStream)result.AsyncState).EndWaitForConnection(result);

                using (StreamReader reader = new StreamReader((NamedPipeServerStream)result.AsyncState))
                {
                    while (!simDesignerHandlerStopUpdateThread)
                    {
                        string message = reader.ReadLine();
                        simDesignerHandlerStatus = message;
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
            catch (Exception)
            { }
            finally
            {
                simDesignerHandlerUpdateThreadStopped.Set();
            }
        }

        /// <summary>
        /// A pipe still waiting for a client is disposed so its wait ends; a connected pipe is left
        /// to its reader, whose StreamReader closes it. The stop flag is raised, disposal waits up
        /// to 200 ms for the reader's event, and then the flag is cleared so the next start runs.
        /// </summary>
        private void disposeSimDesignerStatusUpdate()
        {
            if (simDesignerAsyncResult != null)
            {
                if (!simDesignerAsyncResult.IsCompleted)
                {
                    simDesignerStatusPipe.Dispose();
                }
                simDesignerStopUpdateThread = true;
                simDesignerUpdateThreadStopped.WaitOne(200);
                simDesignerStopUpdateThread = false;
            }
            if (simDesignerHandlerAsyncResult != null)
            {
                if (!simDesignerHandlerAsyncResult.IsCompleted)
                {
                    simDesignerHandlerStatusPipe.Dispose();
                }
                simDesignerHandlerStopUpdateThread = true;
                simDesignerHandlerUpdateThreadStopped.WaitOne(200);
                simDesignerHandlerStopUpdateThread = false;
            }
        }

        /// <summary>
        /// Marks a task whose target already exists. It scans finished tasks in order. A task with
        /// the same source sets the identical-target warning at once. A task with the same
        /// converted target and no info ends the scan with no warning. If nothing matches, the
        /// warning is set.
        /// </summary>
        private void SetSkipped(ConversionTask task)
        {
            foreach (ConversionTask t in tasksDone)
            {
                if (t.location.Location.Equals(task.location.Location))
                {
                    task.location.SetWarning(Properties.Resources.WARNING_TARGET_FILE_IS_IDENTICAL);
                    return;
                }
                else if (t.location.TargetConvertedLocation.Equals(task.location.TargetConvertedLocation) && t.location.HasNoInfo)
                {
                    return;
                }
            }

            task.location.SetWarning(Properties.Resources.WARNING_TARGET_FILE_IS_IDENTICAL);
        }

        /// <summary>
        /// Formats a progress line whose position is tasksDone.Count + 1, out of the total of the
        /// three queues; with 2 of 5 done, the message carries 3 and 5. Errors are swallowed.
        /// </summary>
        private void UpdateConversionText(string message, bool bringToTop = false)
        {
            try
            {
                AddConverterListText(string.Format(Properties.Resources.ConverterMessageFormat, tasksDone.Count + 1, copyTasks.Count + scenEditTasks.Count + simDesignerTasks.Count, message), bringToTop);
            }
            catch { }
        }
    }
}
