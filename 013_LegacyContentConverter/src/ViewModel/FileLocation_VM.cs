/*
 * Holds one selectable source entry in the resource tree: where it comes from, where its converted
 * output goes, and how its conversion ended. Selection changes made through SelectedSource notify
 * the owning ResourceTree_VM so it can recompute its tri-state. SetSingleIsSelected changes only
 * this entry, and the tree uses it when pushing a selection down. SetError and SetWarning record
 * outcomes, and resetting IsConverted to false clears the error and warning flags again.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using LegacyContentConverter.Properties;
using System.IO;

namespace LegacyContentConverter.ViewModel
{
    [Serializable]
    public class FileLocation_VM : ViewModelBase
    {
		/// <summary>
		/// Parent is excluded from XML serialization, so a deserialized entry has no parent until
		/// one is assigned, and Name then falls back to RelativeSourcePath.
		/// </summary>
		[XmlIgnore]
        public ResourceTree_VM Parent { get; set; }
        public string RelativeSourcePath { get; set; }
        /// <summary>
        /// With a parent, a rooted path is cut to its file name and prefixed by the parent's
        /// NamePath, e.g. NamePath "A/B" and "C:\x\a.sce" give "A/B/a.sce"; a relative path is kept
        /// whole after the prefix. Without a parent the raw RelativeSourcePath is returned.
        /// </summary>
        public string Name { get { var name = Path.IsPathRooted(RelativeSourcePath) ? Path.GetFileName(RelativeSourcePath) : RelativeSourcePath; if (Parent != null) return Parent.NamePath + "/" + name; return RelativeSourcePath; } }
        public TargetFolderMethodEnum TargetFolderMethod { get; set; }
       	[XmlIgnore]
        public int Index { get; set; }
		[XmlIgnore]
        public bool AlternatingIndex { get { return Index % 2 == 0; } }
		
        protected string _location;
        public string Location
        {
            get { return _location; }
			set
			{
                _location = value;
                OnPropertyChanged("Location");
			}
        }

        /// <summary>
        /// Starts selected; null stands for a partial selection.
        /// </summary>
        protected Boolean? _selectedSource = true;
        public Boolean? SelectedSource
        {
            get { return _selectedSource; }
		    set
		    {
                _selectedSource = value;
                OnPropertyChanged("SelectedSource");
                
                // Propagate the new TriState to Parent
                if (Parent != null)
                    Parent.EvaluateTriState();
		    }
		}

        // This sets the value bypasing children and parents
        public void SetSingleIsSelected(Boolean? b)
        {
            // Entries made unselectable through CanNotBeSelectedMessage ignore this call, so a
            // selection pushed down from a parent tree leaves them unchanged.
            if (CanBeSelected)
            {
                _selectedSource = b;
                OnPropertyChanged("SelectedSource");
            }
        }

        protected bool _isConverted = false;
        public bool IsConverted {
            get { return _isConverted; } 
            set
            {
                _isConverted = value;
                if (!value)
                {
                    HasError = false;
                    HasWarning = false;
                }
                OnPropertyChanged("IsConverted");
            }
        }
        
        protected string _targetLocation;
        public string TargetLocation 
        {
            get { return _targetLocation; }
            set { _targetLocation = value; OnPropertyChanged("TargetLocation"); }
        }

        /// <summary>
        /// Empty string when no target is set, otherwise TargetLocation with every occurrence of
        /// ".tmp.converting." removed.
        /// </summary>
        public string TargetConvertedLocation { get { if (TargetLocation == null) return ""; return TargetLocation.Replace(".tmp.converting.", ""); } }

        protected string _targetFolder;
        public string TargetFolder
        {
            get { return _targetFolder; }
            set { _targetFolder = value; OnPropertyChanged("TargetFolder"); }
        }

        protected string _errorMessage;
        public string ErrorMessage 
        {
            get { return _errorMessage; } 
            set
            {
                _errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        protected bool _hasError;
        public bool HasError 
        {
            get { return _hasError; } 
            set
            {
                _hasError = value;
                OnPropertyChanged("HasError");
                // Each of the three flag setters also raises HasInfo because that property is
                // computed from HasError, HasWarning and Skipped.
                OnPropertyChanged("HasInfo");
            }
        }

        protected bool _hasWarning;
        public bool HasWarning 
        {
            get { return _hasWarning; } 
            set
            {
                _hasWarning = value;
                OnPropertyChanged("HasWarning");
                OnPropertyChanged("HasInfo");
            }
        }

        protected bool _skipped = false;
        public bool Skipped 
        {
            get { return _skipped; }
            set
            {
                _skipped = value;
                OnPropertyChanged("Skipped");
                OnPropertyChanged("HasInfo");
            }
        }
        public bool HasInfo 
        {
            get { return HasWarning || HasError || Skipped; }
        }

        public bool HasNoInfo
        {
            get { return !HasWarning && !HasError && !Skipped; }
        }

        protected bool _canBeSelected = true;
        public bool CanBeSelected { get { return _canBeSelected; } }

        protected string _canNotBeSelectedMessage = null;
        public string CanNotBeSelectedMessage
        {
            get { return _canNotBeSelectedMessage; }
            set
            {
                _canNotBeSelectedMessage = value;
                // A non-null message disables selection and deselects the entry without raising
                // SelectedSource; assigning null afterwards does not re-enable it.
                if (value != null)
                {
                    _canBeSelected = false;
                    _selectedSource = false;
                }
            }
        }

        [Serializable]
        public enum TargetFolderMethodEnum
        {
            Normal, UseSourceFolder
        };

        public FileLocation_VM()
        {
        }

		public FileLocation_VM(string aRelativeSourcePath, string aTargetFolder, string aSourceLocation, TargetFolderMethodEnum aMethod = TargetFolderMethodEnum.Normal)
		{
			this.TargetFolderMethod = aMethod; // This should go first because it affects other properties 
			this.RelativeSourcePath = aRelativeSourcePath;
			this.Location = aSourceLocation;
			// Parent is still null here, so this selection does not reach any tree.
			this.SelectedSource = true;
			this.TargetFolder = aTargetFolder;
            // With UseSourceFolder the output goes next to the source, e.g. source
            // "D:\Content\case.sce" gives TargetFolder "D:\Content", replacing aTargetFolder.
            if (TargetFolderMethod == TargetFolderMethodEnum.UseSourceFolder)
            {
                TargetFolder = Path.GetDirectoryName(aSourceLocation);
            }
		}

        public void SetWarning(String message)
        {
            ErrorMessage = message;
            HasWarning = true;
        }

        public void SetError(String message)
        {
            // The closing tag "</Message>" must follow the opening tag for the substring to be
            // valid.
            if (message.Contains("<Message>") && message.IndexOf("</Message>", message.IndexOf("<Message>") + "<Message>".Length) >= 0)
            {
                // message must not be null. Only the text between the first <Message> and the next
                // </Message> is kept, e.g. "x<Message>Bad</Message>y" gives "Bad"; otherwise the
                // whole message becomes ErrorMessage.
                int indexStart = message.IndexOf("<Message>") + "<Message>".Length;
                int indexEnd = message.IndexOf("</Message>", indexStart);
                ErrorMessage = message.Substring(indexStart, indexEnd - indexStart);
            }
            else
            {
                ErrorMessage = message;
            }
			// A message carrying both License tags counts as a skip rather than an error: Skipped
			// is set and HasError is left as it was.
			if(message.Contains("<License>") && message.Contains("</License>"))
			{
				Skipped = true;
				return;
			}
            HasError = true;
        }
    }
}
