/*
 * Shows the result of a conversion run and writes a report. When the page is selected, it walks
 * the parent's resource tree and collects and numbers every source whose SelectedSource is not
 * false. It serializes that list to a timestamped XML file in a ContentConverter folder under the
 * HTTP path. It copies files with .hn or .sc style extensions into a folder with the same
 * timestamp and adds each entry to the bound Results list. Status text is then set from the tree's
 * error and warning flags.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;

namespace LegacyContentConverter.ViewModel
{
    public class ShowResultsPage_VM : PageBase
    {

        #region Public members

        public Command CloseCommand { get; set; }


        public ObservableCollection<ResourceTree_VM> ResourcesTree
        {
            get
            {
                return Parent.ResourcesToConvert.Children;
            }
        }

        /// <summary>
        /// _Results is the list that gets serialized and numbered. Results is the bound list,
        /// filled item by item afterwards.
        /// </summary>
        protected ObservableCollection<FileLocation_VM> _Results { get; set; }
        public ObservableCollection<FileLocation_VM> Results { get; set; }

        public String StatusText
        {
            get
            {
                return _statusText;
            }
            set
            {
                _statusText = value;
                OnPropertyChanged("StatusText");
            }
        }


        public string DoneText
        {
            get
            {
                return Properties.Resources.DoneText_StandAlone;
            }
        }

        #endregion

        // dtto Constructor
        public ShowResultsPage_VM(MainWindow_VM aParent)
        {
            Parent = aParent;
            CloseCommand = new Command(
                new Command.CanExecuteDelegate(CanClose),
                new Action<object>(OnCloseCommand));
        }

        public bool CanClose()
        {
            return true;
        }

        public void OnCloseCommand(object o)
        {
            // Setting the current page to null is how this page ends the wizard.
            Parent.CurrentPage = null;
        }


        private MainWindow_VM Parent;
        protected String _statusText = "";



        #region public functions

        public override void PageSelected()
        {
            Parent.HeaderText = Properties.Resources.Header_Results;
            base.PageSelected();

            StatusText = Properties.Resources.RESULTS_CREATING_REPORT;
            _Results = new ObservableCollection<FileLocation_VM>();
            Results = new ObservableCollection<FileLocation_VM>();

            foreach (ResourceTree_VM tree in ResourcesTree)
            {
                ListResults(tree);
            }

            // Save results to XML file.
            DateTime now = DateTime.Now;
            string AppData = System.IO.Path.Combine(Parent.FileManager.GetPath(UnifiedTools.FileLocationEnum.HttpPath, true), "ContentConverter");
            // The time uses hyphens because colons are not allowed in Windows file names. The same
            // `now` names the XML file and the copy folder, so the two match.
            string OutFile = System.IO.Path.Combine(AppData, "Report " + now.ToString("yyyy-MM-dd HH-mm-ss") + ".xml");
            System.IO.Directory.CreateDirectory(AppData);
            System.IO.StreamWriter file = System.IO.File.CreateText(OutFile);
            // XmlSerializer writes the public read/write properties of each FileLocation_VM in
            // order.
            System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(typeof(ObservableCollection<FileLocation_VM>));
            xs.Serialize(file, _Results);
            file.Close();

            // Save copies of files to a subfolder.
            string FileResultsDir = System.IO.Path.Combine(AppData, "Report " + now.ToString("yyyy-MM-dd HH-mm-ss"));
            System.IO.Directory.CreateDirectory(FileResultsDir);
            foreach (FileLocation_VM fv in _Results)
            {
                string Extention = System.IO.Path.GetExtension(fv.Location);
                // The extension is lower-cased and tested with Contains, so ".SC", ".scn" and
                // ".hnx" all match, while ".xml" does not.
                if (Extention.ToLower().Contains(".hn") || Extention.ToLower().Contains(".sc"))
                {
                    bool DIRCreated = false;
                    // Each copy is tried up to 10 times with a 100 ms pause between tries. After
                    // the tenth failure the file is skipped with no error, but it still appears in
                    // Results.
                    int Reps = 0;
                    // jump out after 10 tries
                    while (!DIRCreated && Reps < 10)
                    {
                        try
                        { 
                            // Combining with RelativeSourcePath rebuilds the source's subfolder
                            // layout under the report folder before copying. Existing files are
                            // overwritten.
                            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.Combine(FileResultsDir, fv.RelativeSourcePath)));
                            System.IO.File.Copy(fv.Location, System.IO.Path.Combine(FileResultsDir, fv.RelativeSourcePath), true);
                            DIRCreated = true;
                        }
                        catch
                        {
                            Reps++;
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }
                Results.Add(fv);
                OnPropertyChanged("Results");
            }
            // Errors take precedence over warnings, and all-OK is shown only when neither flag is
            // set.
            if (Parent.ResourcesToConvert.HasError)
                StatusText = Properties.Resources.RESULT_ERRORS;
            else if (Parent.ResourcesToConvert.HasWarning)
                StatusText = Properties.Resources.RESULT_WARNINGS;
            else
                StatusText = Properties.Resources.RESULT_ALLOK;
        }

        /// <summary>
        /// Recurses into children before handling the tree's own sources, so deeper entries get
        /// lower numbers. Index always equals the entry's position in _Results.
        /// </summary>
        protected void ListResults(ResourceTree_VM tree)
        {
            foreach (ResourceTree_VM o in tree.Children)
            {
                ListResults(o);
            }
            foreach (FileLocation_VM fo in tree.Sources)
            {
                if (fo.SelectedSource != false)
                {
                    fo.Index = _Results.Count;
                    _Results.Add(fo);
                }
            }
        }


        public override void PageUnselected()
        {
            base.PageUnselected();
        }

        #endregion

    }
}
