/*
 * Models a tree of content categories that sorts found files into its leaves and tracks their
 * selection and conversion state. Each node holds a list of match strings: entries beginning with
 * "." are extensions that a path must end with, and the others are folder fragments that may
 * appear anywhere in it. AddSource passes a path down through matching nodes until a leaf accepts
 * it, then adds a FileLocation_VM there on the UI thread. Selection flows both ways: IsSelected
 * pushes a value down to children and sources, and EvaluateTriState rebuilds each ancestor's value
 * as true, false or null from the state below it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LegacyContentConverter.Properties;

namespace LegacyContentConverter.ViewModel
{
    public class ResourceTree_VM : ViewModelBase
    {
        static public string EncryptedScenarioExtensions = ".esce";
        static public string SimManScenarioExtensions = ".sce";
        static public string SimBabyScenarioExtensions = ".scb";
        static public string SimNewBScenarioExtensions = ".sct";
        static public string ALSScenarioExtensions = ".sca";
        static public string SimJuniorScenarioExtensions = ".scj";
        static public string SimMomScenarioExtensions = ".scm";
        static public string VitalSimResusciAnneScenarioExtensions = ".scn";
        /// <summary>
        /// Extension lists are joined with commas because the constructor splits the search string
        /// on ','; ScenarioExtensions thus yields ".sce", ".scb" and the rest as separate entries.
        /// </summary>
        static public string ScenarioExtensions = SimManScenarioExtensions + "," + SimBabyScenarioExtensions + "," + SimNewBScenarioExtensions + "," + ALSScenarioExtensions + "," + SimJuniorScenarioExtensions + "," + SimMomScenarioExtensions + "," + VitalSimResusciAnneScenarioExtensions + "," + EncryptedScenarioExtensions;
        static public string ThemeExtensions = ".thm";
        static public string SimManHandlerExtensions = ".hne";
        static public string SimBabyHandlerExtensions = ".hnb";
        static public string SimNewBHandlerExtensions = ".hnt";
        static public string ALSHandlerExtensions = ".hna";
        static public string SimJuniorHandlerExtensions = ".hnj";
        static public string SimMomHandlerExtensions = ".hnm";
        static public string HandlerExtensions = SimManHandlerExtensions + "," + SimBabyHandlerExtensions + "," + SimNewBHandlerExtensions + "," + ALSHandlerExtensions + "," + SimJuniorHandlerExtensions + "," + SimMomHandlerExtensions;
        /// <summary>
        /// Lists that open with a folder fragment such as \X-ray\ match any path containing that
        /// folder, whatever its extension, and the display name then becomes the text after the
        /// fragment.
        /// </summary>
        static public string xrayExtensions = @"\X-ray\" + ",.bmp,.gif,.tif,.jpg,.jpeg";
        static public string labExtensions = @"\labs\" + ",.txt,.hml,.htm,.html,.pdf";
        static public string mediaExtensions = @"\media\" + ",.mpg,.mpeg,.wmv,.avi,.wav,.264";
        static public string profilesExtensions = ".monlt";
        static public string patientExtensions = @"\patients\" + ",.useraction";
        static public string vocalSoundsExtensions = @"\vocal_sounds\" + ",.wav";
        static public string allMediaExtensions = xrayExtensions + "," + labExtensions + "," + mediaExtensions;
        static public string TrendExtensions = @"\trends\" + ",.tnd";
        /// <summary>
        /// AddSource refuses any path containing one of these fragments anywhere,
        /// case-insensitively, before matching starts, so an entry such as \menus\ excludes every
        /// file below such a folder.
        /// </summary>
        static public string[] ignoredFiles = new string[] {@"\CtgPatternsSchema.xml", @"\ZalrevelCtgPatterns.xml", @"\UserCtgPatterns.xml", @"\Here goes the lab reports.txt", @"\Window layouts\", ".lnk", ".ricfg", @"\logged_comments.xml", @"\logged_comments.xml", "caseSelectionautoModePreferences.xml", "caseSelectioninstruModePreferences.xml", @"\menus\", @"\medic_handlers\",@"\abc_handlers\", @"\misc_handlers\",@"\default_profile.txt", @"\Events\", ".scx", ".thx", ".voc" };
        /// <summary>
        /// The search skips any folder or file whose path contains one of these fragments,
        /// case-insensitively.
        /// </summary>
        static public string[] invalidFiles = new string[] { ".exe", ".dll", @"\Windows" };
        static public Dictionary<string, string> renamedFiles = new Dictionary<string, string>() {
                { "healthy patient.", "Healthy Patient (legacy)."} ,
                {"coughinfant.wav","Cough.wav"},
                {"babycry.wav","Strongcry (type 2).wav"},
                {"cryinfant.wav","Strong cry.wav"},
                {"content infant.wav","Content.wav"},
                {"HiccupInfant.wav","Hiccup.wav"}
                };
        static public string[] simMomCTGFiles = new string[] { "UserCtgPatterns.xml" };
        protected String _canNotBeSelectedMessage = null;
        protected bool _isConverted = false;
        public string Name { get; set; }
        /// <summary>
        /// Joins only the parent's Name and this Name, e.g. "A/B"; with no parent, or an unnamed
        /// one, it is just Name.
        /// </summary>
        public string NamePath { get { if (Parent != null && Parent.Name != null) return Parent.Name + "/" + Name; return Name; } }
        public string[] ContentSearchString { get; set; }
        public ObservableCollection<ResourceTree_VM> Children { get; set; }
        public ObservableCollection<FileLocation_VM> Sources { get; set; }
        public ResourceTree_VM Parent { get; set; }
        /// <summary>
        /// null marks a partial selection among the nodes below.
        /// </summary>
        protected Boolean? _isSelected = true;
        public Boolean? IsSelected
        {
            get { return _isSelected; }
			set
			{
                _isSelected = value;

                // Propagate the new selection to children
				foreach (ResourceTree_VM resource in Children)
				{
					resource.IsSelected = value;
				}

                // Propagate the new selection to Source files
                foreach (FileLocation_VM source in Sources)
                {
                    // Sources take the value without notifying back, and unselectable ones keep
                    // their own.
                    source.SetSingleIsSelected(value);
                }

                // Propagate the new TriState to Parent
                if (Parent != null)
                    Parent.EvaluateTriState();

                // Assigned again because each child's setter calls EvaluateTriState on this node,
                // which overwrites _isSelected with a value derived from below; without this, a
                // child holding unselectable sources could leave the requested value replaced by
                // null.
                _isSelected = value;
                OnPropertyChanged("IsSelected");

                // A node collapses when nothing or everything under it is selected, so only
                // partially selected nodes stay open.
                if (!IsAnySelected || IsAllSelected)
                    IsExpanded = false;
			}
		}

        protected bool _canBeSelected = true;
        public bool CanBeSelected { get { return _canBeSelected; } }

        public string CanNotBeSelectedMessage
        {
            get { return _canNotBeSelectedMessage; }
            set
            {
                // A non-null message disables the node and deselects it without notification;
                // unlike in FileLocation_VM, SetSingleIsSelected here does not consult
                // CanBeSelected.
                _canNotBeSelectedMessage = value;
                if (value != null)
                {
                    _canBeSelected = false;
                    _isSelected = false;
                }
            }
        }

		// This should be called after a preference changed in some of the children 
        public void EvaluateTriState()
        {
            // Whether any children are selected
            bool somethingSelected = IsAnySelected;

            // IsAllSelected is tested first, so a node with no children and no sources counts as
            // selected; sources true and null also give true, because only IsAnySelected rejects
            // null.
            if (IsAllSelected)
            {
                // All children are selected -> Set selected
                SetSingleIsSelected(true);
            } 
            else if (!somethingSelected)
            {
                // No children are selected -> set not selected
                SetSingleIsSelected(false);
			}
            else
            {
                // Some children are selected and others not -> set TriState
                SetSingleIsSelected(null);
            }

			// Call recursively rather than just once to evaluate the changes in each hierarchy level
			if (Parent != null)
                Parent.EvaluateTriState();
        }

        // This sets the value bypasing children and parents
        public void SetSingleIsSelected(Boolean? b)
		{
			// Raises IsSelected without propagating, which lets EvaluateTriState update ancestors
			// without re-entering the children.
			_isSelected = b;
			OnPropertyChanged("IsSelected");
		}

		protected bool _isExpanded = true;
        public bool IsExpanded { 
            get { return _isExpanded; } 
            set {_isExpanded = value; OnPropertyChanged("IsExpanded");}
        }

        public string FileLocation { get; set; }

        public Visibility Visibility
        {
            get
            {
                // A leaf with an empty Sources list, or a branch whose whole subtree has none, is
                // collapsed.
                if (!HasAnySource)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
        }

        public bool IsConverted
        {
            get { return _isConverted; }
            set 
            {
                // Cascades down the subtree; no notification is raised for the node itself, but
                // each source's setter notifies, and resetting to false clears the sources'
                // warning and error flags.
                _isConverted = value; 
                
                foreach (ResourceTree_VM resource in Children)
                    resource.IsConverted = value;

                foreach (FileLocation_VM source in Sources)
                    source.IsConverted = value;
            }
        }

        public bool IsAnyConverted
        {
            // Child subtrees are checked before own sources, and the search stops at the first
            // hit.
            get
            {
                // If any child is converted -> return yes
                foreach (ResourceTree_VM resource in Children)
                    if (resource.IsAnyConverted)
                        return true;

                // If any source is converted -> return yes
                foreach (FileLocation_VM source in Sources)
                    if (source.IsConverted)
                        return true;

                // If none is converted -> return false
                return false;
            }
        }

        public Boolean IsAnySelected
		{
			// Counts only sources whose value is exactly true, so a null source does not make the
			// node selected.
			get
			{
				// If any child is selected -> return yes
				foreach (ResourceTree_VM resource in Children)
					if (resource.IsAnySelected)
						return true;

                // If any source is selected -> return yes
                foreach (FileLocation_VM source in Sources)
                    if (source.SelectedSource == true)
                        return true;

				// If non is selected -> return false
				return false;
			}
        }

        public bool HasAnySource
        {
            get
            {
                // If any child has a source -> return yes
                foreach (ResourceTree_VM resource in Children)
                    if (resource.HasAnySource)
                        return true;

                return Sources.Count > 0;
            }
        }

        public Boolean IsAllSelected
		{
			// Only an explicit false fails the test, so null sources and empty subtrees pass.
			get
			{
				// If any child is not selected -> return no
				foreach (ResourceTree_VM resource in Children)
					if (!resource.IsAllSelected)
						return false;

                // If any source is not selected -> return no
                foreach (FileLocation_VM source in Sources)
                    if (source.SelectedSource == false)
                        return false;

				return true;
			}
        }

        public Boolean HasWarning
        {
            get
            {
                // If any child has warning -> return yes
                foreach (ResourceTree_VM resource in Children)
                    if (resource.HasWarning)
                        return true;

                // If any source has warning -> return yes
                foreach (FileLocation_VM source in Sources)
                    if (source.HasWarning)
                        return true;

                return false;
            }
        }

        public Boolean HasError
        {
            get
            {
                // If any child has error -> return yes
                foreach (ResourceTree_VM resource in Children)
                    if (resource.HasError)
                        return true;

                // If any source has error -> return yes
                foreach (FileLocation_VM source in Sources)
                    if (source.HasError)
                        return true;

                return false;
            }
        }

		public ResourceTree_VM()
		{
			// Both collections are created before IsSelected is assigned, because its setter
			// iterates them; Parent is still null, so nothing propagates upward.
			Children = new ObservableCollection<ResourceTree_VM>();
            Sources = new ObservableCollection<FileLocation_VM>();
            IsSelected = true;
		}

        public ResourceTree_VM(string aName, string aContentSearchString, string aFileLocation) : this()
        {
            Name = aName;
            FileLocation = aFileLocation;
            // aContentSearchString must not be null; ".sce,.scb" becomes {".sce", ".scb"}. A node
            // built with the parameterless constructor keeps ContentSearchString null and accepts
            // every path at its level.
            ContentSearchString = aContentSearchString.Split(',');
        }

        public ResourceTree_VM(string aName, string aContentSearchString, string aFileLocation, ResourceTree_VM aParent) : this(aName, aContentSearchString, aFileLocation)
        {
            // The parent gets the child before Parent is set, so the child's initial selection did
            // not trigger the parent's tri-state evaluation.
            aParent.Children.Add(this);
            Parent = aParent;
        }

        public void Clear()
        {
            // Empties sources across the whole subtree but keeps the category nodes, so another
            // search can refill the same tree.
            foreach (ResourceTree_VM resource in Children)
                resource.Clear();
            Sources.Clear();
        }

        public bool AddSource(FileLocation_VM source, string file, string name)
        {
            // Returns true when this node or a descendant accepts file; name is the candidate
            // display name and may be shortened to the text after a matched folder fragment.
            bool ignored = false;
            foreach (string ignoredFile in ignoredFiles)
            {
                if (file.IndexOf(ignoredFile, StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    ignored = true;
                    break;
                }
            }

            if (ignored)
            {
                return false;
            }

            // A null list matches everything at this level.
            bool contentFound = ContentSearchString == null;
            int index = -1;
            string searchString = "";
            if (ContentSearchString != null)
                foreach (string searchStr in ContentSearchString)
                {
                    // Traced cases: "C:\a\X-ray\chest.bmp" against the X-ray list hits \X-ray\
                    // first, so name becomes "chest.bmp"; "C:\a\case.sce" hits ".sce" at its end,
                    // keeps name and stops; "C:\a\case.sce.bak" finds ".sce" elsewhere, so
                    // contentFound is reset and later entries are still tried.
                    if ((index = file.IndexOf(searchStr, StringComparison.InvariantCultureIgnoreCase)) >= 0)
                    {
                        contentFound = true;
                        searchString = searchStr;

                        if (searchString.StartsWith("."))
                        {
                            index = 0;
                            searchString = "";

                            if (file.EndsWith(searchStr, StringComparison.InvariantCultureIgnoreCase))
                            {
                                break;
                            }
                            else
                            {
                                contentFound = false; // Necesary for the second loop
                            }
                        }
                        else
                        {
                            name = file.Substring(index + searchString.Length);
                            break;
                        }
                    }
                }
            if (contentFound)
            {
                // Nodes with children never hold sources themselves: the file goes to the first
                // child, in Children order, that accepts it, and is rejected if none does.
                if (Children.Count > 0)
                {
                    foreach (var child in Children)
                    {
                        if (child.AddSource(source, file, name))
                            return true;
                    }
                    return false;
                }
                else
                {
                    // The add is posted to the dispatcher thread, so true is returned before it
                    // runs. Of the passed source only TargetFolderMethod is used; the new entry
                    // gets name, this node's FileLocation as target folder, and file as its
                    // location.
                    Application.Current.Dispatcher.BeginInvoke(new Action<String, String, String, FileLocation_VM.TargetFolderMethodEnum>((string aName, string aFileLocation, string aFile, FileLocation_VM.TargetFolderMethodEnum aTargetMethod) =>
                    {
                        FileLocation_VM source2 = new FileLocation_VM(aName, aFileLocation, aFile, aTargetMethod);
                        source2.Parent = this;
                        Sources.Add(source2);
                        // A leaf collapses once it holds more than three sources, e.g. when the
                        // fourth is added.
                        if (Sources.Count > 3)
                            IsExpanded = false;
                    }), name, FileLocation, file, source.TargetFolderMethod);
                        
                }
                return true;
            }
            return false;
        }
    }
}
